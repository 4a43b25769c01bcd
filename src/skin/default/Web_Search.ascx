<%@ Control Language="C#" AutoEventWireup="true" Inherits="skin_default_keywords" %>
<ul class="goods">
<asp:Repeater ID="Repeater1" runat="server" OnItemCreated="Repeater1_ItemCreated">
<ItemTemplate><asp:Label ID="ntitle" runat="server" /></ItemTemplate>
</asp:Repeater>
</ul>
<div class="pages"><asp:Label ID="fenye" runat="server" /></div>
<ul class="keywords"><%= keywords %></ul>
