/*
 * Serves an admin page that lists news articles with status 0, paged by pager and optionally
 * limited to the sort ids in sortlist. A post can first delete the ticked articles or set their
 * status to 1. The listing is built after that, so it already reflects the change. An unknown
 * sortid stops the request with an error before any post action runs.
 */
using FangPage.MVC;
using FangPage.WMS;
using FangPage.WMS.Bll;
using FangPage.WMS.Model;
using FangPage.WMS.Web;
using LorleVik.Model;
using System.Collections.Generic;
using FangPage.Data;
using FangPage.Common;

namespace LorleVik.Controller {
    public class newsstatus : AdminController {
        protected int sortid = FPRequest.GetInt("sortid");
        /// <summary>
        /// Comma-joined integer ids; when empty, the listing below is not filtered by sort.
        /// </summary>
        protected string sortlist = string.Join(",", FPArray.SplitInt(FPRequest.GetString("sortlist")));
        protected SortInfo sortinfo = new SortInfo();
        protected List<NewsInfo> newslist = new List<NewsInfo>();
        protected Pager pager = FPRequest.GetModel<Pager>();

        protected override void Controller() {
            sortinfo = SortBll.GetSortInfo(sortid);
            // An id of 0 counts as a missing sort, and returning here skips both the post actions
            // and the listing.
            if (sortinfo.id == 0) {
                ShowErr("对不起，该栏目不存在或已被删除。");
                return;
            }

            if (ispost) {
                // chkid holds the ticked article ids, kept only where they parse as integers, which
                // the delete and publish actions both act on.
                string chkid = string.Join(",", FPArray.SplitInt(FPRequest.GetString("chkid")));
                if (action == "delete") {
                    DbHelper.ExecuteDelete<NewsInfo>(chkid);
                } else if (action == "status") {
                    // Setting status to 1 removes the ticked articles from the status-0 list built
                    // below.
                    SqlParam[] updateparam = new SqlParam[]{
                        DbHelper.MakeUpdate("status", 1),
                        DbHelper.MakeAndWhere("id", WhereType.IN, chkid)
                    };
                    DbHelper.ExecuteUpdate<NewsInfo>(updateparam);
                }
            }

            List<SqlParam> listparam = new List<SqlParam>();
            listparam.Add(DbHelper.MakeAndWhere("status", 0));
            // Without a sortlist, status-0 articles from every sort are listed, not only those
            // under sortid.
            if (sortlist != "") {
                listparam.Add(DbHelper.MakeAndWhere("sortid", WhereType.IN, sortlist));
            }
            listparam.Add(DbHelper.MakeOrderBy("postdatetime"));

            newslist = DbHelper.ExecuteList<NewsInfo>(pager, listparam.ToArray());
        }
    }
}
