<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_backup" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>数据备份</title></head>
<body>
<form id="form1" runat="server">
<p>数据库备份到 /data/bak.bak。</p>
<p><input type="submit" id="Submit2" runat="server" value="备份数据库" onserverclick="Submit2_ServerClick" />
<input type="submit" id="Submit3" runat="server" value="下载 web.zip" onserverclick="Submit3_ServerClick" /></p>
</form>
</body>
</html>
