<%@ Page Language="C#" AutoEventWireup="true" Inherits="login_admintags" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>标签管理</title></head>
<body>
<form id="form1" runat="server">
<p>标签：<input type="text" id="keywords" runat="server" /><asp:Button ID="Button1" runat="server" Text="搜索" OnClick="Button1_Click" /></p>
<table>
<tr><th>编号</th><th>标签</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCreated="Repeater1_ItemCreated" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr>
<td><%# Eval("ID") %></td>
<td><%# Eval("Tagname") %></td>
<td><asp:Button ID="btndel" runat="server" Text="删除" CommandName="del" CommandArgument='<%# Eval("ID") %>' /></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p><asp:Label ID="fenye" runat="server" /></p>
</form>
</body>
</html>
