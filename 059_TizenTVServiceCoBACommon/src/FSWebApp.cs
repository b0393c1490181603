/*
 * Answers questions about downloadable web apps by reading their records from one shared AppDB,
 * and resolves and fetches their icon files. Each public method and constructor first calls
 * FSPrivilegeUtil.PrivilegeChecker. The record lookups turn any failure into a neutral result
 * (false, an empty string or null) after logging it. AddToHome passes the record from
 * GetAppInfoByStoreIdOrAppId to GetWasIcon to build a home-screen title, type and two icon paths.
 * RequestIcon fills a caller-built Icons object with size-specific URLs and local file names, then
 * starts three background downloads that report to each Icon's listener.
 */
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Common;
using System;
using System.IO;

#pragma warning disable 1591

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed class FSWebApp
    {
        /// <summary>
        /// Created once when the type is initialised and shared by every static method, so all
        /// lookups in this class go through the same AppDB instance.
        /// </summary>
        private static AppDB appDB = new AppDB();

        /// <summary>
        /// Returns the record's USB flag. A DownLoadableAppException gives false with only a debug
        /// line. Any other exception is logged through FSLogger.Exception and falls through to the
        /// final return false. This includes the NullReferenceException raised when the lookup
        /// returns null.
        /// </summary>
        public static bool IsUSBApp(string storedId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // The CheckTime object is disposed when the using block ends, including on the early
            // returns inside it.
            using (new CheckTime("IsUSBApp[" + storedId + "]", "IsUSBApp", "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/FSWebApp.cs", 67))
            {
                try
                {
                    DownloadableApp wasDB = appDB.GetDownloadableApp(storedId);
                    FSLogger.DebugC("storedId:%s1, IsUSBApp: %s2", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, storedId, wasDB.IsUSBApp ? "T" : "F");
                    return wasDB.IsUSBApp;
                }
                catch(DownLoadableAppException e)
                {
                    FSLogger.DebugC("MESSAGE:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, e.Message);
                    return false;
                }
                catch(Exception ex)
                {
                    FSLogger.Exception(ex);
                }
            }
            return false;
        }


        /// <summary>
        /// Returns true only when the ParentalLock config flag is set and the app's record is also
        /// marked locked. Every other case, including any lookup failure, gives false.
        /// </summary>
        public static bool IsLocked(string storedId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            bool parentalLock = false;
            // This config read sits outside the try block, so an exception here reaches the
            // caller.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.ParentalLock, out parentalLock);
            FSLogger.DebugC("parentalLock : %s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, parentalLock ? "T" : "F");
            // Checked before the lookup, so when the lock is off, no record is read and no
            // CheckTime scope is opened.
            if(false == parentalLock)
            {
                return false;
            }

            using (new CheckTime("IsLocked[" + storedId + "]", "IsLocked", "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/FSWebApp.cs", 104))
            {
                try
                {
                    DownloadableApp wasDB = appDB.GetDownloadableApp(storedId);
                    FSLogger.DebugC("storedId:%s1, IsLocked: %s2", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, storedId, wasDB.IsLocked ? "T" : "F");
                    return wasDB.IsLocked;
                }
                catch(DownLoadableAppException)
                {
                    FSLogger.DebugC("%s1 occur exception", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, storedId);
                    return false;
                }
                catch(Exception ex)
                {
                    FSLogger.Exception(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same lookup-and-fallback pattern as IsUSBApp and returns the record's
        /// IsNeedUninstall flag, or false on any failure.
        /// </summary>
        public static bool IsNeedToUninstall(string storedId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                DownloadableApp wasDB = appDB.GetDownloadableApp(storedId);
                FSLogger.DebugC("storedId:%s1, IsNeedUninstall: %s2", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, storedId, wasDB.IsNeedUninstall ? "T" : "F");
                return wasDB.IsNeedUninstall;
            }
            catch(DownLoadableAppException e)
            {
                FSLogger.DebugC("MESSAGE:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, e.Message);
                return false;
            }
            catch(Exception ex)
            {
                FSLogger.Exception(ex);
            }
            return false;
        }


        /// <summary>
        /// Lookup failures give an empty string rather than null. A record whose Title is null
        /// still returns that null unchanged.
        /// </summary>
        public static string Title(string storedId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                DownloadableApp wasDB = appDB.GetDownloadableApp(storedId);
                FSLogger.DebugC("storedId:%s1, Title:%s2", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, storedId, wasDB.Title);
                return wasDB.Title;
            }
            catch(DownLoadableAppException e)
            {
                FSLogger.DebugC("MESSAGE:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, e.Message);
                return "";
            }
            catch(Exception ex)
            {
                FSLogger.Exception(ex);
            }
            return "";
        }

        /// <summary>
        /// Builds an InstallControl for the id and hands it, with installNotify as the event
        /// handler, to a new AppManager. The method returns nothing, so callers get no result.
        /// Exceptions are only logged.
        /// </summary>
        public static void Uninstall(string storedId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                FSLogger.DebugC("storedId: %s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, storedId);
                AppManager appManager = new AppManager();
                InstallControl installControl = new InstallControl(storedId);
                appManager.Uninstall(installControl, new AppManager.InstallEventHandler(installNotify));
            }
            catch(DownLoadableAppException e)
            {
                FSLogger.DebugC("MESSAGE:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, e.Message);
            }
            catch(Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Judges existence by the app id mapped from the stored id. A null or empty id means
        /// absent and any other value means present. Every exception also yields false.
        /// </summary>
        public static bool CheckExistApp(string storedId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                string appId = appDB.GetAppId(storedId);
                FSLogger.DebugC("storedId: %s1/appId: %s2", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, storedId, appId);
                if(string.IsNullOrEmpty(appId))
                {
                    return false;
                }
                return true;
            }
            catch(DownLoadableAppException e)
            {
                FSLogger.DebugC("Exception:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, e.Message);
                return false;
            }
            catch(Exception ex)
            {
                 FSLogger.Exception(ex);
            }
            return false;
        }

        /// <summary>
        /// Matches AppManager.InstallEventHandler so it can be passed to Uninstall. Its body is
        /// empty, so the storeId, event type, progress and error code it receives are dropped.
        /// </summary>
        private static void installNotify(string storeId, AppManager.CallBackEventType type, int progress, AppManager.ErrorCodeEnum errorcode, IntPtr userData)
        {
        }

        /// <summary>
        /// Returns the full record, or null when the lookup throws. A null record also comes back
        /// as null, because reading app.AppId for the log throws and that exception is caught.
        /// </summary>
        public static DownloadableApp GetAppInfoByStoreIdOrAppId(string storeId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                // CheckDeadlock wraps only the lookup and the log line, so its scope ends before
                // either catch block runs.
                using (new CheckDeadlock("Get WAS DB", "GetAppInfoByStoreIdOrAppId", "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/FSWebApp.cs", 247))
                {
                    DownloadableApp app = appDB.GetDownloadableApp(storeId);
                    FSLogger.DebugC("AppId:%s1, storedId:%s2", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, app.AppId, storeId);
                    return app;
                }
            }
            catch(DownLoadableAppException e)
            {
                FSLogger.DebugC("Exception:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, e.Message);
                return null;
            }
            catch(Exception ex)
            {
                 FSLogger.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Selects which size file name GetWasIcon appends. An integer outside 0 to 2 cast to this
        /// type reaches the default branch.
        /// </summary>
        public enum WasIconType
        {
            WasLauncherNormalSize = 0,
            WasLauncherFocusedSize = 1,
            WasAcceleratorNormalSize = 2,
        };

        /// <summary>
        /// Builds an icon path by appending a size-specific file name directly to
        /// FirstscreenIconDir, which therefore has to end with a path separator. Example: with dir
        /// "/apps/a/", resolution Image2K and WasLauncherFocusedSize, the result is
        /// "/apps/a/152x152.png"; on any other resolution it is "/apps/a/448x448.png". A null
        /// record or an empty dir returns "" before any file check.
        /// </summary>
        public static string GetWasIcon(DownloadableApp wasAppInfo, WasIconType type)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            string retStr = "";
                if(null == wasAppInfo)
                {
                    return "";
                }
                FSLogger.DebugC("GetWasIcon 2", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO);
                if(string.IsNullOrEmpty(wasAppInfo.FirstscreenIconDir))
                {
                    return "";
                }
                FSLogger.DebugC("GetWasIcon:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, FSLogger.GetEnumName(type));
                switch(type)
                {
                    case WasIconType.WasLauncherNormalSize:
                    // Only Image2K selects the small sizes. Every other resolution value takes the
                    // large branch.
                    if(FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image2K)
                    {
                        retStr = wasAppInfo.FirstscreenIconDir + "104x104.png";
                    }
                    else
                    { //FSSystemProperty.ImageResolution.Image4K
                        retStr = wasAppInfo.FirstscreenIconDir + "304x304.png";
                    }
                        break;
                    case WasIconType.WasLauncherFocusedSize:
                    if(FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image2K)
                    {
                        retStr = wasAppInfo.FirstscreenIconDir + "152x152.png";
                    }
                    else
                    { //FSSystemProperty.ImageResolution.Image4K
                        retStr = wasAppInfo.FirstscreenIconDir + "448x448.png";
                    }
                        break;
                    case WasIconType.WasAcceleratorNormalSize:
                    if(FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image2K)
                    {
                        retStr = wasAppInfo.FirstscreenIconDir + "224x224.png";
                    }
                    else
                    { //FSSystemProperty.ImageResolution.Image4K
                        retStr = wasAppInfo.FirstscreenIconDir + "448x448.png";
                    }
                        break;
                    default:
                        // Used for values outside the three named members. It takes
                        // FirstscreenIconPath, or "" when that is null.
                        retStr = null != wasAppInfo && null != wasAppInfo.FirstscreenIconPath ? wasAppInfo.FirstscreenIconPath : "";
                        break;
                }
                // When the chosen file is missing, the path falls back to icon.png in the same
                // directory, and that fallback is not checked. File.Exists returns false for an
                // empty string, so an empty default path also lands here.
                if(!File.Exists(retStr))
                {
                    FSLogger.DebugC("%s1 does not exist", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, retStr);
                    retStr = wasAppInfo.FirstscreenIconDir + "icon.png";
                }
                FSLogger.DebugC("GetWasIcon : Path:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, retStr);
            return retStr;
        }

        /// <summary>
        /// Caller-owned holder for three icon slots and their source URLs. RequestIcon writes
        /// through all three Icon fields, so none of them may be null when the holder is passed
        /// there.
        /// </summary>
        public class Icons
        {
            public Icon normal;
            public Icon focused;
            public Icon accelerator;
            public string normalUrl;
            public string focusedUrl;
            public string acceleratorUrl;

            /// <summary>
            /// A single download target. The icon field receives the local file path from
            /// RequestIcon, and the listener receives that download's result and defaults to null.
            /// </summary>
            public class Icon
            {
                public string icon;
                public FSFileDownloader.FSResult listener;

                public Icon(FSFileDownloader.FSResult listener = null)
                {
                    FSPrivilegeUtil.PrivilegeChecker();
                    this.listener = listener;
                }
            };

            /// <summary>
            /// Stores the given slots without null checks. The URL fields stay null until
            /// RequestIcon sets them.
            /// </summary>
            public Icons(Icon normal, Icon focused, Icon accelerator)
            {
                FSPrivilegeUtil.PrivilegeChecker();
                this.normal = normal;
                this.focused = focused;
                this.accelerator = accelerator;
            }
        };

        /// <summary>
        /// Expands {w} and {h} in origPath for each slot, points each slot at a local file under
        /// DB.PATH_SHARED_TRUSTED, and starts three background downloads. Example on Image4K with
        /// origPath "img_{w}_{h}" and storeId "s1": normalUrl becomes "img_304_304" and normal.icon
        /// becomes PATH_SHARED_TRUSTED + "data/webapp/s1/304X304.png". It returns true once the
        /// downloads are started, not when they finish. origPath must be non-null because Replace
        /// is called on it.
        /// </summary>
        public static bool RequestIcon(string storeId, string origPath, ref Icons icons)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // All three URLs start from the same template, and each is then given its own size.
            icons.normalUrl = origPath;
            icons.focusedUrl = origPath;
            icons.acceleratorUrl = origPath;

            // These sizes are kept for every resolution except Image4K, which replaces them below.
            int normalW = 104;
            int normalH = 104;
            int focusedW = 152;
            int focusedH = 152;
            int acceleratorW = 224;
            int acceleratorH = 224;

            if(FSSystemProperty.Resolution == FSSystemProperty.ImageResolution.Image4K)
            {
                normalW = 304;
                normalH = 304;
                focusedW = 448;
                focusedH = 448;
                acceleratorW = 448;
                acceleratorH = 448;
            }

            icons.normalUrl = icons.normalUrl.Replace("{w}", normalW.ToString());
            icons.normalUrl = icons.normalUrl.Replace("{h}", normalH.ToString());
            icons.focusedUrl = icons.focusedUrl.Replace("{w}", focusedW.ToString());
            icons.focusedUrl = icons.focusedUrl.Replace("{h}", focusedH.ToString());
            icons.acceleratorUrl = icons.acceleratorUrl.Replace("{w}", acceleratorW.ToString());
            icons.acceleratorUrl = icons.acceleratorUrl.Replace("{h}", acceleratorH.ToString());

            // Local file names put an uppercase X between the dimensions, for example 104X104.png,
            // and live in a directory named by storeId.
            icons.normal.icon = string.Format("{0}data/webapp/{1}/{2}X{3}.png", DB.PATH_SHARED_TRUSTED, storeId, normalW, normalH);
            icons.focused.icon = string.Format("{0}data/webapp/{1}/{2}X{3}.png", DB.PATH_SHARED_TRUSTED, storeId, focusedW, focusedH);
            icons.accelerator.icon = string.Format("{0}data/webapp/{1}/{2}X{3}.png", DB.PATH_SHARED_TRUSTED, storeId, acceleratorW, acceleratorH);

            // The per-app directory is created before the downloads start so that each download
            // has a place to write. DirectoryInfo.Create also creates any missing parent
            // directories.
            DirectoryInfo dir = new DirectoryInfo(DB.PATH_SHARED_TRUSTED + "data/webapp/" + storeId + "/");
            if(!dir.Exists)
            {
                dir.Create();
            }

            FSFileDownloader downloader = new FSFileDownloader();
            FSDownloadManager.FSUrl fsurl = null;

            // Each slot gets a fresh FSUrl, so each background request keeps its own object
            // instead of sharing one whose fields change for the next slot.
            fsurl = new FSDownloadManager.FSUrl("", "", icons.normalUrl);
            fsurl.fullfilename = icons.normal.icon;
            // The slot's listener is passed as given, and a null listener is allowed by the Icon
            // constructor.
            downloader.DownloadInBackground(fsurl, icons.normal.listener);

            fsurl = new FSDownloadManager.FSUrl("", "", icons.focusedUrl);
            fsurl.fullfilename = icons.focused.icon;
            downloader.DownloadInBackground(fsurl, icons.focused.listener);

            fsurl = new FSDownloadManager.FSUrl("", "", icons.acceleratorUrl);
            fsurl.fullfilename = icons.accelerator.icon;
            downloader.DownloadInBackground(fsurl, icons.accelerator.listener);

            return true;
        }

        /// <summary>
        /// Gathers what a home-screen entry needs: title and type from the record, the unfocused
        /// icon from WasLauncherNormalSize and the focused icon from WasLauncherFocusedSize. Every
        /// out parameter is assigned on each path. On failure all four are set to "" and the method
        /// returns false.
        /// </summary>
        public static bool AddToHome(string storeId, out string title, out string iconPathFocus, out string iconPathUnFocus, out string type)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                DownloadableApp info = GetAppInfoByStoreIdOrAppId(storeId);
                FSLogger.DebugC("AddToHome 1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO);
                // GetAppInfoByStoreIdOrAppId already catches lookup errors and returns null, so a
                // missing or unreadable record is detected here rather than in the catch below.
                if (info == null)
                {
                    title = "";
                    iconPathFocus = "";
                    iconPathUnFocus = "";
                    type = "";
                    FSLogger.DebugC("downloadableApp is null! return", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO);
                    return false;
                }

                FSLogger.DebugC("iconPathUnFocus -> WasLauncherNormalSize", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO);
                // GetWasIcon may return an icon.png fallback path, so the path is not guaranteed
                // to name an existing file.
                iconPathUnFocus = GetWasIcon(info, WasIconType.WasLauncherNormalSize);
                FSLogger.DebugC("iconPathFocus -> WasLauncherFocusedSize", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO);
                iconPathFocus = GetWasIcon(info, WasIconType.WasLauncherFocusedSize);
                title = info.Title;
                type = info.Type;
            }
            catch (Exception ex)
            {
                // Catches any exception from the calls above and resets the out values, so the
                // caller sees the same empty result as for a missing record.
                title = "";
                iconPathFocus = "";
                iconPathUnFocus = "";
                type = "";
                FSLogger.DebugC("MESSAGE:%s1", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, ex.Message);
                return false;
            }
            // Reached only on success, after all four out values hold the record's data.
            FSLogger.DebugC("AddToHome %s1,%s2,%s3,%s4", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, iconPathFocus, iconPathUnFocus, title, type);
            return true;
        }
    };
}
#pragma warning restore 1591
