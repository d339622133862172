<%@ Page Language="C#" Inherits="LorleVik.Controller.newsadd" ValidateRequest="false" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8"><title><%= Server.HtmlEncode(pagetitle) %></title></head>
<body>
<h1><%= Server.HtmlEncode(sortinfo.name) %></h1>
<p><a href="<%= reurl %>?sortid=<%= sortid %>">返回列表</a> <a href="<%= link %>">栏目管理</a></p>
<form method="post" enctype="multipart/form-data" action="newsadd.aspx?sortid=<%= sortid %>&amp;id=<%= newsinfo.id %>">
<input type="hidden" name="attachid" value="<%= Server.HtmlEncode(newsinfo.attachid) %>">
<p>标题 <input name="title" value="<%= Server.HtmlEncode(newsinfo.title) %>"> 颜色 <input name="color" value="<%= Server.HtmlEncode(newsinfo.color) %>">
加粗 <select name="strong"><option value="0">否</option><option value="1"<%= newsinfo.strong == 1 ? " selected" : "" %>>是</option></select></p>
<p>副标题 <input name="subtitle" value="<%= Server.HtmlEncode(newsinfo.subtitle) %>"> 关键字 <input name="keywords" value="<%= Server.HtmlEncode(newsinfo.keywords) %>"></p>
<p>作者 <input name="author" value="<%= Server.HtmlEncode(newsinfo.author) %>"> 来源 <input name="source" value="<%= Server.HtmlEncode(newsinfo.source) %>"></p>
<p>类型 <% foreach (FangPage.WMS.Model.TypeInfo type in typelist) { %><label><input type="checkbox" name="typelist" value="<%= type.id %>"<%= ("," + newsinfo.typelist + ",").Contains("," + type.id + ",") ? " checked" : "" %>><%= Server.HtmlEncode(type.name) %></label> <% } %></p>
<p>摘要 <textarea name="description"><%= Server.HtmlEncode(newsinfo.description) %></textarea></p>
<p>内容 <textarea name="content" rows="12" cols="80"><%= Server.HtmlEncode(newsinfo.content) %></textarea></p>
<p>图片 <input name="img" value="<%= Server.HtmlEncode(newsinfo.img) %>"> 文件 <input name="file" value="<%= Server.HtmlEncode(newsinfo.file) %>"> 外部链接 <input name="otherurl" value="<%= Server.HtmlEncode(newsinfo.otherurl) %>"></p>
<p>上传 <input type="file" name="uploadfile"></p>
<p>置顶 <select name="istop"><option value="0">否</option><option value="1"<%= newsinfo.istop == 1 ? " selected" : "" %>>是</option></select>
允许评论 <select name="allowcomment"><option value="0">否</option><option value="1"<%= newsinfo.allowcomment == 1 ? " selected" : "" %>>是</option></select>
允许复制 <select name="allowcopy"><option value="0">否</option><option value="1"<%= newsinfo.allowcopy == 1 ? " selected" : "" %>>是</option></select>
发布时间 <input name="postdatetime" value="<%= newsinfo.postdatetime.ToString("yyyy-MM-dd HH:mm:ss") %>"></p>
<p><button>保存</button></p>
</form>
</body></html>
