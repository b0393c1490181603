/*
 * Holds the package id, the package's install path and the resource locations derived from it. The
 * path is looked up from the package manager on first read and reused after that.
 */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public static class Globals
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.setting";
        private static string basePath = null;
        public static string BASE_PATH
        {
            get
            {
                // A null result is not stored, so a failed lookup is retried on the next read.
                if (null == basePath)
                {
                    basePath = Tizen.TV.Service.CoBA.Common.PackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    Tizen.TV.Service.CoBA.Common.FSLogger.DebugC("[%s1] Base Path : [%s2]", PACKAGE_ID, basePath);
                }

                return basePath;
            }
        }

        /// <summary>
        /// Its initializer reads BASE_PATH, so the package lookup already happens when this class
        /// is first initialized.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceEdenSetting.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceSetting.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceSetting.resources.dll";
    }
}
