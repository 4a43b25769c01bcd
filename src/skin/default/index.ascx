<%@ Control Language="C#" AutoEventWireup="true" Inherits="skin_default_list" %>
<div class="list"><asp:Label ID="listtitle" runat="server" /></div>
