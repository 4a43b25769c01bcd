<%@ Control Language="C#" %>
<div class="webtitle"><a href="/">首页</a></div>
