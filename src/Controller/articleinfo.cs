/*
 * Public page controller that shows a category's single article. It loads the category and the
 * article by the same sortid, uses the category name when the article has no title, and builds the
 * page title from both.
 */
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
    public class articleinfo : WebController
    {
        protected int sortid = FPRequest.GetInt("sortid");
        protected SortInfo sortinfo = new SortInfo();
        protected ArticleInfo _articleinfo = new ArticleInfo();

        protected override void Controller()
        {
            if (sortid > 0)
            {
                sortinfo = SortBll.GetSortInfo(sortid);
            }

            // This runs even when sortid is 0, because the article is keyed by category id rather
            // than by its own id.
            _articleinfo = DbHelper.ExecuteModel<ArticleInfo>(sortid);

            if (_articleinfo.title == "")
            {
                _articleinfo.title = sortinfo.name;
            }

            // For example, article "About", category "Company" and site title "Home" give
            // "About|Company|Home".
            pagetitle = _articleinfo.title + "|" + sortinfo.name + "|" + pagetitle;
        }
    }
}
