<%@ Control Language="C#" AutoEventWireup="true" Inherits="skin_default_default" %>
<div class="hotsearch"><asp:Label ID="ad" runat="server" /></div>
<div class="slides"><asp:Label ID="classname" runat="server" /></div>
<div class="topics"><asp:Label ID="tags" runat="server" /></div>
