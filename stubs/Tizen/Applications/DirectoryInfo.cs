// Stand-in for the OS app folders (Tizen.Applications.DirectoryInfo): the running app's folders in its package folder.
using System;
using System.IO;

namespace Tizen.Applications
{
    public class DirectoryInfo
    {
        private readonly ApplicationInfo info;

        internal DirectoryInfo(ApplicationInfo info)
        {
            this.info = info;
        }

        private string Folder(string sub, bool make)
        {
            string path = Path.Combine(info.RootPath, sub);
            if (make)
            {
                Directory.CreateDirectory(path);
            }
            return path.EndsWith("/") ? path : path + "/";
        }

        /// <summary>The app's own data folder: TV_APP_DATA_DIR, else data/ in its package folder; made when missing.</summary>
        public string Data
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("TV_APP_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    return Folder("data", true);
                }
                Directory.CreateDirectory(dir);
                return dir.EndsWith("/") ? dir : dir + "/";
            }
        }

        public string Cache => Folder("cache", true);

        public string Resource => Folder("res", false);

        public string SharedData => Folder(Path.Combine("shared", "data"), true);

        public string SharedResource => Folder(Path.Combine("shared", "res"), false);

        public string SharedTrusted => info.SharedTrustedPath;
    }
}
