/*
 * Shared constants: the log tag, platform directories read from environment variables, resource
 * paths, the application and upgrader IDs, vconf keys, and file names used for install, uninstall
 * and download tracking. Most values are computed once, when the type is first used. That includes
 * ResPath, which reads Application.Current, and the install/uninstall paths, which read
 * INFO_FOLDER_PATH.
 */
using Tizen.Applications;
using Tizen.System;
using Tizen.TV.DownloadableApplications;

namespace AppInfoViewer
{
    public static class ComDef
    {
        public const string LOGTAG = "AppInfoViewer";
        public readonly static string RO_APP_PATH = PlatformConfig.GetEnv("TZ_SYS_RO_APP");
        public readonly static string RW_APP_PATH = PlatformConfig.GetEnv("TZ_SYS_RW_APP");
        public readonly static string DATA_PATH = PlatformConfig.GetEnv("TZ_SYS_DATA");
        /// <summary>
        /// Every read creates an ApplicationInfo for this application's ID and disposes it after
        /// taking SharedTrustedPath, so this property costs a platform lookup each time.
        /// </summary>
        public static string INFO_FOLDER_PATH
        {
            get
            {
                using (var info = new ApplicationInfo(APPLICATION_ID))
                {
                    return info.SharedTrustedPath;
                }
            }
        }

        /// <summary>
        /// ImagePath inserts "/image/" after ResPath, but DefaultIcon and the other resource paths
        /// append file names directly, with no separator added.
        /// </summary>
        public readonly static string ResPath = Application.Current.DirectoryInfo.Resource;
        public readonly static string ImagePath = ResPath + "/image/";
        public readonly static string DefaultIcon = ResPath + "default_icon.png";
        public readonly static string ETagKey = "ETag";          // Key of the http header for eTag
        public readonly static string AppListResponseKey = "AppListResponse";
        public readonly static string DefaultNotiSound = "/usr/share/feedback/sound/operation/oobe.mp3";

        /// <summary>
        /// The "zzz" specifier writes the UTC offset with a colon, for example "+09:00".
        /// </summary>
        public readonly static string DATE_TIME_FORMAT = "yyyy-MM-ddTHH:mm:sszzz";

        public readonly static string UPGRADER_PACKAGE_ID = "org.tizen.was-builtinupgrade";
        public readonly static string APPLICATION_ID = "com.quavilor.tv.appinfoviewer";

        public readonly static string VCONF_INFOLINK_VERSION
            = "db/comss/infolinkversion";
        public readonly static string VCONF_TIZEN_API_VERSION
            = "db/dotnet-tv/tizen_api_version";
        public readonly static string VCONF_SERVER_UPGRADE_ENABLED
            = "db/built-in-app-upgrader/server_upgrade";

        public readonly static string BACKGROUND_INSTALL_PREFIX
            = "tpk-update-";
        public readonly static string BACKGROUND_UPDATE_FOLDER
            = "/background-update/";
        public readonly static string WAS_UPDATE_APP
            = "/tmp/was_update_app";
        /// <summary>
        /// Evaluated once at type initialization through the INFO_FOLDER_PATH property. The file
        /// name is appended with no separator added, so the result is SharedTrustedPath followed
        /// directly by "Install_Info".
        /// </summary>
        public readonly static string INSTALLING_INFO_PATH
            = INFO_FOLDER_PATH + "Install_Info";
        public readonly static string UNINSTALLING_INFO_PATH
            = INFO_FOLDER_PATH + "Uninstall_Info";
        public readonly static string DOWNLOADING_INFO_NAME = "Download_Info";

    }
}
