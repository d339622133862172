/*
 * Admin list of the news in a category, with batch copy, move and delete on posted ids, and a
 * category tree built as text for the page. A post is handled before the list is queried, so the
 * list shows the result of the action. Users without isperm see only their own items. GetSortTree
 * walks categories by parentid and returns a comma-joined series of object literals with id, pId,
 * name and icon.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Text;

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
    public class newsmanage : AdminController
    {
        protected int sortid = FPRequest.GetInt("sortid");
        protected int typeid = FPRequest.GetInt("typeid");
        protected SortInfo sortinfo = new SortInfo();
        protected TypeInfo typeinfo = new TypeInfo();
        protected List<NewsInfo> newslist = new List<NewsInfo>();
        protected Pager pager = FPRequest.GetModel<Pager>();
        protected string zNodes = "";

        protected override void Controller()
        {
            sortinfo = SortBll.GetSortInfo(sortid);
            if (sortinfo.id == 0)
            {
                this.ShowErr("对不起，该栏目不存在或已被删除。");
                return;
            }

            if (ispost)
            {
               // The posted id lists are parsed as integers and rejoined with commas before they
               // are used in IN filters.
               string chkid = string.Join(",", FPArray.SplitInt(FPRequest.GetString("chkid")));
               string targetid = string.Join(",", FPArray.SplitInt(FPRequest.GetString("targetid")));
               // Target categories are limited to those with the same appid as the current
               // category.
               SqlParam[] plist2 = { DbHelper.MakeAndWhere("appid", sortinfo.appid), DbHelper.MakeAndWhere("id", WhereType.IN, targetid) };
               List<SortInfo> tsortlist = DbHelper.ExecuteList<SortInfo>(plist2);

               // copy loads each checked item and inserts it again with sortid set to each target
               // in turn.
               if (action == "copy")
               {
                   foreach (SortInfo tsort in tsortlist)
                   {
                       foreach (int id in FPArray.SplitInt(chkid))
                       {
                           NewsInfo news = DbHelper.ExecuteModel<NewsInfo>(id);

                           if (news.id > 0)
                           {
                               news.sortid = tsort.id;
                               DbHelper.ExecuteInsert<NewsInfo>(news);
                           }
                       }
                   }
               }else if (action == "remove")
               {
                   // remove moves the checked items to the first target returned with one update,
                   // then inserts copies into each further target the same way copy does. With
                   // targets A, B and C, the items end up in A, with copies in B and C.
                   int loopID = 0;
                   foreach(SortInfo tsort in tsortlist)
                   {
                       if (loopID == 0)
                       {
                           SqlParam[] plist3 = { DbHelper.MakeUpdate("sortid", tsort.id), DbHelper.MakeAndWhere("id", WhereType.IN, chkid) };
                           DbHelper.ExecuteUpdate<NewsInfo>(plist3);
                       }
                       else
                       {
                           foreach (int id in FPArray.SplitInt(chkid))
                           {
                               NewsInfo news = DbHelper.ExecuteModel<NewsInfo>(id);

                               if (news.id > 0)
                               {
                                   news.sortid = tsort.id;
                                   DbHelper.ExecuteInsert<NewsInfo>(news);
                               }
                           }
                       }
                       loopID++;
                   }
               }else if (action == "delete")
               {
                   // delete removes all checked ids and ignores targetid.
                   DbHelper.ExecuteDelete<NewsInfo>(chkid);
               }
            }

            //显示主栏目下所有子栏目的信息
            string sortids = SortBll.GetChildSorts(sortinfo);

            List<SqlParam> plist = new List<SqlParam>();
            plist.Add(DbHelper.MakeAndWhere("sortid", WhereType.IN,sortids));

            // Without isperm, the list is limited to items whose uid is the current user.
            if (!isperm)
            {
                plist.Add(DbHelper.MakeAndWhere("uid", this.userid));
            }

            if (typeid>0)
            {
                // FIND_IN_SET keeps items whose comma-separated typelist contains typeid as a
                // whole entry.
                plist.Add(DbHelper.MakeAndWhere("typelist", WhereType.FIND_IN_SET, typeid));
            }

            plist.Add(DbHelper.MakeOrderBy("postdatetime", OrderBy.DESC));
            this.newslist = DbHelper.ExecuteList<NewsInfo>(this.pager, plist.ToArray());

            // The tree starts at parentid 0 within the current category's channel.
            zNodes = GetSortTree(sortinfo.channelid, 0);
        }

        /// <summary>
        /// Builds the tree text depth-first, so each category's entry comes before its children's
        /// entries, all joined by commas. Categories with subcounts above 0 get the folders icon
        /// and a recursive call; the others get the folder icon. For example, root 1 with child 2
        /// gives an entry for id 1 with pId 0, then one for id 2 with pId 1.
        /// </summary>
        private string GetSortTree(int channelid, int parentid)
        {
            SqlParam[] plist = { DbHelper.MakeAndWhere("channelid", channelid), DbHelper.MakeAndWhere("parentid", parentid), DbHelper.MakeOrderBy("display", OrderBy.ASC) };
            List<SortInfo> lstSort = DbHelper.ExecuteList<SortInfo>(plist);
            string zNodes = "";
            foreach (SortInfo Info in lstSort)
            {
                // A comma goes in front of every entry except the first.
                if (zNodes != "")
                {
                    zNodes += ",";
                }
                // url stays empty, so it adds nothing to any entry.
                string url = "";
                if (Info.subcounts > 0)
                {
                    zNodes = zNodes + "{ id: " + Info.id + ", pId: " + parentid + ", name: \"" + Info.name + "\"," + url + "open:true, icon: \"" + adminpath + "statics/images/folders.gif\" }";

                    string subSortList = GetSortTree(channelid, Info.id);
                    // A category with subcounts above 0 but no child rows adds no trailing comma.
                    if (subSortList != "")
                    {
                        zNodes = zNodes + "," + subSortList;
                    }
                }
                else
                {
                    zNodes = zNodes + "{ id: " + Info.id + ", pId: " + parentid + ", name: \"" + Info.name + "\"," + url + "open:true, icon: \"" + adminpath + "statics/images/folder.gif\" }";
                }
            }
            return zNodes;
        }
    }
}
