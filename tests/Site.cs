using System.IO;

namespace LorleVik.Tests
{
    public static class Site
    {
        /// <summary>
        /// The checkout's root, where LorleVik.sln stands.
        /// </summary>
        public static string Root
        {
            get
            {
                string dir = System.AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "LorleVik.sln")))
                {
                    dir = Path.GetDirectoryName(dir);
                }
                return dir;
            }
        }
    }
}
