<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_addadmin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理员</title></head>
<body>
<form id="form1" runat="server">
<p>用户名：<input type="text" id="adminuser" runat="server" /></p>
<p>密　码：<input type="password" id="adminpass" runat="server" /></p>
<p><input type="submit" id="Submit1" runat="server" value="添加管理员" onserverclick="Submit1_ServerClick" /></p>
<p><asp:ListBox ID="ListBox1" runat="server" Rows="8" /></p>
<p><input type="submit" id="Submit2" runat="server" value="删除选中的管理员" onserverclick="Submit2_ServerClick" /></p>
</form>
</body>
</html>
