<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_editthem" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>模板编辑</title></head>
<body>
<form id="form1" runat="server">
<p>模板：<asp:DropDownList ID="skin" runat="server" />
部位：<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged">
<asp:ListItem Value="">请选择</asp:ListItem>
<asp:ListItem Value="header">头部</asp:ListItem>
<asp:ListItem Value="footer">底部</asp:ListItem>
</asp:DropDownList></p>
<p><asp:TextBox ID="skintext" runat="server" TextMode="MultiLine" Rows="12" Columns="80" /></p>
<p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
