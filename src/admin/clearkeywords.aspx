<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_clearkeywords" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>关键词设置</title></head>
<body>
<form id="form1" runat="server">
<%-- 设置文件的路径和节点名是隐藏字符串 --%>
<p>项目：<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged">
<asp:ListItem Value="">请选择</asp:ListItem>
</asp:DropDownList></p>
<p><asp:TextBox ID="codetext" runat="server" TextMode="MultiLine" Rows="12" Columns="80" /></p>
<p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
