<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_addapi" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>接口采集</title></head>
<body>
<form id="form1" runat="server">
<p>站点：<asp:DropDownList ID="siteurl" runat="server" AutoPostBack="true" OnSelectedIndexChanged="classid_SelectedIndexChanged" /></p>
<p>大类：<asp:DropDownList ID="classfather1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="classfather_SelectedIndexChanged" />
小类：<asp:DropDownList ID="classid1" runat="server" /></p>
<p>标签（多个用 | 隔开）：<asp:TextBox ID="tagname" runat="server" /></p>
<p>关键词：<input type="text" id="keywords" runat="server" /></p>
<p>appkey：<input type="text" id="appkey" runat="server" />　appsecret：<input type="text" id="appsecret" runat="server" /></p>
<p>排序：<asp:DropDownList ID="sort" runat="server">
<asp:ListItem Value="total_sales_des">销量从高到低</asp:ListItem>
<asp:ListItem Value="tk_rate_des">佣金比例从高到低</asp:ListItem>
<asp:ListItem Value="tk_total_sales_des">推广量从高到低</asp:ListItem>
<asp:ListItem Value="price_asc">价格从低到高</asp:ListItem>
<asp:ListItem Value="price_des">价格从高到低</asp:ListItem>
</asp:DropDownList>
天猫：<asp:DropDownList ID="is_tmall" runat="server">
<asp:ListItem Value="false">不限</asp:ListItem>
<asp:ListItem Value="true">只要天猫</asp:ListItem>
</asp:DropDownList></p>
<p>佣金比例（%）：<asp:TextBox ID="start_tk_rate" runat="server" Text="1" /> 到 <asp:TextBox ID="end_tk_rate" runat="server" Text="90" /></p>
<p>页码：<asp:TextBox ID="p1" runat="server" Text="1" /> 到 <asp:TextBox ID="p2" runat="server" Text="1" /></p>
<p><asp:Button ID="Button1" runat="server" Text="开始采集" OnClick="Button1_Click" /></p>
</form>
</body>
</html>
