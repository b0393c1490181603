/*
 * Builds platform launch requests for preview deep links, the store detail page and general app
 * launches, then sends them. LaunchPreview resolves an app id from a stored id and sends a
 * DeepLink request through AppLaunch. If that resolution throws DownLoadableAppException, it falls
 * back to LaunchPreviewViaAppControl. That method in turn opens the store page through
 * LaunchInstallApp when building or sending fails. AddExtraData appends requestor and Entry
 * extras, and LaunchByAppControl does the send, asking for a boost first on Eden profile devices.
 * BoostRequestByAppId and CheckPid share the static boost and pid fields held by the class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.Applications.Exceptions;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using Tizen.TV.System.Boost;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Application;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class AppLauncher
    {
        /// <summary>
        /// A true result from Message.Show for the SSO warning (given callerId and the preview
        /// flag) or the DRM warning ends the call with nothing sent.
        /// </summary>
        private static void LaunchPreview(string storedId, string payLoad, string callerId = null)
        {
            if (Message.Show(Message.Type.SSOWarning, callerId, true))
            {
                return;
            }
            if (Message.Show(Message.Type.DrmWarning))
            {
                return;
            }

            FSLogger.ErrorC(" %s1, %s2", storedId, payLoad);

            // GetAppId fills appId through ref; it stays empty until resolution succeeds.
            string appId = "";
            try
            {
                Singleton<WebAppCommon>.GetInstance().GetAppId(storedId,ref appId);
            }
            catch (DownLoadableAppException ex)
            {
                FSLogger.Error(ex);
                // An id that cannot be resolved is retried on the AppControl path, which falls
                // back to using storedId itself as the application id.
                LaunchPreviewViaAppControl(storedId, payLoad);
                return;
            }

            try
            {
                // Example: a null or empty callerId gives CallerId = DB.PACKAGE_NAME, while
                // callerId "x" gives CallerId = "x".
                var pkg = DB.PACKAGE_NAME;
                if (!string.IsNullOrEmpty(callerId))
                {
                    pkg = callerId;
                }
                FSLogger.DebugC("storedId: %s1 /appId: %s2 /callerId:%s3", storedId, appId, pkg);
                var appLaunch = new AppLaunch();
                var appControl = new AppControl();
                appControl.ApplicationId = appId;
                appControl.ExtraData.Add("CallerId", pkg);
                appControl.ExtraData.Add("PayLoad", payLoad);
                appControl.ExtraData.Add("Operation", "DeepLink");
                appControl.ExtraData.Add("__K_EX_FORCE_BOOST", "enable");

                // Passing "preview" makes AddExtraData write Entry=preview instead of deriving it
                // from the focused component.
                AddExtraData(ref appControl, "preview");

                FSLogger.CheckTimeC("LaunchPreview %s1", storedId);
                // This goes through AppLaunch rather than LaunchByAppControl, so this path sends
                // no boost request and attaches no reply callback.
                appLaunch.SendLaunchRequest(appControl);
            }
            catch (DownLoadableAppException ex)
            {
                // Failures after id resolution are only logged, and no fallback launch is tried.
                FSLogger.Error(ex);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Unlike LaunchPreview, no warning dialog is checked here, and any exception during id
        /// resolution is swallowed.
        /// </summary>
        private static void LaunchPreviewViaAppControl(string storedId, string payLoad, string command = null)
        {
            FSLogger.InfoC("LaunchPreviewViaAppControl %s1, %s2, %s3", storedId, payLoad, command);
            string appId = null;
            try
            {
                Singleton<WebAppCommon>.GetInstance().GetAppId(storedId,ref appId);
                FSLogger.DebugC("storedId: %s1 /appId: %s2", storedId, appId);
            }
            catch (Exception)
            {
                // Example: if storedId cannot be resolved, a storedId of "abc" is sent as
                // ApplicationId "abc".
                appId = storedId;
            }

            FSLogger.InfoC("appId : %s1", appId);
            try
            {
                AppControl appControl = new AppControl();
                appControl.ApplicationId = appId;
                appControl.ExtraData.Add("CallerId", DB.PACKAGE_NAME);
                appControl.ExtraData.Add("PayLoad", payLoad);
                appControl.ExtraData.Add("Operation", "DeepLink");
                // KeyDeviceType carries the remote type reported by BPIFactory, as text.
                appControl.ExtraData.Add("KeyDeviceType",
                    BPIFactory.GetInstance().RemoteType().ToString());
                appControl.ExtraData.Add("__K_EX_FORCE_BOOST", "enable");
                appControl.ExtraData.Add("__NO_LOADING_LAUNCH", "enable");
                appControl.ExtraData.Add("__NO_RAISE_WINDOW", "enable");
                // Command is added only when it is non-empty; LaunchCommand is the caller in this
                // class that supplies one.
                if (!string.IsNullOrEmpty(command)) {
                    appControl.ExtraData.Add("Command", command);
                }

                AddExtraData(ref appControl, "preview");
                // Exceptions that LaunchByAppControl does not handle itself, or that are thrown
                // while the extras are built, reach the catch below. That catch sends the user to
                // the store page for storedId.
                LaunchByAppControl(appControl);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
                LaunchInstallApp(storedId);
            }
        }

        /// <summary>
        /// Opens the detail page for storedId in the store application, or shows a
        /// source-service-not-ready message when that application is not installed. AddExtraData is
        /// not called here, so no Entry or requestor extra is added.
        /// </summary>
        private static void LaunchInstallApp(string storedId)
        {
            FSLogger.DebugC("storedId: %s1", storedId);
            if (!AppManagerExtension.IsApplicationInstalled("com.quavilor.tv.store"))
            {
                Message.ShowMsgSourceServiceNotReady();
                return;
            }

            try
            {
                AppControl appControl = new AppControl();
                appControl.ApplicationId = "com.quavilor.tv.store";
                // The Key_List value names the two keys added on the next two lines.
                appControl.ExtraData.Add("Key_List", "Sub_Menu widget_id");
                appControl.ExtraData.Add("Sub_Menu", "detail");
                appControl.ExtraData.Add("widget_id", storedId);
                appControl.ExtraData.Add("__K_EX_FORCE_BOOST", "enable");
                appControl.ExtraData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
                LaunchByAppControl(appControl);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        /// <summary>
        /// Default reply callback. It saves the launched application id, and a JSON object built
        /// from every reply extra, into the Vdb store.
        /// </summary>
        private static void DelegateAppControlReplyCallback(
            AppControl launchRequest,
            AppControl replyRequest,
            AppControlReplyResult result)
        {
            FSLogger.DebugC(
                "Reqest:[%s1] reply result: [%s2]",
                launchRequest.ApplicationId,
                FSLogger.GetEnumName(result));

            // The caller id is stored before the reply extras are read, so it is kept even if
            // reading them fails.
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CallerAppId, launchRequest.ApplicationId);

            try
            {
                var extraData = new Dictionary<string, string>();
                // Keys come from the reply bundle, so each one is added to the dictionary once.
                foreach (string key in replyRequest.ExtraData.GetKeys())
                {
                    replyRequest.ExtraData.TryGet(key, out string value);
                    extraData.Add(key, value);
                }

                // Example: reply extras a=1 and b=2 serialize to a JSON object holding those two
                // pairs, which is stored under AppControlReplyData.
                string json = JsonMap.Serialize(extraData);
                Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.AppControlReplyData, json);
                FSLogger.DebugC("ExtraData: [%s1]", json);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
        }

        /// <summary>
        /// On Eden profile, every target except this package and the multiscreen app gets
        /// __K_EX_LAUNCH_REQUESTOR=user. Entry is taken from the entry argument when it is
        /// non-empty. Otherwise it comes from the ID of the last focused component's grandparent,
        /// and it is left out when that is unavailable.
        /// </summary>
        private static void AddExtraData(ref AppControl appControl, string entry = null)
        {
            try
            {
                FSLogger.DebugC("AddExtraData");
                if (FSSystemProperty.IsEdenProfile)
                {
                    if (appControl.ApplicationId != DB.PACKAGE_NAME
                        && appControl.ApplicationId != "com.quavilor.tv.multiscreen")
                    {
                        appControl.ExtraData.Add("__K_EX_LAUNCH_REQUESTOR", "user");
                    }
                }

                if (!String.IsNullOrEmpty(entry))
                {
                    FSLogger.DebugC("Entry:%s1", entry);
                    appControl.ExtraData.Add("Entry", entry);
                }
                else
                {
                    Component lastFocusedComponent = Singleton<ComponentObserver>.GetInstance()
                        .LastFocusedComponent();
                    // Example: a focused item whose parent's parent has ID "launcher" yields
                    // Entry=launcher. A component with fewer than two ancestors, or with an empty
                    // grandparent ID, adds nothing.
                    if (lastFocusedComponent != null && lastFocusedComponent.Parent != null
                        && lastFocusedComponent.Parent.Parent != null)
                    {
                        var targetEntry = lastFocusedComponent.Parent.Parent.ID;
                        if (!String.IsNullOrEmpty(targetEntry))
                        {
                            FSLogger.DebugC("Entry:%s1", targetEntry);
                            appControl.ExtraData.Add("Entry", targetEntry);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failure while adding extras never stops the
                // caller's launch. Extras added before the failure stay on the request.
                FSLogger.Error(ex);
            }
        }

        /// <summary>
        /// Returns false only for a rejected or timed-out launch. A denied permission or a missing
        /// app is logged and still returns true. Exception types not caught here propagate to the
        /// caller.
        /// </summary>
        private static bool LaunchByAppControl(
            AppControl appControl,
            AppControlReplyCallback appControlReplyCallback = null)
        {
            try
            {
                FSLogger.CheckTimeC("SendLaunchRequest: %s1", appControl.ApplicationId);

                // On Eden profile the boost is requested before the send. BoostRequestByAppId logs
                // its own errors, so it does not block the launch.
                if (FSSystemProperty.IsEdenProfile) {
                    BoostRequestByAppId(appControl.ApplicationId);
                }

                AppControl.SendLaunchRequest(appControl, appControlReplyCallback);
            }
            catch (LaunchRejectedException ex)
            {
                FSLogger.InfoC("Launch rejected will be launched by AppControl!: %s1", ex.Message);
                return false;
            }
            catch (PermissionDeniedException ex)
            {
                FSLogger.InfoC("AppControl permission denied: %s1", ex.Message);
            }
            catch (AppNotFoundException ex)
            {
                FSLogger.InfoC("AppControl AppNotFoundException: %s1", ex.Message);
            }
            catch (TimeoutException ex)
            {
                FSLogger.InfoC("AppControl TimeoutException: %s1", ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills the shared pid on a background task and does not wait for it. BoostRequestByAppId
        /// reads the process id itself if pid is still null when it runs.
        /// </summary>
        private static void CheckPid()
        {
            if (pid == null) {
                Task.Run(()=> {
                    using (var self = Process.GetCurrentProcess()) {
                        pid = self.Id;
                        FSLogger.DebugC("PID: %d1", pid.Value);
                    }
                });
            }
        }
        /// <summary>
        /// Creates the shared Boost instance on first use and sends a boost request for appId
        /// tagged with this process's id, with boostingTimeMs set to 0. Any exception, including
        /// one from constructing Boost, is logged and swallowed.
        /// </summary>
        private static void BoostRequestByAppId(string appId)
        {
            try
            {
                FSLogger.InfoC("BoostRequestByAppId: %s1", appId);

                if (boost == null) {
                    boost = new Boost();
                }

                if (pid == null) {
                    using (var self = Process.GetCurrentProcess()) {
                        pid = self.Id;
                        FSLogger.DebugC("PID: %d1", pid.Value);
                    }
                }

                BoostCsfsInfo boostInfo = new BoostCsfsInfo();
                boostInfo.parent.frameworkType = BoostTypeFramework.BOOST_CSFS;
                boostInfo.csfsEvent = BoostCsfsEvent.BOOST_CSFS_EVENT_BOOT;
                boostInfo.boostingTimeMs = 0;

                boost.BoostRequestByAppId(appId, (int)pid, out boostInfo);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }
    }
}
