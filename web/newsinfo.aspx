<%@ Page Language="C#" Inherits="LorleVik.Controller.newsinfo" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8"><title><%= Server.HtmlEncode(pagetitle) %></title></head>
<body>
<p><a href="newslist.aspx?sortid=<%= sortinfo.id %>"><%= Server.HtmlEncode(sortinfo.name) %></a></p>
<h1><%= Server.HtmlEncode(_newsinfo.title) %></h1>
<p><%= _newsinfo.postdatetime.ToString("yyyy-MM-dd HH:mm") %> 作者：<%= Server.HtmlEncode(_newsinfo.author) %>
来源：<%= Server.HtmlEncode(_newsinfo.source) %> 浏览：<span class="views"><%= _newsinfo.views %></span></p>
<div class="content"><%= _newsinfo.content %></div>
<% if (_newsinfo.file != "" || _newsinfo.otherurl != "") { %><p><a href="download.aspx?id=<%= _newsinfo.id %>">下载</a></p><% } %>
</body></html>
