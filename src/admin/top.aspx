<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_top" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>顶部</title></head>
<body>
<form id="form1" runat="server">
<p>后台管理　您好，<asp:Label ID="username" runat="server" />　<asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1_Click">退出</asp:LinkButton></p>
</form>
</body>
</html>
