/*
 * Data model for a category's single article, mapped by the data layer with the "News" model
 * prefix. sortid is marked as the primary key, and callers look rows up by category id. The string
 * fields start empty rather than null, which the controllers' == "" checks depend on.
 */
using FangPage.Data;
using FangPage.Common;

using LorleVik;

namespace LorleVik.Model
{
    /// <summary>
    /// 文章实体类
    /// </summary>
    [ModelPrefix("News")]
    public class ArticleInfo
    {
        private int m_sortid;
        private string m_title = string.Empty;
        private string m_img = string.Empty;
        private string m_description = string.Empty;
        private string m_content = string.Empty;
        /// <summary>
        /// attachid groups uploaded attachments; the manage page fills it with a random
        /// 20-character code when it is empty.
        /// </summary>
        private string m_attachid = string.Empty;

        [PrimaryKey(true)]
        public int sortid
        {
            get { return m_sortid; }
            set { m_sortid = value; }
        }

        public string title
        {
            get { return m_title; }
            set { m_title = value; }
        }

        public string img
        {
            get { return m_img; }
            set { m_img = value; }
        } 

        public string description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public string content
        {
            get { return m_content; }
            set { m_content = value; }
        }

        public string attachid
        {
            get { return m_attachid; }
            set { m_attachid = value; }
        }
    }
}
