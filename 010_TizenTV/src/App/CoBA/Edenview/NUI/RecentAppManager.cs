/*
 * Decides whether an app can be shown as the home screen's recent app and records the chosen id in
 * the vconf key memory/eden/recent_app_id, where an empty string means none. GetRecentAppInfo
 * combines a device-wide default policy, read once from system config by GetPolicy, with fixed app
 * lists and the app's own metadata from the downloadable app database. Blocked apps are never
 * stored as the recent id, because every write goes through SetRecentAppID. Other members read the
 * hotel-home and auto-start settings.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

using Config = Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class RecentAppManager
    {
        /// <summary>
        /// The numbers match the integer in the eden.recent_app_default_policy feature setting,
        /// which GetPolicy casts directly.
        /// </summary>
        public enum Policy
        {
            Allow = 0,
            Deny = 1,
            Na = 2,
            // The recent-app show the home offers on its own (NUIApp); no file gives its number.
            Partial = 3
        }

        private static RecentAppManager instance;
        /// <summary>
        /// Apps never stored as the recent id; SetRecentAppID writes an empty string for them.
        /// </summary>
        private List<string> blockedAppList = new List<string>() {"com.quavilor.tv.TGApp"};
        /// <summary>
        /// Apps that keep the previously stored recent id in place of their own.
        /// </summary>
        private List<string> keepRecentAppList = new List<string>() {"com.quavilor.tv.store", "com.quavilor.tv.ContentsBrowserDetail"};
        /// <summary>
        /// Apps accepted without a database lookup while the power state is On.
        /// </summary>
        private List<string> usbRelatedAppList = new List<string>() {"com.quavilor.tv.mycontents", "org.tizen.mycontent-photo-player-tv", "org.tizen.mycontent-video-player-tv"};
        /// <summary>
        /// Cached default policy; null until GetPolicy reads the config successfully.
        /// </summary>
        private Policy? recentAppPolicy = null;

        internal static RecentAppManager GetInstance()
        {
            if (instance == null)
            {
                instance = new RecentAppManager();
            }

            return instance;
        }

        /// <summary>
        /// appId is ref: for a keep-recent app it may be replaced with the stored recent id, and
        /// the caller sees that replacement. Every return writes memory/eden/recent_app_id, empty
        /// for NotSupported.
        /// </summary>
        public RecentAppSupportType GetRecentAppInfo(ref string appId, bool isReturnOrExitKey = false)
        {
            Policy hrPolicy = GetPolicy();

            // Na turns the feature off for every app before any per-app check.
            if (hrPolicy == Policy.Na)
            {
                SetRecentAppID("");
                return RecentAppSupportType.NotSupported;
            }

            // A mapped app skips the database checks and depends only on whether it is installed.
            // For example, com.quavilor.tv.mybixby resolves to com.quavilor.tv.bixby-promotion.
            string tempId = GetDeniedApp(appId);

            if (!string.IsNullOrEmpty(tempId))
            {
                bool isInstalled = CommonApp.IsInstalled(tempId);
                SetRecentAppID(isInstalled ? tempId : "");
                return isInstalled ? RecentAppSupportType.Supported : RecentAppSupportType.NotSupported;
            }

            // When the power state is not On, a USB app falls through to the checks below.
            if (IsUSBRelatedApp(appId))
            {
                FSPowerManager powerManager = new FSPowerManager();
                
                if (powerManager.PowerState() == FSPowerManager.State.On)
                {
                    SetRecentAppID(appId);
                    return RecentAppSupportType.Supported;
                }
            }

            // Opening the store, for example, keeps the app used before it as the recent app,
            // provided one is stored.
            if (IsKeepRecentApp(appId))
            {
                string trmId = Vconf.GetString("memory/eden/recent_app_id");

                if (!string.IsNullOrEmpty(trmId))
                {
                    appId = trmId;
                }
            }

            try 
            {
                AppDB appDB = new AppDB();
                string appJson = appDB.GetDownloadableAppJson(appId);

                if (!string.IsNullOrEmpty(appJson))
                {
                    JsonMap appList_map = new JsonMap();
                    appList_map.Parse(appJson);

                    // Reads the first child under app_info; the three fields below come from that
                    // node.
                    JsonMapNode appInfo_node = (JsonMapNode)appList_map.GetChildNode(appList_map.GetNode("app_info"), 0);

                    string value_isHidden = appList_map.GetValueStr(appList_map.GetNode((global::System.IntPtr)appInfo_node, "is_hidden"));
                    string value_isLock = appList_map.GetValueStr(appList_map.GetNode((global::System.IntPtr)appInfo_node, "is_lock"));
                    // A null home_recent_policy is treated as "na", which ends in the not-allowed
                    // branch.
                    string value_Policy = appList_map.GetValueStr(appList_map.GetNode((global::System.IntPtr)appInfo_node, "home_recent_policy")) ?? "na";

                    // Stored before the decision; the not-allowed branch falls through to the end,
                    // which clears it again.
                    SetRecentAppID(appId);

                    FSLogger.Info($"FMS[{FSLogger.GetEnumName(hrPolicy)}], is_hidden[{value_isHidden ?? "null"}], is_lock[{value_isLock ?? "null"}], home_recent_policy[{value_Policy ?? "null"}]");

                    // Only the exact string "0" counts as visible; a null is_hidden takes the
                    // hidden branch.
                    if (value_isHidden == "0")
                    {
                        if (value_Policy == "allow")
                        {
                            // Dim needs the default policy Allow and no locked app reached by
                            // Return or Exit. Example: Allow, is_lock "1", isReturnOrExitKey true
                            // gives Supported; the same with false gives Dim.
                            if (hrPolicy == Policy.Allow && !(value_isLock == "1" && isReturnOrExitKey))
                            {
                                return RecentAppSupportType.Dim;
                            }
                            return RecentAppSupportType.Supported;
                        }
                        else if (value_Policy == "deny")
                        {
                            return RecentAppSupportType.Supported;
                        }
                        else
                        {
                            FSLogger.Error($"{appId} is not allowed. home_recent_policy: {value_Policy}");
                        }
                    }
                    else
                    {
                        FSLogger.Error($"{appId} is hidden. is_hidden: {value_isHidden ?? "null"}");
                        SetRecentAppID("");
                        return RecentAppSupportType.NotSupported;
                    }
                }
                else
                {
                    FSLogger.Error("GetDownloadableAppJson is error");
                }
            }
            catch (DownLoadableAppException e)
            {
                FSLogger.Error(e.Message);
            }

            SetRecentAppID("");
            return RecentAppSupportType.NotSupported;
        }

        public Policy GetPolicy()
        {
            // A failed read returns Allow without caching, so the next call tries the config
            // again.
            if (!recentAppPolicy.HasValue)
            {
                try
                {
                    int p = Config.system_info.GetCustomInt("com.quavilor/featureconf/eden.recent_app_default_policy");
                    // The cast does not check the range; an integer outside 0 to 3 is cached as an
                    // unnamed Policy value that equals neither Allow nor Na.
                    recentAppPolicy = (Policy)p;
                    FSLogger.Info($"Policy: {p}");
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Error($"Exception: {e.Message}");
                    return Policy.Allow;
                }
            }

            return recentAppPolicy.Value;
        }

        /// <summary>
        /// True only on hotel builds whose configured home app is something other than
        /// com.quavilor.tv.csfs.
        /// </summary>
        public bool IsHotelHome()
        {
            string appId = "";
            if (GUIDef.HOTEL_TV_FLAG)
            {
                appId = Vconf.GetString("db/appfw/home_appid");
                if (!appId.Equals("com.quavilor.tv.csfs"))
                {
                    FSLogger.Info($"Default Home : {appId}");
                    return true;
                }
            }

            return false;
        }

        public void SetRecentAppID(string id)
        {
            if (IsBlockedApp(id))
            {
                Vconf.SetString("memory/eden/recent_app_id", "");
            }
            else
                Vconf.SetString("memory/eden/recent_app_id", id);
        }

        public string GetRecentAppId()
        {
            return Vconf.GetString("memory/eden/recent_app_id");
        }

        public bool IsBlockedApp(string appId)
        {
            return blockedAppList.Contains(appId);
        }

        public bool IsAutoRunLastAppOn()
        {
            // Both must hold: the product supports app booting and the AUTO_RUN_LAST_APP config
            // equals 1.
            bool isUiType = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.app_booting_support");

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AUTO_RUN_LAST_APP, out int configValue);
            bool returnValue = (isUiType && configValue == (int)1);

            FSLogger.Info($"AutoRunLastApp On: {(returnValue ? "T" : "F")}");
            return returnValue;
        }

        public bool IsSmartHubAutoStart()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SMART_HUB_AUTO_START, out int configValue);
            FSLogger.Debug($"SmartHubAutoStart On: {configValue}");

            // Any value other than 1, including 0, counts as off.
            return configValue == (int)1;
        }

        /// <summary>
        /// Returns an id to check only for installation, or an empty string when appId needs the
        /// normal checks; an id ending in .emanual maps to itself.
        /// </summary>
        private string GetDeniedApp(string appId)
        {
            if (appId.EndsWith(".emanual"))
            {
                return appId;
            }
            else if (appId == "com.quavilor.tv.mybixby")
            {
                return "com.quavilor.tv.bixby-promotion";
            }

            return "";
        }

        private bool IsKeepRecentApp(string appId)
        {
            return keepRecentAppList.Contains(appId);
        }

        public bool IsUSBRelatedApp(string appId)
        {
            return usbRelatedAppList.Contains(appId);
        }
    }
}
