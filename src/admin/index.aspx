<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>后台管理</title>
<style>body{margin:0} iframe{border:0;display:block} #top{width:100%;height:60px} #left{float:left;width:180px;height:600px} #main{margin-left:180px;width:calc(100% - 180px);height:600px}</style>
</head>
<body>
<form id="form1" runat="server">
<iframe id="top" name="top" src="top.aspx"></iframe>
<iframe id="left" name="left" src="left.aspx"></iframe>
<iframe id="main" name="main" src="right.aspx"></iframe>
</form>
</body>
</html>
