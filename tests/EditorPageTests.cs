/*
 * Drives the editor pages through the shared Site fixture and checks the stored rows with SQL. The
 * number passed to Send, Post and Get is the user that the request acts as. With 1, news is
 * published; with 2, it stays pending; with 0, the page asks the user to sign in.
 */
using System;
using System.IO;
using System.Net.Http;
using Xunit;

namespace LorleVik.Tests
{
    [Collection("site")]
    public class EditorPageTests
    {
        private readonly Site site;

        public EditorPageTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Returns the given column for the row with that title, or null when no row has it.
        /// </summary>
        private object Row(string column, string title)
        {
            return site.Sql("SELECT " + column + " FROM News_News WHERE title = @0", title);
        }

        [Fact]
        public void NewsAddPublishesForPermittedUsersAndStoresUploads()
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            form.Add(new StringContent("na-admin"), "title");
            form.Add(new StringContent("<p>na-body</p>"), "content");
            // Sending two typelist parts under one name is expected to store the single text
            // "1,2".
            form.Add(new StringContent("1"), "typelist");
            form.Add(new StringContent("2"), "typelist");
            form.Add(new StringContent("na-attach"), "attachid");
            form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "uploadfile", "na.bin");
            Assert.Contains("添加成功！", site.Send(HttpMethod.Post, "admin/newsadd.aspx?sortid=2", 1, form).Content.ReadAsStringAsync().Result);
            Assert.Equal("1|1|1,2|<p>na-body</p>", Row("status || '|' || channelid || '|' || typelist || '|' || content", "na-admin"));
            // SQLite integers come back as Int64, hence the long cast and the 2L and 0L constants
            // below.
            long id = (long)Row("id", "na-admin");
            // After the news is saved, the upload recorded under the form's attach code carries
            // the news id as its postid.
            Assert.Equal(id, site.Sql("SELECT postid FROM WMS_Attach WHERE attachid = 'na-attach'"));
            string stored = (string)site.Sql("SELECT filepath FROM WMS_Attach WHERE attachid = 'na-attach'");
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(Site.Root, "web", stored)));
            // Removes the uploaded file so repeated runs leave no files under web/upload.
            File.Delete(Path.Combine(Site.Root, "web", stored));

            Assert.Contains("更新成功！", site.Post("admin/newsadd.aspx?sortid=4&id=" + id, 1, "title", "na-edited"));
            // Editing with sortid=4 in the query keeps the row in its stored category 2.
            Assert.Equal(2L, Row("sortid", "na-edited"));

            site.Post("admin/newsadd.aspx?sortid=2", 2, "title", "na-editor");
            Assert.Equal(0L, Row("status", "na-editor"));
            Assert.Contains("对不起，该栏目不存在或已被删除。", site.Post("admin/newsadd.aspx?sortid=99", 1, "title", "na-nosort"));
            Assert.Contains("请先登录", site.Post("admin/newsadd.aspx?sortid=2", 0, "title", "na-visitor"));
            // A rejected post stores nothing: neither the unknown category nor the signed-out user
            // leaves a row.
            Assert.Null(Row("id", "na-nosort"));
            Assert.Null(Row("id", "na-visitor"));
        }

        [Fact]
        public void NewsManageCopiesMovesAndDeletes()
        {
            int copy = site.News("nm-copy", 3, 1, 0, "", 2);
            int move = site.News("nm-move", 3, 1);
            int delete = site.News("nm-delete", 3, 1);
            // Category 5 belongs to another app, so it is no target.
            site.Post("admin/newsmanage.aspx?sortid=1", 1, "action", "copy", "chkid", copy.ToString(), "targetid", "2,4,5");
            // Copying to 2, 4 and 5 keeps the original in 3 and adds copies only in 2 and 4.
            Assert.Equal("2,3,4", site.Sql("SELECT group_concat(sortid) FROM (SELECT sortid FROM News_News WHERE title = 'nm-copy' ORDER BY sortid)"));
            site.Post("admin/newsmanage.aspx?sortid=1", 1, "action", "remove", "chkid", move.ToString(), "targetid", "2,4");
            // Moving to two targets leaves two rows, one in 2 and one in 4, and none left in 3.
            Assert.Equal("2,4", site.Sql("SELECT group_concat(sortid) FROM (SELECT sortid FROM News_News WHERE title = 'nm-move' ORDER BY sortid)"));
            Assert.Equal(2L, Row("sortid", "nm-move"));
            // The non-numeric item x in the id list does not stop the delete.
            site.Post("admin/newsmanage.aspx?sortid=1", 1, "action", "delete", "chkid", delete + ",x");
            Assert.Null(Row("id", "nm-delete"));

            // User 2 sees nm-copy, which was created with 2 as its last argument, but not nm-move,
            // which was created without it.
            string html = site.Get("admin/newsmanage.aspx?sortid=1", 2);
            Assert.Contains("nm-copy", html);
            Assert.DoesNotContain("nm-move", html);
            int[] nodes = { html.IndexOf("{ id: 1, pId: 0,"), html.IndexOf("{ id: 2, pId: 1,"), html.IndexOf("{ id: 3, pId: 2,"), html.IndexOf("{ id: 4, pId: 0,") };
            // IndexOf gives -1 for a missing node, so the first test also requires node 1 to be
            // present. The order 1, 2, 3, 4 is depth-first: each child follows its parent before
            // the next top-level category. The positions are shown if the assertion fails.
            Assert.True(nodes[0] > 0 && nodes[0] < nodes[1] && nodes[1] < nodes[2] && nodes[2] < nodes[3], string.Join(",", nodes));
        }

        [Fact]
        public void NewsStatusPublishesAndDeletesPending()
        {
            int publish = site.News("st-publish", 3, 0);
            int delete = site.News("st-delete", 3, 0);
            site.News("st-elsewhere", 4, 0);
            site.News("st-published", 3, 1);
            // sortlist=3 limits the list to pending news in category 3, so the published row and
            // the row in category 4 stay out.
            string html = site.Get("admin/newsstatus.aspx?sortid=1&sortlist=3", 1);
            Assert.Contains("st-publish", html);
            Assert.DoesNotContain("st-elsewhere", html);
            Assert.DoesNotContain("st-published", html);
            site.Post("admin/newsstatus.aspx?sortid=1", 1, "action", "status", "chkid", publish.ToString());
            Assert.Equal(1L, Row("status", "st-publish"));
            site.Post("admin/newsstatus.aspx?sortid=1", 1, "action", "delete", "chkid", delete.ToString());
            Assert.Null(Row("id", "st-delete"));
        }

        [Fact]
        public void ArticleManageInsertsThenUpdatesTheCategorysArticle()
        {
            Assert.Contains("关于我们保存成功", site.Post("admin/articlemanage.aspx?sortid=5", 1, "title", "am-first", "content", "<p>am-body</p>"));
            Assert.Contains("关于我们保存成功", site.Post("admin/articlemanage.aspx?sortid=5", 1, "title", "am-second"));
            // The second save updates the category's one article instead of adding a row.
            Assert.Equal(1L, site.Sql("SELECT COUNT(*) FROM News_Article WHERE sortid = 5"));
            string html = site.Get("articleinfo.aspx?sortid=5");
            Assert.Contains("<h1>am-second</h1>", html);
            // The second post sent no content, yet the first body is still shown.
            Assert.Contains("<p>am-body</p>", html);
        }
    }
}
