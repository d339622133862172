// Stand-in for the FangPage host framework (FangPage.WMS.*): the site's settings, its categories,
// apps, types, users and attachments, stored through DbHelper in the tables of wms.sql.
using System.Configuration;
using System.IO;
using System.Web;
using FangPage.Common;
using FangPage.Data;
using FangPage.WMS.Model;

namespace FangPage.WMS
{
    /// <summary>
    /// The site's settings, from appSettings.
    /// </summary>
    public class SetupInfo
    {
        private int m_markup;

        public SetupInfo()
        {
            int.TryParse(ConfigurationManager.AppSettings["markup"], out m_markup);
        }

        /// <summary>
        /// The watermark setting of uploaded images; no mark is drawn here.
        /// </summary>
        public int markup
        {
            get { return m_markup; }
            set { m_markup = value; }
        }
    }
}

namespace FangPage.WMS.Enum
{
    public enum OrderBy { ASC, DESC }
}

namespace FangPage.WMS.Model
{
    [ModelPrefix("WMS")]
    public class SortInfo
    {
        private int m_id;
        private int m_channelid;
        private int m_appid;
        private int m_parentid;
        private int m_subcounts;
        private int m_display;
        private string m_name = string.Empty;
        private string m_types = string.Empty;
        private SortAppInfo m_sortappinfo;

        [Identity(true)]
        [PrimaryKey(true)]
        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int channelid
        {
            get { return m_channelid; }
            set { m_channelid = value; }
        }

        public int appid
        {
            get { return m_appid; }
            set { m_appid = value; }
        }

        public int parentid
        {
            get { return m_parentid; }
            set { m_parentid = value; }
        }

        public int subcounts
        {
            get { return m_subcounts; }
            set { m_subcounts = value; }
        }

        public int display
        {
            get { return m_display; }
            set { m_display = value; }
        }

        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Comma list of the ids of the types offered in this category.
        /// </summary>
        public string types
        {
            get { return m_types; }
            set { m_types = value; }
        }

        [BindField(false)]
        public SortAppInfo SortAppInfo
        {
            get
            {
                if (m_sortappinfo == null)
                {
                    m_sortappinfo = DbHelper.ExecuteModel<SortAppInfo>(this.appid);
                }
                return m_sortappinfo;
            }
        }
    }

    [ModelPrefix("WMS")]
    public class SortAppInfo
    {
        private int m_id;
        private string m_indexpage = string.Empty;

        [Identity(true)]
        [PrimaryKey(true)]
        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// The app's editor page for a category.
        /// </summary>
        public string indexpage
        {
            get { return m_indexpage; }
            set { m_indexpage = value; }
        }
    }

    [ModelPrefix("WMS")]
    public class TypeInfo
    {
        private int m_id;
        private int m_display;
        private string m_name = string.Empty;

        [Identity(true)]
        [PrimaryKey(true)]
        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int display
        {
            get { return m_display; }
            set { m_display = value; }
        }

        public string name
        {
            get { return m_name; }
            set { m_name = value; }
        }
    }

    [ModelPrefix("WMS")]
    public class UserInfo
    {
        private int m_id;
        private int m_isperm;

        [Identity(true)]
        [PrimaryKey(true)]
        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// 1 when the user may publish and manage every article.
        /// </summary>
        public int isperm
        {
            get { return m_isperm; }
            set { m_isperm = value; }
        }
    }

    /// <summary>
    /// An uploaded file, under its attach code until it is tied to an article's id.
    /// </summary>
    [ModelPrefix("WMS")]
    internal class AttachInfo
    {
        [Identity(true)]
        [PrimaryKey(true)]
        public int id { get; set; }
        public string attachid { get; set; }
        public int postid { get; set; }
        public int uid { get; set; }
        public string name { get; set; }
        public string filepath { get; set; }
    }
}

namespace FangPage.WMS.Bll
{
    public class SortBll
    {
        public static SortInfo GetSortInfo(int sortid)
        {
            return DbHelper.ExecuteModel<SortInfo>(sortid);
        }

        /// <summary>
        /// "id,child,grandchild...": the category and every category below it.
        /// </summary>
        public static string GetChildSorts(SortInfo sortinfo)
        {
            string sortids = sortinfo.id.ToString();
            SqlParam[] plist = { DbHelper.MakeAndWhere("parentid", sortinfo.id), DbHelper.MakeOrderBy("display", Enum.OrderBy.ASC) };
            foreach (SortInfo child in DbHelper.ExecuteList<SortInfo>(plist))
            {
                sortids += "," + GetChildSorts(child);
            }
            return sortids;
        }
    }

    public class UserBll
    {
        public static UserInfo GetUserInfo(int uid)
        {
            return DbHelper.ExecuteModel<UserInfo>(uid);
        }
    }

    public class AttachBll
    {
        /// <summary>
        /// Saves the file under upload/ and records it under the attach code; markup is taken but no
        /// watermark is drawn.
        /// </summary>
        public static void Upload(HttpPostedFile postedfile, string attachid, int userid, int markup)
        {
            string filepath = "upload/" + FPRandom.CreateCode(16) + Path.GetExtension(postedfile.FileName);
            Directory.CreateDirectory(FPFile.GetMapPath("upload"));
            postedfile.SaveAs(FPFile.GetMapPath(filepath));
            AttachInfo attach = new AttachInfo { attachid = attachid, uid = userid, name = Path.GetFileName(postedfile.FileName), filepath = filepath };
            DbHelper.ExecuteInsert(attach);
        }

        /// <summary>
        /// Ties every upload of the attach code to the id.
        /// </summary>
        public static void UpdateAttach(string attachid, int id)
        {
            SqlParam[] plist = { DbHelper.MakeUpdate("postid", id), DbHelper.MakeAndWhere("attachid", attachid) };
            DbHelper.ExecuteUpdate<AttachInfo>(plist);
        }
    }
}
