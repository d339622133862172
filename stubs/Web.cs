// Stand-in for the FangPage host framework (FangPage.WMS.Web): the page cycle of its controllers.
// Sign-in is a host service and is not rebuilt: the signed-in user is the row that the "userid"
// cookie names.
using System;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.UI;
using FangPage.WMS.Bll;
using FangPage.WMS.Model;

namespace FangPage.WMS.Web
{
    public abstract class WebController : Page
    {
        protected string pagetitle = ConfigurationManager.AppSettings["sitetitle"] ?? "";
        protected int userid;
        protected bool ispost;
        protected bool isfile;
        protected string action;
        protected string link = "";
        protected string adminpath = VirtualPathUtility.ToAbsolute("~/admin/");
        protected SetupInfo setupinfo = new SetupInfo();
        internal UserInfo userinfo = new UserInfo();
        private string errmsg;
        private string msgs = "";

        protected WebController()
        {
            HttpRequest request = HttpContext.Current.Request;
            HttpCookie cookie = request.Cookies["userid"];
            int uid;
            if (cookie != null && int.TryParse(cookie.Value, out uid))
            {
                userinfo = UserBll.GetUserInfo(uid);
                userid = userinfo.id;
            }
            ispost = request.HttpMethod == "POST";
            for (int i = 0; i < request.Files.Count; i++)
            {
                isfile = isfile || request.Files[i].ContentLength > 0;
            }
            action = MVC.FPRequest.GetString("action");
        }

        protected abstract void Controller();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Controller();
        }

        /// <summary>
        /// Shows the message in place of the page.
        /// </summary>
        protected void ShowErr(string msg)
        {
            errmsg = msg;
        }

        /// <summary>
        /// Adds a message shown at the top of the page.
        /// </summary>
        protected void AddMsg(string msg)
        {
            msgs += "<p class=\"msg\">" + HttpUtility.HtmlEncode(msg) + "</p>";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (errmsg != null)
            {
                writer.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + HttpUtility.HtmlEncode(pagetitle)
                    + "</title></head><body><p class=\"err\">" + HttpUtility.HtmlEncode(errmsg) + "</p></body></html>");
                return;
            }
            StringWriter page = new StringWriter();
            base.Render(new HtmlTextWriter(page));
            writer.Write(page.ToString().Replace("<body>", "<body>" + msgs));
        }
    }

    /// <summary>
    /// An editor page: it needs a signed-in user; isperm comes from that user's row.
    /// </summary>
    public abstract class AdminController : WebController
    {
        protected bool isperm;

        protected AdminController()
        {
            isperm = userinfo.isperm == 1;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (userid == 0)
            {
                ShowErr("请先登录后再管理。");
                return;
            }
            base.OnLoad(e);
        }
    }
}
