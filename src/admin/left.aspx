<%@ Page Language="C#" AutoEventWireup="true" Inherits="admin_left" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜单</title><base target="main" /></head>
<body>
<form id="form1" runat="server">
<ul>
<li><a href="right.aspx">后台首页</a></li>
<li><a href="addsite.aspx">添加站点</a></li>
<li><a href="adminsite.aspx">站点管理</a></li>
<li><a href="addclass.aspx">添加分类</a></li>
<li><a href="adminclass.aspx">分类管理</a></li>
<li><a href="adminproduct.aspx">商品管理</a></li>
<li><a href="addapi.aspx">接口采集</a></li>
<li><a href="addcaiji.aspx">联盟采集</a></li>
<li><a href="/admintags.aspx">标签管理</a></li>
<li><a href="/admin_addlink.aspx">搜索链接</a></li>
<li><a href="/login/adminsearchs.aspx">搜索记录</a></li>
<li><a href="clearkeywords.aspx">关键词设置</a></li>
<li><a href="editconfig.aspx">网站设置</a></li>
<li><a href="editthem.aspx">模板编辑</a></li>
<li><a href="addadmin.aspx">管理员</a></li>
<li><a href="backup.aspx">数据备份</a></li>
</ul>
</form>
</body>
</html>
