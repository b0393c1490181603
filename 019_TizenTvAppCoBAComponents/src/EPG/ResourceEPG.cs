using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Application.Utility;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    /// <summary>
    /// The EPG tiles' resources (their logic DLL is in no part): the package (the called app of 074's EPG tiles), its
    /// shared/res folder, its images (a genre's artwork is genre_ID.png there, empty when absent), its version and the
    /// texts' language.
    /// </summary>
    public static class ResourceEPG
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.epg";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceEPG.dll";

        private static string basePath = null;

        public static string BASE_PATH
        {
            get
            {
                if (basePath == null)
                {
                    basePath = PackageManagerAgent.GetInstance().Path(PACKAGE_ID) + "/shared/res/";
                }

                return basePath;
            }
        }

        public static string GetResourcePath(string fileName)
        {
            return BASE_PATH + fileName;
        }

        public static string GetResourcePathByGenre(string genreRootId)
        {
            string path = GetResourcePath("genre_" + genreRootId + ".png");
            return global::System.IO.File.Exists(path) ? path : "";
        }

        public static string GetAppVersion()
        {
            try
            {
                return PackageManager.GetPackage(PACKAGE_ID).Version;
            }
            catch (global::System.ArgumentException)
            {
                return "";
            }
        }

        public static void SetLanguage()
        {
            Tizen.Tv.App.CoBA.Text.EPG.Resources.Culture = LanguageUtil.ConvertTizenLocaleToCultureInfo(Singleton<MenuLanguageUtil>.GetInstance().MenuLanguage());
        }
    }

    /// <summary>The EPG launcher tile's images in the package's shared/res folder.</summary>
    public static class ImageResourceConst
    {
        public const string EPG_LAUNCHER_BG = "epg_launcher_bg.png";
        public const string EPG_LAUNCHER_ICON = "epg_launcher_icon.png";
    }
}
