/*
 * Exercises the public news pages of a running site against a shared database, each test seeding
 * rows through Site.News and Site.Sql, fetching a page with Site.Get or Site.Send and asserting on
 * the raw HTML, on headers or on counters read back from the database. Every test shares one Site
 * through the "site" collection. Each test's titles use their own prefix, such as "nl-" or "ns-",
 * so rows left by other tests fall outside its title or keyword filters.
 */
using System;
using System.IO;
using System.Net.Http;
using Xunit;

namespace LorleVik.Tests
{
    [Collection("site")]
    public class PublicPageTests
    {
        private readonly Site site;

        public PublicPageTests(Site site)
        {
            this.site = site;
        }

        /// <summary>
        /// Asserts that each text first occurs in the html before the next text's first occurrence;
        /// a missing earlier text fails, and so does a missing later text, because its index is -1.
        /// </summary>
        private static void InOrder(string html, params string[] texts)
        {
            for (int i = 1; i < texts.Length; i++)
            {
                Assert.True(html.IndexOf(texts[i - 1]) >= 0 && html.IndexOf(texts[i - 1]) < html.IndexOf(texts[i]), texts[i - 1] + " before " + texts[i]);
            }
        }

        [Fact]
        public void NewsListFiltersByCategoryTypeAndLikeNewestFirstPaged()
        {
            // The positional arguments are sortid, status, days old and typelist; status 0 marks
            // the pending article, which no listing may show.
            site.News("nl-old", 1, 1, 3, "1");
            site.News("nl-new", 3, 1, 1, "2");
            site.News("nl-other", 4, 1, 2);
            site.News("nl-pending", 2, 0);
            // The test expects sortid=1 to list the sortid 3 and sortid 1 articles but not the
            // sortid 4 article.
            string html = site.Get("newslist.aspx?sortid=1&title=nl-");
            InOrder(html, "nl-new", "nl-old");
            Assert.DoesNotContain("nl-other", html);
            Assert.DoesNotContain("nl-pending", html);
            html = site.Get("newslist.aspx?typeid=2&title=nl-");
            Assert.Contains("nl-new", html);
            Assert.DoesNotContain("nl-old", html);
            // Published "nl-" rows, newest first, are nl-new (1 day old), nl-other (2 days) and
            // nl-old (3 days), so page 2 of size 1 holds nl-other, and a third page must be
            // linked.
            html = site.Get("newslist.aspx?title=nl-&pagesize=1&pageindex=2");
            Assert.Contains("nl-other", html);
            Assert.DoesNotContain("nl-new", html);
            Assert.Contains("pageindex=3", html);
        }

        [Fact]
        public void NewsInfoShowsTheArticleAndCountsVisitors()
        {
            int id = site.News("ni-title", 3, 1);
            site.Sql("UPDATE News_News SET content = '<p>ni-body</p>', author = 'ni-author' WHERE id = @0", id);
            string html = site.Get("newsinfo.aspx?id=" + id);
            Assert.Contains("<title>ni-title|本地新闻|", html);
            Assert.Contains("<p>ni-body</p>", html);
            Assert.Contains("ni-author", html);
            // This is a second request, sent with the cookie for user 1; after the anonymous
            // request and this one, the views column must read exactly 1.
            site.Get("newsinfo.aspx?id=" + id, 1);
            // SQLite integers come back as Int64, hence 1L.
            Assert.Equal(1L, site.Sql("SELECT views FROM News_News WHERE id = @0", id));
            Assert.Contains("该文章已被删除或不存在", site.Get("newsinfo.aspx?id=999999"));
        }

        [Fact]
        public void NewsSearchFindsPublishedTitlesNewestFirst()
        {
            site.News("ns-old", 1, 1, 2);
            site.News("ns-new", 4, 1, 1);
            site.News("ns-pending", 4, 0);
            string html = site.Get("newssearch.aspx?keyword=ns-");
            InOrder(html, "ns-new", "ns-old");
            Assert.DoesNotContain("ns-pending", html);
            // An empty keyword must produce no result items at all.
            Assert.DoesNotContain("<li>", site.Get("newssearch.aspx?keyword="));
        }

        [Fact]
        public void MediaInfoTakesTheFirstEmbedIntoThePlayer()
        {
            int id = site.News("mi-title", 3, 1);
            // The content has two embeds, only the first with a size, to check that just the first
            // one is moved.
            site.Sql("UPDATE News_News SET content = '<p>mi-body<embed src=\"/v/a.mp4\" width=\"320\" height=\"240\"></p><embed src=\"/v/b.mp4\">' WHERE id = @0", id);
            string html = site.Get("mediainfo.aspx?id=" + id);
            Assert.Contains("<embed src=\"/v/a.mp4\" width=\"320\" height=\"240\">", html);
            // Everything from the content block onward must keep the text but no embed, so the
            // player embed can only appear before it.
            string content = html.Substring(html.IndexOf("class=\"content\""));
            Assert.Contains("mi-body", content);
            Assert.DoesNotContain("<embed", content);
            Assert.Equal(1L, site.Sql("SELECT views FROM News_News WHERE id = @0", id));
        }

        [Fact]
        public void DownloadRedirectsOrSendsTheFileAndCounts()
        {
            int link = site.News("dl-link", 3, 1);
            site.Sql("UPDATE News_News SET otherurl = 'http://127.0.0.1/elsewhere' WHERE id = @0", link);
            // Site's client does not follow redirects, so the redirect's Location header can be
            // read directly.
            HttpResponseMessage response = site.Send(HttpMethod.Get, "download.aspx?id=" + link, 0, null);
            Assert.Equal("http://127.0.0.1/elsewhere", response.Headers.Location.ToString());
            Assert.Equal(1L, site.Sql("SELECT downloads FROM News_News WHERE id = @0", link));

            // A random file name keeps parallel or repeated runs from reusing a file on disk.
            string name = "upload/dl-" + Guid.NewGuid().ToString("N") + ".txt";
            Directory.CreateDirectory(Path.Combine(Site.Root, "web/upload"));
            File.WriteAllText(Path.Combine(Site.Root, "web", name), "dl-bytes");
            int file = site.News("dl-file", 3, 1);
            site.Sql("UPDATE News_News SET file = @1 WHERE id = @0", file, name);
            try
            {
                Assert.Equal("dl-bytes", site.Get("download.aspx?id=" + file));
                Assert.Equal(1L, site.Sql("SELECT downloads FROM News_News WHERE id = @0", file));
            }
            finally
            {
                // Deleting in finally removes the file even when an assertion fails; the request
                // after this then exercises the missing-file message.
                File.Delete(Path.Combine(Site.Root, "web", name));
            }
            Assert.Contains("对不起，该下载文件已不存在。", site.Get("download.aspx?id=" + file));
            // This article has neither a file nor an other URL set.
            Assert.Contains("对不起，该下载文件已被删除或者不存在。", site.Get("download.aspx?id=" + site.News("dl-none", 3, 1)));
            Assert.Contains("该下载已被删除或不存在", site.Get("download.aspx?id=999999"));
        }

        [Fact]
        public void ArticleInfoShowsTheCategorysArticle()
        {
            // No article exists for category 3 here, so only the category heading is expected.
            Assert.Contains("<h1>本地新闻</h1>", site.Get("articleinfo.aspx?sortid=3"));
            site.Sql("INSERT INTO News_Article (sortid, title, content) VALUES (2, 'ai-title', '<p>ai-body</p>')");
            string html = site.Get("articleinfo.aspx?sortid=2");
            Assert.Contains("<h1>ai-title</h1>", html);
            Assert.Contains("<p>ai-body</p>", html);
        }
    }
}
