<%@ Control Language="C#" %>
<div class="tbk"></div>
