<%@ Page Language="C#" Inherits="LorleVik.Controller.newsstatus" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8"><title><%= Server.HtmlEncode(pagetitle) %></title></head>
<body>
<h1>待审核 <%= Server.HtmlEncode(sortinfo.name) %></h1>
<form method="post">
<ul>
<% foreach (LorleVik.Model.NewsInfo news in newslist) { %>
<li><input type="checkbox" name="chkid" value="<%= news.id %>"> <a href="newsadd.aspx?id=<%= news.id %>"><%= Server.HtmlEncode(news.title) %></a> <%= news.postdatetime.ToString("yyyy-MM-dd") %></li>
<% } %>
</ul>
<p><button name="action" value="status">发布</button> <button name="action" value="delete">删除</button></p>
</form>
<p class="pages"><% var query = HttpUtility.ParseQueryString(Request.Url.Query);
for (int i = 1; i <= (pager.total + pager.pagesize - 1) / pager.pagesize; i++) { query["pageindex"] = i.ToString(); %><a href="?<%= query %>"><%= i %></a> <% } %></p>
</body></html>
