/*
 * Looks up the home package's install path on first read and caches it. From that path it builds
 * the shared resource folder, and it also holds fixed DLL file names. Static initializers run in
 * declaration order, so PACKAGE_ID must stay above SHARED_LIB_PATH; otherwise the lookup would
 * receive null.
 */
using System.Linq;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using CoBA = Tizen.TV.Service.CoBA;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Global
    /// </summary>
    public static class Globals
    {
        #region private field
        private static string basePath = null;

        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.newhome";
        #endregion

        #region public property
        public static string BASE_PATH
        {
            get
            {
                // Only a non-null lookup result is cached; if Path returns null, every read
                // repeats the lookup and logging.
                if (basePath == null)
                {
                    basePath = Tizen.TV.Service.CoBA.Common.PackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.DebugC("[%s1] Base Path : [%s2]", 9999999, 9999999, 9999999, 9999999, 9999999, PACKAGE_ID, basePath);
                }
                return basePath;
            }
        }

        /// <summary>
        /// Reads BASE_PATH during static initialization, so the package lookup runs on first use of
        /// this class.
        /// </summary>
        public static readonly string SHARED_LIB_PATH   = string.Concat(BASE_PATH, "/shared/res/");
        public static readonly string HOME_COMMON_DLL = "HomeCommon.dll";

        public static readonly string RESOURCE_LOGIC_DLL = "ResourceHome.dll";

        public static readonly string TEXT_RESOURCE_DLL         = "TextResourceHome.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL   = "TextResourceHome.resources.dll";
        #endregion
    }
}
