/*
 * Keeps one resource directory path in a static field. SetPath asks PackageManagerAgent for the
 * package's install path and appends "/shared/res/", and Path returns that value. If the lookup
 * throws, the error is logged and the path becomes null, so Path logs an error and returns null.
 * Before any SetPath call it returns the empty string.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ResourceManager : Singleton<ResourceManager>
    {
        private const string RES_PKG_FILENAME = ".resourcePackageName";
        private static string BASE_PATH = "";

        private ResourceManager()
        {
        }

        public void SetPath(string packageName)
        {
            using (new CheckTime("SetResourePkgPath " + packageName))
            {
                string path = null;
                try
                {
                    bool isPreloaded = false;
                    path = PackageManagerAgent.GetInstance().Path(packageName, out isPreloaded) + "/shared/res/";
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("[Resource] %s1 isn NOT installed. : %s2", packageName, e.Message);
                }

                // Also runs after a failed lookup, so an earlier package's path is replaced by
                // null.
                BASE_PATH = path;
            }
        }

        public string Path()
        {
            using (new CheckTime("GetResourcePkgPath " + BASE_PATH))
            {
                if (string.IsNullOrEmpty(BASE_PATH))
                {
                    FSLogger.ErrorC("Resource path is not set");
                }

                return BASE_PATH;
            }
        }
    }
}
