<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_adminproduct" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>商品管理</title></head>
<body>
<form id="form1" runat="server">
<p>关键词：<asp:TextBox ID="keywords" runat="server" /><asp:Button ID="Button2" runat="server" Text="搜索" OnClick="Button2_Click" /></p>
<%-- 列表的表名、字段和每行控件的 ID 都是隐藏字符串 --%>
<asp:Repeater ID="Repeater1" runat="server" OnItemCreated="Repeater1_ItemCreated">
<ItemTemplate><div><%# Container.ItemIndex + 1 %></div></ItemTemplate>
</asp:Repeater>
<p><asp:Label ID="fenye" runat="server" /></p>
<p><input type="button" id="Submit2" runat="server" value="删除选中的商品" onserverclick="Submit2_ServerClick" /></p>
</form>
</body>
</html>
