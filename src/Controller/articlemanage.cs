/*
 * Admin page that edits the single article attached to a category. It loads the category and its
 * article by the same sortid and fills in a default title and a 20-character attachment code. On a
 * post, it creates the row if none exists, applies the posted form values, saves the row and links
 * uploaded attachments to the category id.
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
    public class articlemanage : AdminController
    {
        protected int sortid = FPRequest.GetInt("sortid");
        protected SortInfo sortinfo = new SortInfo();
        protected ArticleInfo articleinfo = new ArticleInfo();

        protected override void Controller()
        {
            if (sortid > 0)
            {
                sortinfo = SortBll.GetSortInfo(sortid);
            }

            this.articleinfo = DbHelper.ExecuteModel<ArticleInfo>(sortid);

            if (this.articleinfo.title == "")
            {
                this.articleinfo.title = sortinfo.name;
            }

            if (this.articleinfo.attachid == "")
            {
                this.articleinfo.attachid = FPRandom.CreateCode(20);
            }

            if (ispost)
            {
                // A sortid of 0 on the loaded record means no row exists yet. One is inserted
                // first under the request's category id, so the update below has a row to target.
                if (this.articleinfo.sortid == 0)
                {
                    this.articleinfo.sortid = sortid;
                    DbHelper.ExecuteInsert<ArticleInfo>(this.articleinfo);
                }

                // Form values are applied after the insert, so the update writes the posted
                // content into either the new row or the existing one.
                this.articleinfo = FPRequest.GetModel(this.articleinfo);
                DbHelper.ExecuteUpdate<ArticleInfo>(this.articleinfo);
                // Attachments uploaded under attachid are tied to the category id, which also
                // serves as the article key.
                AttachBll.UpdateAttach(this.articleinfo.attachid, this.articleinfo.sortid);

                AddMsg(sortinfo.name + "保存成功");
            }
        }
    }
}
