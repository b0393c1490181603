/*
 * Holds package-wide paths and assembly file names, and resolves the package install path lazily
 * through PackageManagerAgent, logging it once it is found.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class Globals
    {
        private static string basePath = null;

        public static string BASE_PATH
        {
            get
            {
                if (basePath == null)
                {
                    // A null result leaves basePath null, so the next read asks
                    // PackageManagerAgent again.
                    basePath = PackageManagerAgent.GetInstance().Path(ResourceHelper.PACKAGE_ID);
                    FSLogger.DebugC("[%s] Base Path : [%s]", ResourceHelper.PACKAGE_ID, basePath);
                }

                return basePath;
            }
        }

        /// <summary>
        /// Evaluated once during type initialization, which triggers the BASE_PATH lookup; the
        /// result ends in a slash.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";

        public static readonly string RESOURCE_LOGIC_DLL = "ResourceHome.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceHome.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceHome.resources.dll";
    }
}
