/*
 * Public entry points that turn app names, operations, stored ids and action URLs into platform
 * launch requests, after checking any warning dialogs that block them. The LaunchApp overloads and
 * LaunchAppOperation copy the payload into AppControl extras and let AddExtraData add Entry data.
 * They then send through LaunchByAppControl, with a reply callback that defaults to
 * DelegateAppControlReplyCallback. The preview methods reshape an action URL or content id into a
 * payload string and pass it to LaunchPreview or LaunchPreviewViaAppControl. LaunchDownloadApps
 * resolves a stored id to an installed app, applies use-mode and retail-metadata checks, and sends
 * through AppLaunch.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Application;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Boost;
using Tizen.TV.DownloadableApplications;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class AppLauncher
    {
        /// <summary>
        /// Metadata key read from an installed app by LaunchDownloadApps. In non-zero use mode, any
        /// value other than "false" (case-insensitive) skips the SSO warning.
        /// </summary>
        private static readonly string ENFORCE_RUN_RETAIL =
            "http://quavilor.com/tv/metadata/sso/enforce.run.on.retailmode";

        /// <summary>
        /// Shared default reply callback, created once and reused by every launch that does not
        /// supply its own callback.
        /// </summary>
        private static AppControlReplyCallback replyCallback =
            new AppControlReplyCallback(DelegateAppControlReplyCallback);

        /// <summary>
        /// boost and pid start null and are filled on first need by BoostRequestByAppId and
        /// CheckPid, then kept for the life of the process.
        /// </summary>
        private static Boost boost = null;
        private static int? pid = null;

        public static void LaunchApp(
            string appName,
            Dictionary<string, string> payLoad = null,
            bool preloading = false)
        {
            LaunchAppHandler(appName, payLoad, preloading, replyCallback);
        }

        public static void LaunchApp(
            string appName,
            Dictionary<string, string> payLoad,
            bool preloading,
            AppControlReplyCallback appControlReplyCallback)
        {
            // A null callback falls back to the default, so replies are still written to Vdb
            // through DelegateAppControlReplyCallback.
            LaunchAppHandler(appName, payLoad, preloading, appControlReplyCallback ?? replyCallback);
        }

        /// <summary>
        /// Returns LaunchAppHandler's result: false for a rejected or timed-out launch, and true
        /// otherwise. True is also returned when a warning dialog stopped the launch.
        /// </summary>
        public static bool LaunchAppWithResult(
            string appName,
            Dictionary<string, string> payLoad,
            bool preloading,
            AppControlReplyCallback appControlReplyCallback)
        {
            return LaunchAppHandler(appName, payLoad, preloading, appControlReplyCallback ?? replyCallback);
        }

        /// <summary>
        /// Passing entry "preview" sets the preview flag of the SSO warning check and is also
        /// written as the Entry extra.
        /// </summary>
        internal static void LaunchApp(
            string appName,
            string entry,
            Dictionary<string, string> payLoad = null,
            bool preloading = false)
        {
            LaunchAppHandler(appName, payLoad, preloading, replyCallback, entry);
        }

        /// <summary>
        /// Warnings are checked in a fixed order: disclaimer, network disabled, SSO, then DRM for
        /// the store app only. The first one shown ends the call without a launch.
        /// </summary>
        private static bool LaunchAppHandler(
            string appName,
            Dictionary<string, string> payLoad,
            bool preloading,
            AppControlReplyCallback appControlReplyCallback,
            string entry = null)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("LaunchApp: %s1", appName);

            if (Message.Show(Message.Type.DisclaimerWarning, appName))
            {
                FSLogger.DebugC("DisclaimerWarning return");
            }
            else if (Message.Show(Message.Type.NetworkDisable, appName))
            {
                FSLogger.DebugC("NetworkDisable return");
            }
            else if (Message.Show(Message.Type.SSOWarning, appName, (entry == "preview")))
            {
                FSLogger.DebugC("SSOWarning return");
            }
            else if (appName == "com.quavilor.tv.store" && Message.Show(Message.Type.DrmWarning))
            {
                FSLogger.DebugC("DrmWarning return");
            }
            else
            {
                AppControl appControl = new AppControl();
                try
                {
                    // When AppOperation accepts appName as an operation, it becomes the Operation
                    // with no ApplicationId, leaving the platform to pick the target. Otherwise it
                    // is used as the application id.
                    if (AppOperation.IsValidOperation(appName))
                    {
                        appControl.Operation = appName;
                    }
                    else
                    {
                        appControl.ApplicationId = appName;
                    }

                    if (payLoad != null)
                    {
                        foreach (KeyValuePair<string, string> item in payLoad)
                        {
                            FSLogger.DebugC("Extra Data key: %s1 data: %s2",
                                item.Key, item.Value);
                            // Payload entries are added as given, before the requestor and Entry
                            // extras that AddExtraData appends.
                            appControl.ExtraData.Add(item.Key, item.Value);
                        }
                    }

                    AddExtraData(ref appControl, entry);
                    bool ret = LaunchByAppControl(appControl, appControlReplyCallback);
                    FSLogger.DebugC("%s1 launched!", appName);
                    return ret;
                }
                catch (Exception ex)
                {
                    // A failure here is logged, and the method falls through to return true.
                    FSLogger.Exception(ex);
                }
            }
            return true;
        }

        public static void LaunchAppOperation(
            string operation,
            Dictionary<string, string> payLoad = null,
            bool preloading = false)
        {
            LaunchAppOperation(operation, payLoad, preloading, replyCallback);
        }

        /// <summary>
        /// Same flow as LaunchAppHandler but with no warning dialogs and no entry argument, so
        /// AddExtraData derives Entry from the focused component. The launch result is discarded.
        /// </summary>
        public static void LaunchAppOperation(
            string operation,
            Dictionary<string, string> payLoad,
            bool preloading,
            AppControlReplyCallback appControlReplyCallback)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("LaunchApp: %s1", operation);

            AppControl appControl = new AppControl();
            try
            {
                appControl.Operation = operation;

                if (payLoad != null)
                {
                    foreach (KeyValuePair<string, string> item in payLoad)
                    {
                        FSLogger.DebugC("Extra Data key: %s1 data: %s2", item.Key, item.Value);
                        appControl.ExtraData.Add(item.Key, item.Value);
                    }
                }

                AddExtraData(ref appControl);
                LaunchByAppControl(appControl, appControlReplyCallback);
                FSLogger.DebugC("%s1 launched!", operation);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Opens url in the browser app with fixed bookmark and splash extras; nothing is sent when
        /// the network-disabled message is shown.
        /// </summary>
        [Obsolete("LaunchWebBrowser is deprecated")]
        public static void LaunchWebBrowser(string url)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            if (Message.Show(Message.Type.NetworkDisable, "org.tizen.browser"))
            {
                return;
            }

            FSLogger.DebugC("url: %s1", url);
            try
            {
                AppControl appControl = new AppControl();
                appControl.ApplicationId = "org.tizen.browser";
                appControl.Uri = url;

                appControl.ExtraData.Add("BookmarkLaunch", "true");
                appControl.ExtraData.Add("SignalUseType", "No");
                appControl.ExtraData.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
                appControl.ExtraData.Add("__K_RELOCATE_BELOW",DB.PACKAGE_NAME);
                AddExtraData(ref appControl);
                LaunchByAppControl(appControl);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Download-app launches with no extras of their own default to Entry=launcher.
        /// </summary>
        public static void LaunchDownloadApps(string storedId)
        {
            var extraData = new Dictionary<string, string>();
            extraData.Add("Entry", "launcher");
            LaunchDownloadApps(storedId, extraData);
        }

        /// <summary>
        /// Nothing launches when ShowCISBlock returns true. With USE_MODE 0, the setup disclaimer,
        /// DRM warning and SSO warning are each checked in turn. In any other mode, the SSO warning
        /// is checked only when the retail metadata is absent or "false". The app id is then
        /// resolved again, and a resolution failure opens the store page.
        /// </summary>
        public static void LaunchDownloadApps(string storedId, Dictionary<string, string> extraData)
        {
            // Starts resolving pid in the background ahead of the boost request further down.
            CheckPid();
            FSPrivilegeUtil.PrivilegeChecker();
            FSConfigAdapter.GetInstance().GetConfigInt(
                FSConfigAdapter.IntKey.USE_MODE, out int useMode);
            FSLogger.DebugC("useMode :%d1", useMode);
            if (Singleton<Disclaimer>.GetInstance().ShowCISBlock())
            {
            }
            else
            {
                if (useMode == 0)
                {
                    // If Disclaimer.Launch for the setup type returns true, the call ends there.
                    if (Singleton<Disclaimer>.GetInstance().Launch(
                        Disclaimer.LaunchType.SmartHubSetup, null, null, null))
                    {
                        return;
                    }

                    if (Message.Show(Message.Type.DrmWarning))
                    {
                        return;
                    }

                    if (Message.Show(Message.Type.SSOWarning,
                        null, true))
                    {
                        return;
                    }
                }
                else
                {
                    string appId = "";
                    try
                    {
                        Singleton<WebAppCommon>.GetInstance().GetAppId(storedId, ref appId);
                    }
                    catch (DownLoadableAppException ex)
                    {
                        FSLogger.Error(ex);
                        // In non-zero use mode, an id that cannot be resolved goes straight to the
                        // store detail page.
                        LaunchInstallApp(storedId);
                        return;
                    }

                    using (ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication(appId))
                    {
                        // The ApplicationInfo is disposed by the using block, and an app that is
                        // not installed stops the launch here.
                        if (appInfo == null)
                        {
                            FSLogger.ErrorC("appInfo is null pkgID: [%s1]", storedId);
                            return;
                        }

                        string enforceRetailMode = "";
                        appInfo.Metadata.TryGetValue(ENFORCE_RUN_RETAIL, out enforceRetailMode);
                        FSLogger.ErrorC("%s1, %s2, %s3", enforceRetailMode?.ToLowerInvariant(), appId, storedId);

                        // Example: metadata "TRUE" lowercases to "true", not "false", so the SSO
                        // warning is skipped. A value of "False", or no entry at all, still checks
                        // it.
                        if (enforceRetailMode == null || enforceRetailMode.ToLowerInvariant() == "false")
                        {
                            FSLogger.ErrorC("%s1, %s2", storedId, appId);
                            if (Message.Show(Message.Type.SSOWarning, null, true))
                            {
                                return;
                            }
                        }
                    }
                }

                string pkgAppId = "";
                try
                {
                    // This resolution runs for both use-mode branches and supplies the id the
                    // request is sent to.
                    Singleton<WebAppCommon>.GetInstance().GetAppId(storedId,ref pkgAppId);
                }
                catch (DownLoadableAppException ex)
                {
                    FSLogger.Error(ex);
                    LaunchInstallApp(storedId);
                    return;
                }
                try
                {
                    // CheckDeadlock is disposed when the block ends, including when an exception
                    // leaves it.
                    using (var dc = new CheckDeadlock("LaunchDownloadApps", "LaunchDownloadApps"))
                    {
                    FSLogger.DebugC("storedId: %s1 /appId: %s2", storedId, pkgAppId);
                    var appLaunch = new AppLaunch();
                    var appControl = new AppControl();

                    appControl.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                    appControl.ExtraData.Add("__K_EX_FORCE_BOOST", "enable");
                    if (FSSystemProperty.IsEdenProfile)
                    {
                        appControl.ExtraData.Add("LaunchFromHome", "1");
                        appControl.ExtraData.Add("__K_RESET_RESTART_CRASH_COUNT", "true");
                    }
                    // Caller extras are added after the fixed CallerId and boost extras, and after
                    // the two Eden-only extras.
                    foreach (var data in extraData)
                    {
                        appControl.ExtraData.Add(data.Key, data.Value);
                    }
                    appControl.ApplicationId = pkgAppId;

                    if(FSSystemProperty.IsEdenProfile)
                    {
                        // The boost target is org.tizen.hbbtv for HbbTV stored ids. Otherwise it
                        // is the native id when GetNativeId yields a non-empty one, and the
                        // resolved app id if not.
                        string boostAppId = pkgAppId;
                        String nativeId = "";
                        if (Singleton<WebAppCommon>.GetInstance().IsHbbTV(storedId))
                        {
                            boostAppId = "org.tizen.hbbtv";
                        }
                        else
                        {
                            Singleton<WebAppCommon>.GetInstance().GetNativeId(storedId, ref nativeId);
                            if (!string.IsNullOrEmpty(nativeId))
                            {
                                boostAppId = nativeId;
                            }
                        }
                        BoostRequestByAppId(boostAppId);
                    }

                    // Sent through AppLaunch, so LaunchByAppControl's boost and reply callback are
                    // not involved; the boost was requested above.
                    appLaunch.SendLaunchRequest(appControl);
                    }
                }
                catch (DownLoadableAppException ex)
                {
                    FSLogger.Error(ex);
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Sends the command through LaunchPreviewViaAppControl, so none of LaunchPreview's warning
        /// dialogs are checked.
        /// </summary>
        public static void LaunchCommand(string storedId, string actionUrl, string command)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("storedId: %s1", storedId);
            FSLogger.DebugC("actionUrl: %s1", actionUrl);
            // Replace speech to text quotes cause json parsing error
            string replacedUrl = actionUrl.Replace("\"", "\\\"");
            // Example: actionUrl say "hi" becomes {"values":"say \"hi\""}. Only double quotes are
            // escaped.
            string jsonString = "{\"values\":\"" + replacedUrl + "\"}";
            LaunchPreviewViaAppControl(storedId, jsonString, command);
        }

        /// <summary>
        /// A null or empty actionUrl is logged but still launches, with the payload {"values":""}.
        /// </summary>
        public static void LaunchCommonPreview(string storedId, string actionUrl)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("storedId: %s1", storedId);
            FSLogger.DebugC("actionUrl: %s1", actionUrl);
            string replacedUrl = "";
            if (string.IsNullOrEmpty(actionUrl))
            {
                FSLogger.ErrorC("actionUrl is empty for %s1", storedId);
            }
            else
            {
                // Replace speech to text quotes cause json parsing error
                replacedUrl = actionUrl.Replace("\"", "\\\"");
            }
            string jsonString = "{\"values\":\"" + replacedUrl + "\"}";
            LaunchPreview(storedId, jsonString);
        }

        /// <summary>
        /// The payload joins the configured resource-authority prefix, a link constant from the
        /// installed app's metadata, and the part of actionUrl after "v=". The whole actionUrl is
        /// used when no such part exists.
        /// </summary>
        public static void LaunchYoutubePreview(string storedId, string actionUrl)
        {
            FSLogger.DebugC("storedId: %s1", storedId);
            FSLogger.DebugC("actionUrl: %s1", actionUrl);
            string prefix;
            FSConfigAdapter.GetInstance().GetConfigStr(
                FSConfigAdapter.StrKey.YOUTUBE_INDEX_RESOURCE_AUTHORITY, out prefix);
            string suffix = actionUrl;
            // If this app is not installed or lacks the link metadata, constant is null and the
            // concatenation below treats it as empty.
            ApplicationInfo youtubeAppInfo = ApplicationManager.GetInstalledApplication("9Ur5IzDKqV");
            string constant = null;
            youtubeAppInfo?.Metadata.TryGetValue(
                "http://quavilor.com/tv/metadata/launch_social_v.link", out constant);
            // Example: "watch?v=abc" splits into "watch?" and "abc", giving prefix+constant+"abc".
            // With "a?v=x&v=y", the part taken is "x&". Empty pieces are dropped, so a leading
            // "v=" shifts which piece is used.
            string[] splitBySearch = suffix.Split(new string[] { "v=" }, StringSplitOptions.RemoveEmptyEntries);
            string args;
            if (splitBySearch.Length >= 2)
            {
                args = prefix + constant + splitBySearch[1];
            }
            else
            {
                args = prefix + constant + actionUrl;
            }
            FSLogger.DebugC("prefix: %s1", prefix);
            FSLogger.DebugC("suffix: %s1", suffix);
            FSLogger.DebugC("constant: %s1", constant);
            LaunchPreview(storedId, args);
            // The ApplicationInfo is disposed only after the launch request has been handed on.
            youtubeAppInfo?.Dispose();
        }

        /// <summary>
        /// Passes actionUrl unchanged as the payload.
        /// </summary>
        public static void LaunchAmazonePreview(string storedId, string actionUrl)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("storedId: %s1", storedId);
            FSLogger.DebugC("actionUrl: %s1", actionUrl);
            LaunchPreview(storedId, actionUrl);
        }

        /// <summary>
        /// Prefixes "action_play_url&amp;" to the URL. callerId becomes the CallerId extra when it
        /// is non-empty.
        /// </summary>
        public static void LaunchNetflixPreview(string storedId, string actionUrl, string callerId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("storedId: %s1", storedId);
            FSLogger.DebugC("actionUrl: %s1", actionUrl);
            string payload = "action_play_url&" + actionUrl;
            LaunchPreview(storedId, payload, callerId);
        }

        /// <summary>
        /// The default payload inserts contentId as is, with no quoting. GetAppId is not wrapped in
        /// a try here, so its exceptions reach the caller.
        /// </summary>
        public static void LaunchContentPreview(string storedId, string contentId)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC("contentId: %s1", contentId);
            string jsonString = "{ \"values\":" + contentId + "}";
            string appId = "";
            Singleton<WebAppCommon>.GetInstance().GetAppId(storedId, ref appId);

            FSLogger.DebugC("storedId: %s1 /appId: %s2", storedId, appId);

            ApplicationInfo appInfo = ApplicationManager.GetInstalledApplication(appId);
            string medatData = null;
            appInfo?.Metadata.TryGetValue(
                "http://quavilor.com/tv/metadata/launch_social_v.link", out medatData);
            FSLogger.DebugC("medatData: %s1", medatData);

            medatData = medatData?.Replace(
                "%% CONTENT_ID %%", contentId);
            FSLogger.DebugC("compareStr: %s1", medatData);
            // Example: the metadata template play?id=%% CONTENT_ID %% with contentId 42 becomes
            // play?id=42, which contains "42" and replaces the default payload. A template without
            // the marker is used only if it already contains contentId.
            if (medatData != null && medatData.Contains(contentId))
            {
                jsonString = medatData;
            }
            LaunchPreview(storedId, jsonString);
            appInfo?.Dispose();
        }
    }
}
