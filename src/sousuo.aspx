<%@ Page Language="C#" AutoEventWireup="true" Inherits="web_search" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= keywords %></title>
<meta name="keywords" content="<%= keywords %>" />
<meta name="description" content="<%= keywords %>" />
</head>
<body>
<%= Skin.head() %>
<form id="form1" runat="server">
<asp:Label ID="tags" runat="server" />
<asp:PlaceHolder ID="Ph1" runat="server" />
</form>
<%= Skin.foot() %>
</body>
</html>
