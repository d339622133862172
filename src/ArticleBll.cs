/*
 * Loads the single article that belongs to a category, using the category id as the record key.
 */
using System.Web;

using FangPage.WMS;
using FangPage.Data;
using FangPage.WMS.Bll;
using FangPage.WMS.Enum;
using FangPage.WMS.Model;
using FangPage.Common;
using FangPage.MVC;
using LorleVik.Model;

namespace LorleVik
{
    /// <summary>
    /// 单文章对应的类
    /// </summary>
    public class ArticleBll
    {
        /// <summary>
        /// 根据sortid得到文章实体
        /// </summary>
        /// <returns></returns>
        public static ArticleInfo GetArticleInfo(int sortid)
        {
            // ArticleInfo's primary key is sortid, so the category id selects the row directly.
            return DbHelper.ExecuteModel<ArticleInfo>(sortid);
        }
    }
}
