<%@ Page Language="C#" AutoEventWireup="true" Inherits="web_products" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= productname %></title>
</head>
<body>
<%= Skin.head() %>
<form id="form1" runat="server">
<asp:PlaceHolder ID="Ph2" runat="server" />
<asp:Label ID="productinfo" runat="server" />
</form>
<%= Skin.foot() %>
</body>
</html>
