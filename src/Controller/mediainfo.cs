/*
 * Shows a media article. It loads the news record by id, counts a view unless the user id is 1,
 * and pulls the first embedded player out of the article HTML. ExMedia returns the content with
 * the matched embed tags removed. It passes the first embed's source, width and height back
 * through out parameters into the address, width and height fields, which the page can use to
 * render its own player. isflv tests whether a path has the .flv extension.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.IO;

using FangPage.Data;
using FangPage.MVC;
using FangPage.Common;
using FangPage.WMS;
using FangPage.WMS.Web;
using FangPage.WMS.Bll;
using FangPage.WMS.Enum;
using FangPage.WMS.Model;

using LorleVik.Model;
using HtmlAgilityPack;

namespace LorleVik.Controller
{
    public class mediainfo : WebController
    {
        protected int id = FPRequest.GetInt("id");
        protected int sortid = FPRequest.GetInt("sortid");
        protected SortInfo sortinfo = new SortInfo();
        protected NewsInfo newsinfo = new NewsInfo();
        protected string address = "";
        protected string width = "550";
        protected string height = "400";

        protected override void Controller()
        {
            this.newsinfo = DbHelper.ExecuteModel<NewsInfo>(id);

            if (newsinfo.id <= 0)
            {
                ShowErr("该文章已被删除或不存在");
                return;
            }

            sortid = newsinfo.sortid;
            sortinfo = SortBll.GetSortInfo(sortid);

            //是管理员则不增加查看次数
            if (this.userid != 1)
            {
                newsinfo.views += 1;
                SqlParam[] plist = { DbHelper.MakeUpdate("views", newsinfo.views), DbHelper.MakeAndWhere("id", newsinfo.id) };
                DbHelper.ExecuteUpdate<NewsInfo>(plist);
            }
            // The out arguments overwrite the field values, so address ends up empty when the
            // content has no embed with a src.
            newsinfo.content = ExMedia(newsinfo.content, out address,out width,out height);
        }

        /// <summary>
        /// Parses the content and selects every embed element that carries a src attribute; nodes
        /// is null when none match.
        /// </summary>
        protected string ExMedia(string content, out string address, out string width, out string height)
        {
            HtmlDocument document = new HtmlDocument();
            document.LoadHtml(content);
            HtmlNodeCollection nodes = document.DocumentNode.SelectNodes("//embed[@src]");

            // The defaults of 550 by 400 stay unless the chosen embed sets its own width or
            // height.
            address = "";
            width = "550";
            height = "400";
            if (nodes != null)
            {
                foreach (HtmlNode node in nodes)
                {
                    // Only the first embed with a non-empty src supplies values. Once address is
                    // set, later embeds are skipped here; an embed with an empty src leaves
                    // address empty, so the next one is used instead.
                    if (address == "")
                    {                       
                        address=node.Attributes["src"].Value;                        
                        if (node.Attributes["width"] != null)
                        {
                            width = node.Attributes["width"].Value;
                        }
                        if (node.Attributes["height"] != null)
                        {
                            height = node.Attributes["height"].Value;
                        }
                    }                    
                    // Every matched embed is removed, including the one whose values were taken.
                    // For example, two embeds yield the first one's src and HTML with both tags
                    // gone.
                    node.Remove();
                }
            }
            return document.DocumentNode.InnerHtml;
        }

        protected bool isflv(string filepath)
        {
            // Path.GetExtension includes the leading dot, and == is a case-sensitive comparison,
            // so "a.flv" returns true and "a.FLV" returns false.
            if (Path.GetExtension(filepath)==".flv")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
