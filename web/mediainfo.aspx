<%@ Page Language="C#" Inherits="LorleVik.Controller.mediainfo" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8"><title><%= Server.HtmlEncode(newsinfo.title + "|" + sortinfo.name + "|" + pagetitle) %></title></head>
<body>
<p><a href="newslist.aspx?sortid=<%= sortinfo.id %>"><%= Server.HtmlEncode(sortinfo.name) %></a></p>
<h1><%= Server.HtmlEncode(newsinfo.title) %></h1>
<div class="player"><% if (isflv(address)) { %><object type="video/x-flv" data="<%= Server.HtmlEncode(address) %>" width="<%= Server.HtmlEncode(width) %>" height="<%= Server.HtmlEncode(height) %>"></object><% } else { %><embed src="<%= Server.HtmlEncode(address) %>" width="<%= Server.HtmlEncode(width) %>" height="<%= Server.HtmlEncode(height) %>"><% } %></div>
<div class="content"><%= newsinfo.content %></div>
</body></html>
