<%@ Page Language="C#" Inherits="LorleVik.Controller.newsmanage" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8"><title><%= Server.HtmlEncode(pagetitle) %></title></head>
<body>
<h1><%= Server.HtmlEncode(sortinfo.name) %></h1>
<p><a href="newsadd.aspx?sortid=<%= sortid %>">添加文章</a> <a href="newsstatus.aspx?sortid=<%= sortid %>">待审核</a>
类型：<a href="?sortid=<%= sortid %>">全部</a><% foreach (int tid in FangPage.Common.FPArray.SplitInt(sortinfo.types)) { %>
<a href="?sortid=<%= sortid %>&amp;typeid=<%= tid %>"><%= Server.HtmlEncode(FangPage.Data.DbHelper.ExecuteModel<FangPage.WMS.Model.TypeInfo>(tid).name) %></a><% } %></p>
<form method="post">
<ul>
<% foreach (LorleVik.Model.NewsInfo news in newslist) { %>
<li><input type="checkbox" name="chkid" value="<%= news.id %>"> <a href="newsadd.aspx?id=<%= news.id %>"><%= Server.HtmlEncode(news.title) %></a> <%= news.status == 1 ? "已发布" : "待审核" %> <%= news.postdatetime.ToString("yyyy-MM-dd") %></li>
<% } %>
</ul>
<p>目标栏目 <input name="targetid" placeholder="栏目id，逗号分隔"> <span id="tree"></span></p>
<p><button name="action" value="copy">复制</button> <button name="action" value="remove">移动</button> <button name="action" value="delete">删除</button></p>
</form>
<p class="pages"><% var query = HttpUtility.ParseQueryString(Request.Url.Query);
for (int i = 1; i <= (pager.total + pager.pagesize - 1) / pager.pagesize; i++) { query["pageindex"] = i.ToString(); %><a href="?<%= query %>"><%= i %></a> <% } %></p>
<script>
var zNodes = [<%= zNodes %>];
for (var i = 0; i < zNodes.length; i++) {
    var label = document.createElement("label"), box = document.createElement("input");
    box.type = "checkbox"; box.name = "targetid"; box.value = zNodes[i].id;
    label.appendChild(box); label.appendChild(document.createTextNode(zNodes[i].name + " "));
    document.getElementById("tree").appendChild(label);
}
</script>
</body></html>
