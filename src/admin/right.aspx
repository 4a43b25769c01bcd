<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_right" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>后台首页</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>商品总数</td><td><asp:Label ID="productcount" runat="server" /></td><td>今日商品</td><td><asp:Label ID="todayproduct" runat="server" /></td></tr>
<tr><td>站点总数</td><td><asp:Label ID="sitecount" runat="server" /></td><td>今日站点</td><td><asp:Label ID="todaysite" runat="server" /></td></tr>
<tr><td>关键词总数</td><td><asp:Label ID="keycount" runat="server" /></td><td>今日关键词</td><td><asp:Label ID="todaykey" runat="server" /></td></tr>
<tr><td>搜索总数</td><td><asp:Label ID="searchcount" runat="server" /></td><td>今日搜索</td><td><asp:Label ID="todaysearch" runat="server" /></td></tr>
</table>
<p><asp:Label ID="message" runat="server" /></p>
</form>
</body>
</html>
