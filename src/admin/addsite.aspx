<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_addsite" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>添加站点</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<p>站点名称：<asp:TextBox ID="sitename" runat="server" /></p>
<p>网址：<asp:TextBox ID="siteurl" runat="server" Text="http://" />　IP：<asp:TextBox ID="siteip" runat="server" /></p>
<p>pid：<asp:TextBox ID="pid" runat="server" />　appkey：<asp:TextBox ID="appkey" runat="server" />　appsecret：<asp:TextBox ID="appsecret" runat="server" /></p>
<p>标题：<asp:TextBox ID="sitetitle" runat="server" /></p>
<p>关键词：<asp:TextBox ID="sitekeywords" runat="server" /></p>
<p>描述：<asp:TextBox ID="sitedescription" runat="server" TextMode="MultiLine" /></p>
<p>LOGO：<input type="file" id="File1" runat="server" /></p>
<p>模板：<asp:DropDownList ID="skin" runat="server" /></p>
<p>统计代码：<asp:TextBox ID="sitetongji" runat="server" TextMode="MultiLine" /></p>
<p>备案号：<asp:TextBox ID="beian" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="添加" OnClick="Button1_Click" /></p>
<asp:Label ID="message" runat="server" />
</form>
</body>
</html>
