/*
 * Query helpers that return published news (status 1), each capped at num rows. The category
 * queries filter sortid with IN on a comma-joined id string, newest first. The int overload
 * expands one category through SortBll.GetChildSorts and can add a type filter. The channel query
 * filters on channelid instead, and the hot lists sort by views. The shorter overloads forward to
 * fuller ones with default arguments.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

using FangPage.WMS;
using FangPage.Data;
using FangPage.WMS.Bll;
using FangPage.WMS.Enum;
using FangPage.WMS.Model;
using FangPage.Common;
using FangPage.MVC;
using LorleVik.Model;

namespace LorleVik
{
    public class NewsBll
    {
        /// <summary>
        /// 获取文章列表
        /// </summary>
        /// <returns>List<NewsInfo></returns>
        public static List<NewsInfo> GetNewsList(int num, int sortid)
        {
            // A typeid of 0 means no type filter in the three-argument overload.
            return GetNewsList(num, sortid, 0);
        }

        /// <summary>
        /// 获取文章列表
        /// </summary>
        /// <returns>List<NewsInfo></returns>
        public static List<NewsInfo> GetNewsList(int num, string sortid)
        {
            List<SqlParam> plist = new List<SqlParam>();
            // sortid goes straight into an IN filter, so "2,5" selects both categories; no child
            // categories are added here.
            plist.Add(DbHelper.MakeAndWhere("sortid", WhereType.IN, sortid));
            plist.Add(DbHelper.MakeAndWhere("status", 1));
            plist.Add(DbHelper.MakeOrderBy("postdatetime", OrderBy.DESC));
            return DbHelper.ExecuteList<NewsInfo>(num, plist.ToArray());
        }

        /// <summary>
        /// 获取文章列表
        /// </summary>
        /// <returns>List<NewsInfo></returns>
        public static List<NewsInfo> GetNewsList(int num, int sortid, int typeid)
        {
            // The category is loaded by id so GetChildSorts can expand it into an id list.
            SortInfo sortinfo = DbHelper.ExecuteModel<SortInfo>(sortid);
            string sortids = SortBll.GetChildSorts(sortinfo);
            List<SqlParam> plist = new List<SqlParam>();
            plist.Add(DbHelper.MakeAndWhere("sortid", WhereType.IN, sortids));
            plist.Add(DbHelper.MakeAndWhere("status", 1));
            if (typeid>0)
            {
                // FIND_IN_SET matches typeid as a whole entry of the comma-separated typelist.
                plist.Add(DbHelper.MakeAndWhere("typelist", WhereType.FIND_IN_SET, typeid));
            }
            plist.Add(DbHelper.MakeOrderBy("postdatetime", OrderBy.DESC));
            return DbHelper.ExecuteList<NewsInfo>(num, plist.ToArray());
        }

         /// <summary>
        /// 获取文章列表
        /// </summary>
        /// <returns>List<NewsInfo></returns>
        public static List<NewsInfo> GetChannelNewsList(int num, string channelid)
        {
            // channelid is used as a comma-joined list, so several channels can be queried at
            // once.
            List<SqlParam> plist = new List<SqlParam>();
            plist.Add(DbHelper.MakeAndWhere("channelid", WhereType.IN,channelid));
            plist.Add(DbHelper.MakeAndWhere("status", 1));
            plist.Add(DbHelper.MakeOrderBy("postdatetime", OrderBy.DESC));
            return DbHelper.ExecuteList<NewsInfo>(num, plist.ToArray());
        }

        /// <summary>
        /// 获取热点文章列表
        /// </summary>
        /// <returns>List<NewsInfo></returns>
        public static List<NewsInfo> GetHotNewsList(int num)
        {
            // An empty string drops the category filter, giving the most viewed items across all
            // categories.
            return GetHotNewsList(num, "");
        }

        /// <summary>
        /// 获取热点文章列表
        /// </summary>
        /// <returns>List<NewsInfo></returns>
        public static List<NewsInfo> GetHotNewsList(int num, int sortid)
        {
            // A single id becomes a one-item list, so sortid 0 filters on category "0" rather than
            // dropping the filter.
            return GetHotNewsList(num, sortid.ToString());
        }

        /// <summary>
        /// 获取热点文章列表
        /// </summary>
        /// <returns>List<NewsInfo></returns>
        public static List<NewsInfo> GetHotNewsList(int num, string sortid)
        {
            List<SqlParam> plist = new List<SqlParam>();
            if (sortid != "")
            {
                plist.Add(DbHelper.MakeAndWhere("sortid", WhereType.IN,sortid));
            }
            plist.Add(DbHelper.MakeAndWhere("status", 1));
            // Most viewed first; no secondary sort is set for ties.
            plist.Add(DbHelper.MakeOrderBy("views", OrderBy.DESC));
            return DbHelper.ExecuteList<NewsInfo>(num, plist.ToArray());
        }
    }
}
