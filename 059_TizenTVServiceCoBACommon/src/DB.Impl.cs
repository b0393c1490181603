/*
 * Holds the package's path settings for the process. Initialize fills them once: the package name,
 * the data and shared-trusted folders (from the given DirectoryInfo, or built under
 * /home/owner/apps_rw/ when it is null), the root (from the AUL_ROOT_PATH environment variable,
 * else the installed package's root path) and res/ under that root. It then creates the data
 * folder if it is missing. PATH_DATA and PATH_SHARED_TRUSTED throw until Initialize has set their
 * backing fields, so callers must initialize first.
 */
using System; 
using System.IO;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed class DB
    {
        public static string PACKAGE_NAME = "Please invoke the Initialize function";
        public static string PATH_ROOT = null;
        public static string PATH_RES = null;
        private static string _PATH_DATA = null;
        /// <summary>
        /// The getter throws instead of returning null, so any use before Initialize fails at once
        /// rather than building paths from null.
        /// </summary>
        public static string PATH_DATA { get { if (_PATH_DATA == null) { throw new Exception("Please call DB.Initialize  function"); } return _PATH_DATA; } }
        private static string _PATH_SHARED_TRUSTED = null;
        public static string PATH_SHARED_TRUSTED { get { if (_PATH_SHARED_TRUSTED == null) { throw new Exception("Please call DB.Initialize  function"); } return _PATH_SHARED_TRUSTED; } }

        private static bool initialized = false;
        public static void Initialize(string packageName, Tizen.Applications.DirectoryInfo info)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // The flag is set before any path work, so later calls return here even when the first
            // call threw partway; fields it had set by then stay set.
            if (true == initialized)
            {
                return;
            }
            initialized = true;
            PACKAGE_NAME = packageName;

            FSLogger.DebugC("!!"); //CallerMethodName("Initialize")]
            try
            {
                if (info != null)
                {
                    _PATH_DATA = info.Data;
                    _PATH_SHARED_TRUSTED = info.SharedTrusted;
                }
                else
                {
                    // Fallback layout from the package name alone; for packageName "a.b" this
                    // gives "/home/owner/apps_rw/a.b/data/" and
                    // "/home/owner/apps_rw/a.b/shared/trusted/".
                    _PATH_DATA = "/home/owner/apps_rw/" + packageName + "/data/";
                    _PATH_SHARED_TRUSTED = "/home/owner/apps_rw/" + packageName + "/shared/trusted/";
                }
                
                PATH_ROOT = global::System.Environment.GetEnvironmentVariable("AUL_ROOT_PATH");
                if (string.IsNullOrEmpty(PATH_ROOT))
                {
                    FSLogger.Debug("."); //CallerMethodName("Initialize")]
                    // Only used when AUL_ROOT_PATH is unset or empty; the package's root path gets
                    // a trailing slash, like the environment value below.
                    Package pack = PackageManager.GetPackage(PACKAGE_NAME);
                    PATH_ROOT = pack.RootPath + "/";
                }
                else
                {
                    PATH_ROOT = PATH_ROOT + @"/";
                }
                // With a root of "/opt/p/", PATH_RES becomes "/opt/p/res/".
                PATH_RES = PATH_ROOT + @"res/";

                FSLogger.DebugC("Initialize ROOT: %s1", PATH_ROOT); //CallerMethodName("Initialize")]
                FSLogger.DebugC("Initialize DATA: %s1", PATH_DATA); //CallerMethodName("Initialize")]
                FSLogger.DebugC("Initialize SHARED TRUSTED: %s1", PATH_SHARED_TRUSTED); //CallerMethodName("Initialize")]

                // Reads through the PATH_DATA getter, which no longer throws because _PATH_DATA
                // was set in both branches above.
                global::System.IO.DirectoryInfo dir = new global::System.IO.DirectoryInfo(PATH_DATA);
                if (!dir.Exists)
                {
                    dir.Create();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so Initialize never throws to its caller.
                FSLogger.Exception(ex); //CallerMethodName("Initialize")]
            }
        }

        /// <summary>The connection guide app (the id 078 names) and the TV sources' provider names, as the source
        /// list (009) reads them; no file gives the provider names: they are the source names of the home's resources.</summary>
        public static readonly string PKG_CONNECTION_GUIDE = "org.tizen.connection-guide-app";
        public static readonly string TV_CP_NAME = "TV";
        public static readonly string ATV_CP_NAME = "ATV";
        public static readonly string DTV_CP_NAME = "DTV";
        public static readonly string TVPLUS_CP_NAME = "TVPlus";
    }
}
