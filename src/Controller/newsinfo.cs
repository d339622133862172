/*
 * Public page for one news article. It loads the article by id and shows an error if it is
 * missing. It then resolves the category and channel, counts a view for every user except id 1,
 * and prefixes the page title with the article and category names.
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
    public class newsinfo : WebController
    {
        protected int id = FPRequest.GetInt("id");
        protected int channelid = FPRequest.GetInt("channelid");
        protected int sortid = FPRequest.GetInt("sortid");
        protected SortInfo sortinfo = new SortInfo();
        protected NewsInfo _newsinfo = new NewsInfo();

        protected override void Controller()
        {
            _newsinfo = DbHelper.ExecuteModel<NewsInfo>(id);

            if (_newsinfo.id <= 0)
            {
                this.ShowErr("该文章已被删除或不存在");
                return;
            }

            // The request's sortid is replaced by the article's own category.
            sortid = _newsinfo.sortid;
            sortinfo = SortBll.GetSortInfo(sortid);

            if (channelid==0)
            {
                channelid = sortinfo.channelid;
            }

            //是管理员则不增加查看次数
            if (this.userid!=1)
            {
            _newsinfo.views += 1;
            // Only the views column is written, filtered by this article's id.
            SqlParam[] plist = { DbHelper.MakeUpdate("views", _newsinfo.views), DbHelper.MakeAndWhere("id", _newsinfo.id) };
            DbHelper.ExecuteUpdate<NewsInfo>(plist);
            }

            pagetitle = _newsinfo.title + "|" + sortinfo.name + "|" + pagetitle;
        }
    }
}
