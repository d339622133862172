/*
 * Builds a fresh SQLite database once per test run and checks the news and article queries against
 * five seeded rows. The static constructor drops the tables, reruns the two schema scripts and
 * inserts news rows a to e through DbHelper, so each test reads the same data. Most expected lists
 * are orderings of these seeded titles.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

using FangPage.Data;
using LorleVik;
using LorleVik.Model;

namespace LorleVik.Tests
{
    /// <summary>
    /// NewsBll and ArticleBll on a fresh database from the shipped SQL and the seed.
    /// </summary>
    public class BllTests
    {
        /// <summary>
        /// Maps each seeded title to the id that ExecuteInsert returned for it.
        /// </summary>
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        static BllTests()
        {
            string root = Site.Root;
            using (SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["FangPage"].ConnectionString))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                // Dropping the tables before running the scripts means a rerun starts from only
                // the rows the scripts and the seed add, so the expected title lists match
                // exactly.
                cmd.CommandText = "DROP TABLE IF EXISTS News_News; DROP TABLE IF EXISTS News_Article; DROP TABLE IF EXISTS WMS_SortApp; DROP TABLE IF EXISTS WMS_Sort; DROP TABLE IF EXISTS WMS_Type; DROP TABLE IF EXISTS WMS_User; DROP TABLE IF EXISTS WMS_Attach;"
                    + File.ReadAllText(Path.Combine(root, "src/news.sql")) + File.ReadAllText(Path.Combine(root, "stubs/wms.sql"));
                cmd.ExecuteNonQuery();
            }
            // name, category, channel, published, types, views, days old
            Add("a", 1, 1, 1, "12", 5, 5);
            Add("b", 3, 1, 1, "1,2", 9, 1);
            // c has the most views but is unpublished (status 0), so its absence from every list,
            // the hot list included, shows that the lists take only published rows.
            Add("c", 2, 1, 0, "2", 100, 0);
            Add("d", 4, 2, 1, "", 1, 2);
            Add("e", 4, 3, 1, "", 50, 3);
        }

        private static void Add(string title, int sortid, int channelid, int status, string typelist, int views, int days)
        {
            NewsInfo news = new NewsInfo { title = title, sortid = sortid, channelid = channelid, status = status, typelist = typelist, views = views };
            // Days old becomes a past postdatetime. For example, b is one day older than now. The
            // expected orders follow this date, newest first: d is inserted before e but listed
            // ahead of it.
            news.postdatetime = DateTime.Now.AddDays(-days);
            ids[title] = DbHelper.ExecuteInsert(news);
        }

        private static string Titles(List<NewsInfo> list)
        {
            return string.Join(",", list.Select(n => n.title));
        }

        [Fact]
        public void CategoryListTakesChildrenTypeAndNum()
        {
            Assert.Equal("b,a", Titles(NewsBll.GetNewsList(10, 1)));
            // The third argument filters on typelist as whole comma items. Type 2 matches b's
            // "1,2" but not a's "12", and type 1 also gives only b for the same reason.
            Assert.Equal("b", Titles(NewsBll.GetNewsList(1, 1)));
            Assert.Equal("b", Titles(NewsBll.GetNewsList(10, 1, 2)));
            Assert.Equal("b", Titles(NewsBll.GetNewsList(10, 1, 1)));
        }

        [Fact]
        public void CategoryIdListAddsNoChildren()
        {
            // Category 3 sits under 2 in the category tree. b, in category 3, is still left out
            // here, while the single-id form above reaches it from category 1.
            Assert.Equal("d,e", Titles(NewsBll.GetNewsList(10, "2,4")));
        }

        [Fact]
        public void ChannelListTakesTheListedChannels()
        {
            Assert.Equal("b,d,a", Titles(NewsBll.GetChannelNewsList(10, "1,2")));
        }

        [Fact]
        public void HotListIsMostViewedFirst()
        {
            // Published rows by views: e 50, b 9, a 5, d 1, so the top three are e, b, a.
            Assert.Equal("e,b,a", Titles(NewsBll.GetHotNewsList(3)));
            Assert.Equal("a", Titles(NewsBll.GetHotNewsList(10, 1)));
            Assert.Equal("b,a", Titles(NewsBll.GetHotNewsList(10, "1,3")));
        }

        [Fact]
        public void ArticleIsTheCategorysOwn()
        {
            // With no article yet, GetArticleInfo gives a model whose sortid is 0. The lookup is
            // by category, so after the insert the category 5 query finds it and category 4 still
            // gets an empty title.
            Assert.Equal(0, ArticleBll.GetArticleInfo(5).sortid);
            DbHelper.ExecuteInsert(new ArticleInfo { sortid = 5, title = "关于" });
            Assert.Equal("关于", ArticleBll.GetArticleInfo(5).title);
            Assert.Equal("", ArticleBll.GetArticleInfo(4).title);
        }
    }
}
