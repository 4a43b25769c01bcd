<%@ Control Language="C#" AutoEventWireup="true" Inherits="skin_default_fathers" %>
<ul class="goods">
<asp:Repeater ID="Repeater1" runat="server" OnItemCreated="Repeater1_ItemCreated">
<ItemTemplate><asp:Label ID="text2" runat="server" /></ItemTemplate>
</asp:Repeater>
</ul>
<div class="pages"><asp:Label ID="fenye" runat="server" /></div>
