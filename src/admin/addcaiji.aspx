<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_addcaiji" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>联盟采集</title></head>
<body>
<form id="form1" runat="server">
<p>联盟账户：<asp:Label ID="usermess" runat="server" /></p>
<p>推广位：<asp:DropDownList ID="sitesid" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />
siteid：<asp:TextBox ID="siteid" runat="server" />　adzoneid：<asp:TextBox ID="adzoneid" runat="server" /></p>
<p>类目：<asp:DropDownList ID="classid" runat="server" /></p>
<p>关键词：<asp:TextBox ID="keywords" runat="server" /></p>
<p>页码：<asp:TextBox ID="p1" runat="server" Text="1" /> 到 <asp:TextBox ID="p2" runat="server" Text="1" /></p>
<p><asp:Button ID="Button1" runat="server" Text="预览" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="导入" OnClick="Button2_Click" /></p>
<asp:Label ID="message" runat="server" />
</form>
</body>
</html>
