<%@ Page Language="C#" Inherits="LorleVik.Controller.articleinfo" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8"><title><%= Server.HtmlEncode(pagetitle) %></title></head>
<body>
<p><%= Server.HtmlEncode(sortinfo.name) %></p>
<h1><%= Server.HtmlEncode(_articleinfo.title) %></h1>
<div class="content"><%= _articleinfo.content %></div>
</body></html>
