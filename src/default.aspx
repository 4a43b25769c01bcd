<%@ Page Language="C#" AutoEventWireup="true" Inherits="_default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%= defaulttitle %></title>
<meta name="keywords" content="<%= defaultkeywords %>" />
<meta name="description" content="<%= defaultdescription %>" />
</head>
<body>
<%= Skin.head() %>
<asp:PlaceHolder ID="Ph1" runat="server" />
<form id="form1" runat="server">
<asp:Label ID="link" runat="server" />
<asp:PlaceHolder ID="Ph2" runat="server" />
</form>
<%= Skin.foot() %>
</body>
</html>
