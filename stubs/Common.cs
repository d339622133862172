// Stand-in for the FangPage host framework (FangPage.Common): small helpers its callers use.
using System;
using System.Linq;
using System.Web;

namespace FangPage.Common
{
    public class FPRandom
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// A random code of letters and digits of the given length.
        /// </summary>
        public static string CreateCode(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            lock (random)
            {
                return new string(Enumerable.Range(0, length).Select(i => chars[random.Next(chars.Length)]).ToArray());
            }
        }
    }

    public class FPArray
    {
        /// <summary>
        /// The items of a comma list that are whole numbers.
        /// </summary>
        public static int[] SplitInt(string list)
        {
            int n;
            return list.Split(',').Where(s => int.TryParse(s, out n)).Select(int.Parse).ToArray();
        }
    }

    public class FPFile
    {
        /// <summary>
        /// The disk path of a path under the site's root.
        /// </summary>
        public static string GetMapPath(string path)
        {
            return HttpContext.Current.Server.MapPath("~/" + path.TrimStart('~', '/'));
        }
    }
}
