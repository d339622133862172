/*
 * Starts the site with start.sh as a child process on a free loopback port and a fresh SQLite
 * file, then gives tests helpers for HTTP requests and direct SQL against that file. The
 * constructor picks the port, points PORT and LORLEVIK_DB at it and polls newslist.aspx until the
 * site answers. xUnit shares one instance across the "site" collection and calls Dispose once,
 * which ends the process and deletes the database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace LorleVik.Tests
{
    /// <summary>
    /// The site as start.sh starts it, on a free loopback port and a fresh database.
    /// </summary>
    public class Site : IDisposable
    {
        public readonly string db;
        private readonly int port;
        private readonly Process process;
        /// <summary>
        /// Redirects are not followed, so tests can see the Location header. Cookie handling is
        /// off, so the Cookie header set by hand in Send is what gets sent.
        /// </summary>
        private readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });

        /// <summary>
        /// Walks up from the test binary's directory until a directory holding LorleVik.sln is
        /// found.
        /// </summary>
        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "LorleVik.sln")))
                {
                    dir = Path.GetDirectoryName(dir);
                }
                return dir;
            }
        }

        public Site()
        {
            // Binding port 0 makes the OS choose a free port; the listener is stopped so the site
            // can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            db = Path.Combine(Path.GetTempPath(), "lorlevik-" + port + ".db");
            // The database name contains the port, and any leftover file from an earlier run is
            // removed before startup.
            File.Delete(db);
            ProcessStartInfo info = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { UseShellExecute = false };
            info.EnvironmentVariables["PORT"] = port.ToString();
            info.EnvironmentVariables["LORLEVIK_DB"] = db;
            process = Process.Start(info);
            http.Timeout = TimeSpan.FromSeconds(60);
            // Polls for up to about 180 seconds. A refused connection surfaces from .Result as
            // AggregateException and is retried after a one-second sleep.
            for (int i = 0; i < 180; i++)
            {
                try
                {
                    if (Send(HttpMethod.Get, "newslist.aspx", 0, null).IsSuccessStatusCode) break;
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(1000);
            }
        }

        public void Dispose()
        {
            // Sends the default kill signal to the bash process, then waits up to 30 seconds for
            // it to exit before deleting the database.
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit(30000);
            File.Delete(db);
        }

        public HttpResponseMessage Send(HttpMethod method, string path, int userid, HttpContent content)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, "http://127.0.0.1:" + port + "/" + path) { Content = content };
            // Every request carries a userid cookie; 0 is used for an anonymous visitor.
            request.Headers.Add("Cookie", "userid=" + userid);
            return http.SendAsync(request).Result;
        }

        public string Get(string path, int userid = 0)
        {
            return Send(HttpMethod.Get, path, userid, null).Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Posts the form fields, given as name, value, name, value...
        /// </summary>
        public string Post(string path, int userid, params string[] fields)
        {
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            // Fields are read in pairs, so an odd count throws on the missing value.
            for (int i = 0; i < fields.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            return Send(HttpMethod.Post, path, userid, new FormUrlEncodedContent(form)).Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Runs the SQL on the site's database with the args as @0, @1...; the first value it selects.
        /// </summary>
        public object Sql(string sql, params object[] args)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@" + i, args[i]);
                }
                // Returns the first column of the first row; for a statement that selects nothing,
                // such as a lone UPDATE, ExecuteScalar returns null.
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Adds an article of that category and status, days old; returns its id.
        /// </summary>
        public int News(string title, int sortid, int status, int days = 0, string typelist = "", int uid = 1)
        {
            // Channel is fixed at 1. The post time is now minus days; for example, days = 3 stores
            // the current time three days earlier as yyyy-MM-dd HH:mm:ss. last_insert_rowid comes
            // back as Int64 and is narrowed to int.
            return Convert.ToInt32(Sql("INSERT INTO News_News (title, sortid, channelid, status, typelist, uid, postdatetime) VALUES (@0, @1, 1, @2, @3, @4, @5); SELECT last_insert_rowid()",
                title, sortid, status, typelist, uid, DateTime.Now.AddDays(-days).ToString("yyyy-MM-dd HH:mm:ss")));
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }
}
