<%@ Page Language="C#" Inherits="LorleVik.Controller.articlemanage" ValidateRequest="false" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8"><title><%= Server.HtmlEncode(pagetitle) %></title></head>
<body>
<h1><%= Server.HtmlEncode(sortinfo.name) %></h1>
<p><a href="../articleinfo.aspx?sortid=<%= sortid %>">查看</a></p>
<form method="post">
<input type="hidden" name="attachid" value="<%= Server.HtmlEncode(articleinfo.attachid) %>">
<p>标题 <input name="title" value="<%= Server.HtmlEncode(articleinfo.title) %>"> 图片 <input name="img" value="<%= Server.HtmlEncode(articleinfo.img) %>"></p>
<p>摘要 <textarea name="description"><%= Server.HtmlEncode(articleinfo.description) %></textarea></p>
<p>内容 <textarea name="content" rows="12" cols="80"><%= Server.HtmlEncode(articleinfo.content) %></textarea></p>
<p><button>保存</button></p>
</form>
</body></html>
