<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_adminclass" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>分类管理</title></head>
<body>
<form id="form1" runat="server">
<p>站点：<asp:DropDownList ID="classid0" runat="server" AutoPostBack="true" OnSelectedIndexChanged="classid0_SelectedIndexChanged" /></p>
<table>
<tr><th>排序</th><th>分类名</th><th>层</th><th>标题</th><th>关键词</th><th>站点分类</th><th>图片</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCreated="Repeater1_ItemCreated" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr>
<td><input type="hidden" id="tid" runat="server" value='<%# Eval("id") %>' /><input type="text" id="displayorder" runat="server" size="3" value='<%# Eval("displayorder") %>' /></td>
<td><input type="text" id="tname" runat="server" value='<%# Eval("classname") %>' /></td>
<td><input type="text" id="tlayer" runat="server" size="3" value='<%# Eval("ts") %>' /></td>
<td><input type="text" id="utitle" runat="server" value='<%# Eval("Utitle") %>' /></td>
<td><textarea id="keywordstext" runat="server" rows="2" cols="30" value='<%# Eval("Ukeywords") %>'></textarea></td>
<td><input type="text" id="classs" runat="server" size="3" value='<%# Eval("cid") %>' /></td>
<td><input type="hidden" id="pic" runat="server" value='<%# Eval("classimg") %>' /><asp:Label ID="classimg" runat="server" /></td>
<td><asp:Button ID="edit" runat="server" Text="编辑" CommandName="edit" CommandArgument='<%# Eval("id") %>' />
<asp:Button ID="bu" runat="server" Text="删除" CommandName="bu" CommandArgument='<%# Eval("id") %>' /></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p><asp:Label ID="fenye" runat="server" /></p>
<p><input type="submit" id="Submit1" runat="server" value="保存修改" onserverclick="Submit1_ServerClick" /></p>
</form>
</body>
</html>
