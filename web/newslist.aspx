<%@ Page Language="C#" Inherits="LorleVik.Controller.newslist" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8"><title><%= Server.HtmlEncode(pagetitle) %></title></head>
<body>
<h1><%= Server.HtmlEncode(sortinfo.name) %></h1>
<ul>
<% foreach (LorleVik.Model.NewsInfo news in _newslist) { %>
<li><a href="newsinfo.aspx?id=<%= news.id %>"><%= Server.HtmlEncode(news.title) %></a> <%= news.postdatetime.ToString("yyyy-MM-dd") %></li>
<% } %>
</ul>
<p class="pages"><% var query = HttpUtility.ParseQueryString(Request.Url.Query);
for (int i = 1; i <= (pager.total + pager.pagesize - 1) / pager.pagesize; i++) { query["pageindex"] = i.ToString(); %><a href="?<%= query %>"><%= i %></a> <% } %></p>
</body></html>
