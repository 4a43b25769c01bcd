<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_editconfig" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>网站设置</title>
<script type="text/javascript">function submitcheck(n, msg) { return confirm(msg); }</script>
</head>
<body>
<form id="form1" runat="server">
<p>首页商品数：<asp:TextBox ID="defaultproductcount" runat="server" /></p>
<p>列表商品数：<asp:TextBox ID="listproductcount" runat="server" /></p>
<p>搜索商品数：<asp:TextBox ID="searchproductcount" runat="server" /></p>
<p>排序：<input type="text" id="orderor" runat="server" />　百度：<input type="text" id="baiduor" runat="server" /></p>
<p>备份文件：<asp:TextBox ID="backup" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="保存设置" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
