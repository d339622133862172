/*
 * Public list of published news. It reads filters from the query string and builds AND conditions
 * on status, channel, category, type and five text fields. Results are paged newest first through
 * the Pager model bound from the request.
 */
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Web.UI;

using FangPage.Data;
using FangPage.MVC;
using FangPage.Common;
using FangPage.WMS;
using FangPage.WMS.Web;
using FangPage.WMS.Bll;
using FangPage.WMS.Enum;
using FangPage.WMS.Model;

using LorleVik.Model;

namespace LorleVik.Controller
{
    public class newslist : WebController
    {
        protected int channelid = FPRequest.GetInt("channelid");
        protected int sortid = FPRequest.GetInt("sortid");
        protected SortInfo sortinfo = new SortInfo();
        protected int typeid = FPRequest.GetInt("typeid");
        protected string title = FPRequest.GetString("title");
        protected string subtitle = FPRequest.GetString("subtitle");
        protected string author = FPRequest.GetString("author");
        protected string source = FPRequest.GetString("source");
        protected string description = FPRequest.GetString("description");
        protected List<NewsInfo> _newslist = new List<NewsInfo>();
        protected Pager pager = FPRequest.GetModel<Pager>();

        protected override void Controller()
        {
           
            sortinfo = SortBll.GetSortInfo(sortid);
            
            List<SqlParam> plist = new List<SqlParam>();
            plist.Add(DbHelper.MakeAndWhere("status", 1));

            // The channel filter is used only when no sortid is given; with a sortid, the category
            // filter below applies instead.
            if (channelid > 0 && sortid == 0)
            {
                plist.Add(DbHelper.MakeAndWhere("channelid", channelid));
            }

            if (sortid > 0)
            {
                // The ids returned by SortBll.GetChildSorts for this category feed an IN filter on
                // sortid.
                string sortids = SortBll.GetChildSorts(sortinfo);
                plist.Add(DbHelper.MakeAndWhere("sortid", WhereType.IN,sortids));
            }

            if (typeid > 0)
            {
                // FIND_IN_SET matches typeid as one whole entry of the comma-separated typelist
                // column, so typeid 3 matches "1,3,5" but not "13".
                plist.Add(DbHelper.MakeAndWhere("typelist", WhereType.FIND_IN_SET,typeid));
            }

            if (this.title!="")
            {
                // Each non-empty text field adds a LIKE condition. All conditions are joined with
                // AND, so several fields narrow the result together.
                plist.Add(DbHelper.MakeAndWhere("title", WhereType.LIKE,this.title));            
            }

            if (this.subtitle != "")
            {
                plist.Add(DbHelper.MakeAndWhere("subtitle", WhereType.LIKE,this.subtitle));
            }

            if (this.author != "")
            {
                plist.Add(DbHelper.MakeAndWhere("author", WhereType.LIKE,this.author));
            }

            if (this.source != "")
            {
                plist.Add(DbHelper.MakeAndWhere("source", WhereType.LIKE,this.source));
            }

            if (this.description != "")
            {
                plist.Add(DbHelper.MakeAndWhere("description", WhereType.LIKE,this.description));
            }

            plist.Add(DbHelper.MakeOrderBy("postdatetime", OrderBy.DESC));
            // pager carries the page settings from the request and is passed along with the
            // conditions.
            _newslist = DbHelper.ExecuteList<NewsInfo>(this.pager, plist.ToArray());

            // sortinfo is loaded even when sortid is 0, and its name prefixes the page title.
            this.pagetitle = sortinfo.name + "|" + this.pagetitle;
        }
    }
}
