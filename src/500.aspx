<%@ Page Language="C#" AutoEventWireup="true" Inherits="_500" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>服务器错误</title></head>
<body>
<form id="form1" runat="server">
<p>出错了，试试这些：</p>
<asp:Label ID="message" runat="server" />
</form>
</body>
</html>
