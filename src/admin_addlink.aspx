<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_addlink" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>搜索链接</title></head>
<body>
<form id="form1" runat="server">
<p>归属站点：<asp:DropDownList ID="classid" runat="server" AutoPostBack="true" OnSelectedIndexChanged="classid_SelectedIndexChanged" /></p>
<p>每行一条，标题|关键词：<br /><asp:TextBox ID="linkcode" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></p>
<p><asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" /></p>
<table>
<tr><th>标题</th><th>关键词</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCreated="Repeater1_ItemCreated" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr>
<td><asp:TextBox ID="title" runat="server" Text='<%# Eval("title") %>' /></td>
<td><asp:TextBox ID="Kstr0" runat="server" Text='<%# Eval("skey") %>' /></td>
<td><asp:Button ID="btnedit" runat="server" Text="修改" CommandName="edit" CommandArgument='<%# Eval("ID") %>' />
<asp:Button ID="btndel" runat="server" Text="删除" CommandName="del" CommandArgument='<%# Eval("ID") %>' /></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p><asp:Label ID="fenye" runat="server" /></p>
</form>
</body>
</html>
