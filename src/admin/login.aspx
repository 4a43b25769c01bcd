<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_login" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>后台登录</title></head>
<body>
<form id="form1" runat="server">
<p>用户名：<asp:TextBox ID="adminuser" runat="server" /></p>
<p>密　码：<asp:TextBox ID="adminpass" runat="server" TextMode="Password" /></p>
<p><asp:ImageButton ID="ImageButton1" runat="server" AlternateText="登录" OnClick="ImageButton1_Click" />
<asp:ImageButton ID="ImageButton2" runat="server" AlternateText="关闭" OnClick="ImageButton2_Click" /></p>
</form>
</body>
</html>
