<%@ Page Language="C#" AutoEventWireup="true" Inherits="login_adminsearchs" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>搜索记录</title></head>
<body>
<form id="form1" runat="server">
<p>关键词：<input type="text" id="keywords" runat="server" /><asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></p>
<%-- 列表的表名、字段和删除按钮的 ID、命令名都是隐藏字符串 --%>
<asp:Repeater ID="Repeater1" runat="server" OnItemCreated="Repeater1_ItemCreated" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate><div><%# Container.ItemIndex + 1 %></div></ItemTemplate>
</asp:Repeater>
<p><asp:Label ID="fenye" runat="server" /></p>
</form>
</body>
</html>
