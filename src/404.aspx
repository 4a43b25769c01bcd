<%@ Page Language="C#" AutoEventWireup="true" Inherits="_404" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>页面不存在</title></head>
<body>
<form id="form1" runat="server">
<p>您访问的页面不存在，试试这些：</p>
<asp:Label ID="message" runat="server" />
</form>
</body>
</html>
