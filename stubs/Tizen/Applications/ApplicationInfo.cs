// Stand-in for the OS application information (Tizen.Applications.ApplicationInfo): the app's folders on this machine.
using System;
using System.IO;

namespace Tizen.Applications
{
    public class ApplicationInfo
    {
        internal ApplicationInfo()
        {
        }

        /// <summary>
        /// The folder the app shares with trusted apps, ending in a separator: TIZEN_SHARED_TRUSTED_PATH, else
        /// shared/trusted under the temp folder. It is made when missing, as the OS keeps it.
        /// </summary>
        public string SharedTrustedPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TIZEN_SHARED_TRUSTED_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "shared", "trusted");
                }
                Directory.CreateDirectory(path);
                return path.EndsWith(Path.DirectorySeparatorChar) ? path : path + Path.DirectorySeparatorChar;
            }
        }
    }
}
