<%@ Control Language="C#" %>
<div class="search">
<form action="/sousuo.aspx" method="get">
<input type="text" name="key" /> <input type="submit" value="搜索" />
</form>
</div>
