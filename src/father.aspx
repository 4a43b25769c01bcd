<%@ Page Language="C#" AutoEventWireup="true" Inherits="web_father" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><%: classname %></title>
<meta name="keywords" content="<%: classkeywords %>" />
<meta name="description" content="<%: classdescription %>" />
</head>
<body>
<%= Skin.head() %>
<form id="form1" runat="server">
<asp:PlaceHolder ID="Ph1" runat="server" />
<asp:Label ID="tags" runat="server" />
<asp:PlaceHolder ID="Ph2" runat="server" />
</form>
<%= Skin.foot() %>
</body>
</html>
