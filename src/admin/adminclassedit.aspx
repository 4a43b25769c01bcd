<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_editclass" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>编辑分类</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<p>站点：<asp:DropDownList ID="siteurl" runat="server" AutoPostBack="true" OnSelectedIndexChanged="classid_SelectedIndexChanged" /></p>
<p>上级栏目：<asp:DropDownList ID="classfather" runat="server" /></p>
<p>分类名：<input type="text" id="classname" runat="server" /></p>
<p>图片：<input type="file" id="File1" runat="server" /><asp:HiddenField ID="classpic" runat="server" /><asp:Label ID="classpic1" runat="server" /></p>
<p>关键词：<input type="text" id="classkeywords" runat="server" /></p>
<p>描述：<textarea id="classdescription" runat="server" rows="4" cols="60"></textarea></p>
<p><asp:Button ID="Button1" runat="server" Text="修改" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="返回" OnClick="Button2_Click" /></p>
<asp:Label ID="message" runat="server" />
</form>
</body>
</html>
