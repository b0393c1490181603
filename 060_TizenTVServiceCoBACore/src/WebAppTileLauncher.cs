/*
 * Launches the app behind a web app tile from its WebAppTileLaunchData. Launch first lets the
 * disclaimer flow take over unless the play-url JSON sets force_launch to "1". It then dispatches
 * on action_type to a private launcher, which builds AppLauncher arguments from stored_id,
 * extra_app_id and action_play_url. The optional Component only picks the Netflix caller id.
 * LaunchCommand forwards a command to the extra app without the disclaimer check.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    public class WebAppTileLauncher
    {
        private WebAppTileLaunchData launchData = null;
        private Component component = null;

        public WebAppTileLauncher(WebAppTileLaunchData data, Component comp = null)
        {
            // Get a Main process Privilege
            FSPrivilegeUtil.PrivilegeChecker();
            launchData = data;
            component = comp;
        }

        ~WebAppTileLauncher()
        {
            launchData = null;
        }

        /// <summary>
        /// Returns true whatever AppLauncher does with the command.
        /// </summary>
        public bool LaunchCommand(string command)
        {
            FSLogger.DebugC("Extra App Id: %s1", launchData?.extra_app_id);
            AppLauncher.LaunchCommand(launchData.extra_app_id, launchData.action_play_url, command);
            return true;
        }
        /// <summary>
        /// Returns true when the disclaimer is shown instead of launching, false for an unknown
        /// action_type, and otherwise the chosen launcher's result.
        /// </summary>
        public bool Launch()
        {
            FSLogger.DebugC("Launch Type: %s1", launchData?.action_type);

            // first should check disclaimer popup appear and waiting for disclaimer
            if (!GetForceLaunch() && Singleton<Disclaimer>.GetInstance().Launch(Disclaimer.LaunchType.SmartHubSetup))
            {
                FSLogger.DebugC("Launch Disclaimer");
                return true;
            }

            // A null launchData makes the switch value null, which matches no case and falls to
            // default.
            switch (launchData?.action_type)
            {
                case "NETFLIX_LAUNCH":
                {
                    string CALLER_ID = "com.quavilor.tv.csfs";
                    // The null guard covers every Parent, so a null great-grandparent keeps
                    // the default caller id.
                    if (component?.Parent?.Parent?.Parent?.ID == "s/terra.layer")
                        CALLER_ID = "com.quavilor.tv.UniversalBrowse";
                    return LaunchNetflix(CALLER_ID);
                }
                case "AMAZON_LAUNCH":
                    return LaunchAmazon();
                case "WAS_LAUNCH":
                case "APP_LAUNCH":
                    return LaunchApps();
                case "EXTRA_APP_LAUNCH":
                    return LaunchExtraApps();
                case "EXTRA_APP_CONTENTID":
                    return LaunchContent();
                case "APP_CONTROL":
                    return LaunchAppViaAppControl();
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only when action_play_url parses as JSON whose force_launch passes the "1" check.
        /// An empty url, a missing key or a parse exception gives false, and the exception is
        /// logged.
        /// </summary>
        private bool GetForceLaunch()
        {
            try
            {
                FSLogger.DebugC("action_play_url : %s1", launchData?.action_play_url);
                string json = launchData?.action_play_url;
                if (string.IsNullOrEmpty(json))
                    return false;

                using (JsonMap jsonMap = new JsonMap())
                {
                    jsonMap.Parse(json);
                    if (jsonMap.CheckValueStr(jsonMap.GetNode("force_launch"), "1"))
                        return true;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            return false;
        }

        /// <summary>
        /// Launches a fixed Netflix app id with the "preview" operation, passing the chosen caller
        /// id and the raw action_play_url; the other entries are fixed values. Always returns true.
        /// </summary>
        private bool LaunchNetflix(string callerId)
        {
            Dictionary<string, string> paraMap = new Dictionary<string, string>();
            paraMap.Add("--root", "app");
            paraMap.Add("--app-js", "netflix");
            paraMap.Add("callerid", callerId);
            paraMap.Add("action_play_url", launchData.action_play_url);
            paraMap.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");  // Set Default spash screen
            paraMap.Add("__LEGACY_LAUNCH__", "true");
            paraMap.Add("__K_EX_FORCE_BOOST", "enable");
            paraMap.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

            AppLauncher.LaunchApp("org.tizen.netflix-app", "preview", paraMap, false);

            return true;
        }

        private bool LaunchAmazon()
        {
            // When WebAppCommon reports stored_id as locked, the dedicated Amazon preview call
            // handles it. Otherwise the app is launched directly under its resolved app id.
            if (Singleton<WebAppCommon>.GetInstance().LockStatus(launchData.stored_id))
            {
                // Amazon kids preview PIN lock mode
                AppLauncher.LaunchAmazonePreview(launchData.stored_id, launchData.action_play_url);
            }
            else
            {
                // Amazon kids preview
                Dictionary<string, string> paraMap = new Dictionary<string, string>();
                paraMap.Add("--root", "app");
                paraMap.Add("--app-js", "amazon");
                paraMap.Add("callerid", DB.PACKAGE_NAME);
                paraMap.Add("action_play_url", launchData.action_play_url);
                paraMap.Add("__K_EX_FORCE_BOOST", "enable");
                paraMap.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");  // Set Default spash screen
                paraMap.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);

                string applicationId = "";
                // GetApplicationId is tried first and GetAppId is the fallback; an exception from
                // the fallback makes the launch return false.
                Singleton<WebAppCommon>.GetInstance().GetApplicationId(launchData.stored_id, ref applicationId);
                if (string.IsNullOrEmpty(applicationId))
                {
                    try
                    {
                        Singleton<WebAppCommon>.GetInstance().GetAppId(launchData.stored_id, ref applicationId);
                    }
                    catch
                    {
                        return false;
                    }
                }
                AppLauncher.LaunchApp(applicationId, "preview", paraMap, false);
            }

            return true;
        }

        /// <summary>
        /// Always returns true; stored_id only chooses between the YouTube-specific and the common
        /// preview call.
        /// </summary>
        private bool LaunchApps()
        {
            FSLogger.DebugC("storedId:%s1", launchData?.stored_id);
            // (stored_id == "111299001912") YouTube
            if (launchData.stored_id == "111299001912")
                AppLauncher.LaunchYoutubePreview(launchData.stored_id, launchData.action_play_url);
            else 
                AppLauncher.LaunchCommonPreview(launchData.stored_id, launchData.action_play_url);

            return true;
        }

        private bool LaunchExtraApps()
        {
            FSLogger.DebugC("Extra App Id: %s1", launchData?.extra_app_id);
            AppLauncher.LaunchCommonPreview(launchData.extra_app_id, launchData.action_play_url);
            return true;
        }

        /// <summary>
        /// Like LaunchExtraApps, it uses extra_app_id rather than stored_id, but calls the content
        /// preview instead.
        /// </summary>
        private bool LaunchContent()
        {
            AppLauncher.LaunchContentPreview(launchData.extra_app_id, launchData.action_play_url);
            return true;
        }

        /// <summary>
        /// Resolves the app id locally through WebAppCommon.GetAppId and launches it with the
        /// "preview" operation. Returns false when no id is found or any step throws.
        /// </summary>
        private bool LaunchAppViaAppControl()
        {
            try
            {
                AppDB appDb = new AppDB();
                FSLogger.DebugC("storedId [%s1]", launchData?.stored_id);
                // The sync status is read only so it can be logged; it does not affect the launch.
                appDb.GetDBSyncStatus(out WASDBSyncState dbSyncStatus);
                FSLogger.DebugC("AppDB.WASDBSyncState [%s1]", FSLogger.GetEnumName(dbSyncStatus));

                // Try Get AppId from local
                string getId = "";
                // With null launchData, getId stays empty, so the next check returns false before
                // launchData is dereferenced.
                if (launchData != null)
                    Singleton<WebAppCommon>.GetInstance().GetAppId(launchData.stored_id, ref getId);

                if (string.IsNullOrEmpty(getId))
                {
                    FSLogger.ErrorC("[%s1 is NULL", launchData?.stored_id);
                    return false;
                }

                // Instead of CommonPreview
                Dictionary<string, string> paraMap = new Dictionary<string, string>()
                {
                    { "callerid", DB.PACKAGE_NAME },
                    { "action_play_url", launchData.action_play_url },
                    { "__NO_LOADING_LAUNCH", "enable" }
                };
                AppLauncher.LaunchApp(getId, "preview", paraMap, false);
                return true;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("DownloadableApplications got exception: %s1", e.Message);
            }
            return false;
        }
    }
}
