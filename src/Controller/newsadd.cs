/*
 * Admin form for adding or editing a news item. With an id, it loads the existing record and may
 * take its category; in either case the category must exist. On a post, it applies the form
 * values, keeps the proper category and saves any uploaded file under the record's attachment
 * code. It then updates or inserts the row and links attachments to the record id. The category's
 * type list is loaded last, so the form can show it after a save as well.
 */
using System.Collections.Generic;
using System.Web;

using FangPage.Common;
using FangPage.Data;
using FangPage.MVC;
using FangPage.WMS.Bll;
using FangPage.WMS.Enum;
using FangPage.WMS.Model;
using FangPage.WMS.Web;

using LorleVik.Model;

namespace LorleVik.Controller
{
    public class newsadd : AdminController
    {
        protected int id = FPRequest.GetInt("id");
        protected int sortid = FPRequest.GetInt("sortid");
        protected SortInfo sortinfo = new SortInfo();
        protected NewsInfo newsinfo = new NewsInfo();
        protected List<TypeInfo> typelist = new List<TypeInfo>();
        protected string reurl = "newsmanage.aspx";

        protected override void Controller()
        {
            // Users with isperm start a new record with status 1; loading an existing record below
            // replaces this default.
            if (isperm)
            {
                newsinfo.status = 1;
            }

            if (id>0)
            {
                this.newsinfo = DbHelper.ExecuteModel<NewsInfo>(id);
                if (newsinfo.id == 0)
                {
                    this.ShowErr("对不起，该文章不存在或已被删除。");
                    return;
                }

                // A sortid in the request takes precedence over the stored one when locating the
                // category.
                if (sortid==0)
                {
                    sortid = newsinfo.sortid;
                }
            }
         
            sortinfo = SortBll.GetSortInfo(sortid);

            if (sortinfo.id==0)
            {
                this.ShowErr("对不起，该栏目不存在或已被删除。");
                return;
            }


            // A new record gets a 20-character attachment code, so uploads can be grouped before
            // the row has an id.
            if (this.newsinfo.attachid == "")
            {
                this.newsinfo.attachid = FPRandom.CreateCode(20);
            }

            this.link = sortinfo.SortAppInfo.indexpage + "?sortid=" + this.sortid;

            if (ispost)
            {
                this.newsinfo.typelist = "";
                // An existing record's stored category is captured before the form is applied and
                // restored after it, so the posted values cannot move the record. A new record
                // uses the request's sortid.
                int tsortid = this.sortid;

                if (newsinfo.id>0)
                {
                    tsortid=newsinfo.sortid;
                }
              
                this.newsinfo = FPRequest.GetModel(this.newsinfo);
                this.newsinfo.sortid = tsortid;

                if (isfile)
                {
                    HttpPostedFile uploadfile = FPRequest.Files["uploadfile"];
                    AttachBll.Upload(uploadfile, newsinfo.attachid, this.userid, this.setupinfo.markup);
                }

                if (newsinfo.id > 0)
                {
                    DbHelper.ExecuteUpdate<NewsInfo>(newsinfo);
                    AddMsg("更新成功！");
                }
                else
                {
                    // A new row records its author and inherits the category's channel. The id
                    // returned by the insert is kept, so UpdateAttach below receives the real key.
                    newsinfo.uid = this.userid;
                    newsinfo.channelid = sortinfo.channelid;
                    newsinfo.id = DbHelper.ExecuteInsert<NewsInfo>(newsinfo);
                    AddMsg("添加成功！");
                }
                AttachBll.UpdateAttach(newsinfo.attachid, newsinfo.id);                
            }

            // The ids held in sortinfo.types feed an IN filter, and the results are sorted by
            // display order.
            SqlParam[] plist = { DbHelper.MakeAndWhere("id", WhereType.IN,sortinfo.types), DbHelper.MakeOrderBy("display",OrderBy.ASC) };
            typelist = DbHelper.ExecuteList<TypeInfo>(plist);
        }
    }
}
