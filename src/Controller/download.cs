/*
 * Serves a download item. It loads the news record by id and resolves its category and channel. It
 * then either redirects to an external link or streams the stored file under the record's title.
 * Each delivery adds one to the downloads counter, except for user id 1. A missing record, an
 * empty file path or a file absent on disk each end with an error page.
 */
using System.IO;

using FangPage.Common;
using FangPage.Data;
using FangPage.MVC;
using FangPage.WMS.Web;
using FangPage.WMS.Model;
using FangPage.WMS.Bll;

using LorleVik.Model;

namespace LorleVik.Controller
{
    public class download : WebController
    {
        protected int id = FPRequest.GetInt("id");
        protected int channelid = FPRequest.GetInt("channelid");
        protected int sortid = FPRequest.GetInt("sortid");
        protected SortInfo sortinfo = new SortInfo();
        protected NewsInfo newsinfo = new NewsInfo();

        protected override void Controller()
        {
            this.newsinfo = DbHelper.ExecuteModel<NewsInfo>(id);

            if (newsinfo.id <= 0)
            {
                this.ShowErr("该下载已被删除或不存在");
                return;
            }

            sortid = newsinfo.sortid;
            sortinfo = SortBll.GetSortInfo(sortid);

            // A channelid from the request takes precedence; otherwise the category's channel is
            // used.
            if (channelid==0)
            {
                channelid = sortinfo.channelid;
            }

            //地址栏为链接
            if (newsinfo.otherurl != "")
            {
                // Only the downloads column is set, filtered by this record's id.
                if (this.userid!=1)
                {
                newsinfo.downloads += 1;
                SqlParam[] plist = { DbHelper.MakeUpdate("downloads", newsinfo.downloads), DbHelper.MakeAndWhere("id", newsinfo.id) };
                DbHelper.ExecuteUpdate<NewsInfo>(plist);
                }
                // The count is written before the redirect, so link downloads are counted even
                // though no file is served here.
                Response.Redirect(newsinfo.otherurl);
                return;
            }

            if (newsinfo.file == "")
            {
                ShowErr("对不起，该下载文件已被删除或者不存在。");
                return;
            }

            // The stored relative path is mapped to a physical server path before the existence
            // check.
            string filepath = FPFile.GetMapPath(newsinfo.file);
            if (!File.Exists(filepath))
            {
                ShowErr("对不起，该下载文件已不存在。");
                return;
            }
           
            if (this.userid != 1)
            {
            newsinfo.downloads += 1;
            SqlParam[] plist2 = { DbHelper.MakeUpdate("downloads", newsinfo.downloads), DbHelper.MakeAndWhere("id", newsinfo.id) };
            DbHelper.ExecuteUpdate<NewsInfo>(plist2);
            }
            FPResponse.WriteDown(filepath, newsinfo.title);

        }
    }
}
