/*
 * Lists published articles (status 1) whose titles match the request's keyword, ordered by
 * postdatetime and paged through pager.
 */
using LorleVik.Model;
using FangPage.Data;
using FangPage.MVC;
using FangPage.WMS.Web;
using System.Collections.Generic;

namespace LorleVik.Controller {
    public class newssearch : WebController {
        protected List<NewsInfo> newslist = new List<NewsInfo>();
        protected string keyword = FPRequest.GetString("keyword");
        protected Pager pager = FPRequest.GetModel<Pager>();

        protected override void Controller() {
            List<SqlParam> listparam = new List<SqlParam>();

            // With an empty keyword no query runs, so newslist stays the empty list from its
            // initializer.
            if (keyword != "") {
                listparam.Add(DbHelper.MakeAndWhere("status", 1));
                listparam.Add(DbHelper.MakeAndWhere("title", WhereType.LIKE, keyword));
                listparam.Add(DbHelper.MakeOrderBy("postdatetime"));

                newslist = DbHelper.ExecuteList<NewsInfo>(pager, listparam.ToArray());
            }
        }
    }
}
