<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_adminsite" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>站点管理</title></head>
<body>
<form id="form1" runat="server">
<p>关键词：<asp:TextBox ID="keywords" runat="server" /><asp:Button ID="Button2" runat="server" Text="搜索" OnClick="Button2_Click" /></p>
<table>
<tr><th>排序</th><th>标题</th><th>关键词</th><th>推荐</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCreated="Repeater1_ItemCreated" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr>
<td><asp:Label ID="sortview" runat="server" Text='<%# Eval("sort") %>' /></td>
<td><%# Eval("title") %></td>
<td><%# Eval("keywords") %>　<%# sitecount %></td>
<td><input type="checkbox" id="istj" runat="server" /></td>
<td><input type="hidden" id="picurl" runat="server" value="" />
<asp:Button ID="yulan" runat="server" Text="预览" CommandName="yulan" CommandArgument='<%# Eval("id") %>' />
<asp:Button ID="bu" runat="server" Text="删除" CommandName="bu" CommandArgument='<%# Eval("id") %>' /></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p><asp:Label ID="fenye" runat="server" /></p>
</form>
</body>
</html>
