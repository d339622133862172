// Stand-in for the FangPage host framework (FangPage.Data): its models are stored in SQLite
// through Mono.Data.Sqlite; the connection string is "FangPage" in the configuration.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;
using FangPage.WMS.Enum;

namespace FangPage.Data
{
    public enum WhereType { IN, LIKE, FIND_IN_SET }

    /// <summary>
    /// One where, update or order-by part of a statement.
    /// </summary>
    public class SqlParam
    {
        internal string kind;
        internal string field;
        internal WhereType? type;
        internal object value;
    }

    public class Pager
    {
        private int m_pageindex = 1;
        private int m_pagesize = 20;
        private int m_total;

        public int pageindex
        {
            get { return m_pageindex; }
            set { m_pageindex = value; }
        }

        public int pagesize
        {
            get { return m_pagesize; }
            set { m_pagesize = value; }
        }

        public int total
        {
            get { return m_total; }
            set { m_total = value; }
        }
    }

    public class DbUtils
    {
        public static DateTime GetDateTime()
        {
            return DateTime.Now;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ModelPrefixAttribute : Attribute
    {
        internal string prefix;
        public ModelPrefixAttribute(string prefix) { this.prefix = prefix; }
    }

    public class PrimaryKeyAttribute : Attribute
    {
        internal bool value;
        public PrimaryKeyAttribute(bool value) { this.value = value; }
    }

    public class IdentityAttribute : Attribute
    {
        internal bool value;
        public IdentityAttribute(bool value) { this.value = value; }
    }

    public class BindFieldAttribute : Attribute
    {
        internal bool value;
        public BindFieldAttribute(bool value) { this.value = value; }
    }

    public class NTextAttribute : Attribute
    {
        internal bool value;
        public NTextAttribute(bool value) { this.value = value; }
    }

    /// <summary>
    /// Table "prefix_Name" for a model NameInfo; its bound properties are the columns.
    /// </summary>
    public class DbHelper
    {
        public static SqlParam MakeAndWhere(string field, object value)
        {
            return new SqlParam { kind = "where", field = field, value = value };
        }

        public static SqlParam MakeAndWhere(string field, WhereType type, object value)
        {
            return new SqlParam { kind = "where", field = field, type = type, value = value };
        }

        public static SqlParam MakeUpdate(string field, object value)
        {
            return new SqlParam { kind = "update", field = field, value = value };
        }

        public static SqlParam MakeOrderBy(string field, OrderBy orderby)
        {
            return new SqlParam { kind = "order", field = field, value = orderby };
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        public static SqlParam MakeOrderBy(string field)
        {
            return MakeOrderBy(field, OrderBy.DESC);
        }

        public static T ExecuteModel<T>(int id) where T : new()
        {
            List<T> list = Select<T>(" LIMIT 1", MakeAndWhere(Key(typeof(T)).Name, id));
            return list.Count > 0 ? list[0] : new T();
        }

        public static List<T> ExecuteList<T>(params SqlParam[] plist) where T : new()
        {
            return Select<T>("", plist);
        }

        public static List<T> ExecuteList<T>(int num, params SqlParam[] plist) where T : new()
        {
            return Select<T>(" LIMIT " + num, plist);
        }

        public static List<T> ExecuteList<T>(Pager pager, params SqlParam[] plist) where T : new()
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                string where = Where(cmd, plist);
                cmd.CommandText = "SELECT COUNT(*) FROM " + Table(typeof(T)) + where;
                pager.total = Convert.ToInt32(cmd.ExecuteScalar());
                cmd.CommandText = "SELECT * FROM " + Table(typeof(T)) + where + Order(plist)
                    + " LIMIT " + pager.pagesize + " OFFSET " + (pager.pageindex - 1) * pager.pagesize;
                return Read<T>(cmd);
            }
        }

        public static int ExecuteInsert<T>(T model)
        {
            List<PropertyInfo> cols = Columns(typeof(T)).Where(p => !(Attribute.GetCustomAttribute(p, typeof(IdentityAttribute)) is IdentityAttribute a && a.value)).ToList();
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                string values = string.Join(",", cols.Select(p => Param(cmd, p.GetValue(model, null))));
                cmd.CommandText = "INSERT INTO " + Table(typeof(T)) + " (" + string.Join(",", cols.Select(p => p.Name))
                    + ") VALUES (" + values + "); SELECT last_insert_rowid()";
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        public static int ExecuteUpdate<T>(T model)
        {
            PropertyInfo key = Key(typeof(T));
            List<SqlParam> plist = Columns(typeof(T)).Where(p => p != key)
                .Select(p => MakeUpdate(p.Name, p.GetValue(model, null))).ToList();
            plist.Add(MakeAndWhere(key.Name, key.GetValue(model, null)));
            return ExecuteUpdate<T>(plist.ToArray());
        }

        public static int ExecuteUpdate<T>(SqlParam[] plist)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                string sets = string.Join(",", plist.Where(p => p.kind == "update").Select(p => p.field + "=" + Param(cmd, p.value)));
                cmd.CommandText = "UPDATE " + Table(typeof(T)) + " SET " + sets + Where(cmd, plist);
                return cmd.ExecuteNonQuery();
            }
        }

        public static int ExecuteDelete<T>(string ids)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM " + Table(typeof(T)) + Where(cmd, MakeAndWhere(Key(typeof(T)).Name, WhereType.IN, ids));
                return cmd.ExecuteNonQuery();
            }
        }

        private static SqliteConnection Open()
        {
            string connstr = ConfigurationManager.ConnectionStrings["FangPage"].ConnectionString;
            SqliteConnection conn = new SqliteConnection(Environment.ExpandEnvironmentVariables(connstr));
            conn.Open();
            return conn;
        }

        private static List<T> Select<T>(string limit, params SqlParam[] plist) where T : new()
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM " + Table(typeof(T)) + Where(cmd, plist) + Order(plist) + limit;
                return Read<T>(cmd);
            }
        }

        private static List<T> Read<T>(SqliteCommand cmd) where T : new()
        {
            Dictionary<string, PropertyInfo> cols = Columns(typeof(T)).ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            List<T> list = new List<T>();
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    T model = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        PropertyInfo p;
                        if (cols.TryGetValue(reader.GetName(i), out p) && !reader.IsDBNull(i))
                        {
                            p.SetValue(model, Convert.ChangeType(reader.GetValue(i), p.PropertyType), null);
                        }
                    }
                    list.Add(model);
                }
            }
            return list;
        }

        private static string Where(SqliteCommand cmd, params SqlParam[] plist)
        {
            List<string> where = new List<string>();
            foreach (SqlParam p in plist.Where(p => p.kind == "where"))
            {
                string value = Convert.ToString(p.value);
                if (p.type == WhereType.IN)
                {
                    IEnumerable<string> items = value.Split(',').Select(s => s.Trim()).Where(s => s != "");
                    where.Add(p.field + " IN (" + string.Join(",", items.Select(s => Param(cmd, s))) + ")");
                }
                else if (p.type == WhereType.LIKE)
                {
                    where.Add(p.field + " LIKE " + Param(cmd, "%" + value + "%"));
                }
                else if (p.type == WhereType.FIND_IN_SET)
                {
                    where.Add("(','||" + p.field + "||',') LIKE " + Param(cmd, "%," + value + ",%"));
                }
                else
                {
                    where.Add(p.field + "=" + Param(cmd, p.value));
                }
            }
            return where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", where);
        }

        private static string Order(SqlParam[] plist)
        {
            List<string> order = plist.Where(p => p.kind == "order").Select(p => p.field + " " + p.value).ToList();
            return order.Count == 0 ? "" : " ORDER BY " + string.Join(",", order);
        }

        private static string Param(SqliteCommand cmd, object value)
        {
            string name = "@p" + cmd.Parameters.Count;
            if (value is DateTime)
            {
                value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
            }
            cmd.Parameters.AddWithValue(name, value);
            return name;
        }

        internal static string Table(Type type)
        {
            ModelPrefixAttribute prefix = (ModelPrefixAttribute)Attribute.GetCustomAttribute(type, typeof(ModelPrefixAttribute));
            string name = type.Name.EndsWith("Info") ? type.Name.Substring(0, type.Name.Length - 4) : type.Name;
            return prefix == null ? name : prefix.prefix + "_" + name;
        }

        private static List<PropertyInfo> Columns(Type type)
        {
            return type.GetProperties().Where(p => p.CanWrite && !(Attribute.GetCustomAttribute(p, typeof(BindFieldAttribute)) is BindFieldAttribute b && !b.value)).ToList();
        }

        private static PropertyInfo Key(Type type)
        {
            return Columns(type).First(p => Attribute.GetCustomAttribute(p, typeof(PrimaryKeyAttribute)) is PrimaryKeyAttribute a && a.value);
        }
    }
}
