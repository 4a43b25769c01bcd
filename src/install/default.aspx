<%@ Page Language="C#" AutoEventWireup="true" Inherits="install_default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>安装</title></head>
<body>
<form id="form1" runat="server">
<h3><%= website %> 安装</h3>
<p>数据库服务器：<asp:TextBox ID="sqlip" runat="server" Text="127.0.0.1" /></p>
<p>数据库名：<asp:TextBox ID="sqldata" runat="server" /></p>
<p>数据库用户：<asp:TextBox ID="sqlsa" runat="server" Text="sa" /></p>
<p>数据库密码：<asp:TextBox ID="sqlpass" runat="server" TextMode="Password" /></p>
<p>管理员：<asp:TextBox ID="adminuser" runat="server" /></p>
<p>管理员密码：<asp:TextBox ID="adminpass" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="Button1" runat="server" Text="安装" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
