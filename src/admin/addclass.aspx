<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_addclass" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加分类</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<p>站点：<asp:DropDownList ID="siteurl" runat="server" AutoPostBack="true" OnSelectedIndexChanged="classid_SelectedIndexChanged" /></p>
<p>父类：<asp:DropDownList ID="classfather" runat="server" /></p>
<p>分类名：<input type="text" id="classname" runat="server" /></p>
<p>图片：<input type="file" id="File1" runat="server" /></p>
<p>关键词：<input type="text" id="classkeywords" runat="server" /></p>
<p>描述：<textarea id="classdescription" runat="server" rows="4" cols="60"></textarea></p>
<p><input type="submit" id="Submit1" runat="server" value="添加" onserverclick="Submit1_ServerClick" /></p>
<asp:Label ID="message" runat="server" />
</form>
</body>
</html>
