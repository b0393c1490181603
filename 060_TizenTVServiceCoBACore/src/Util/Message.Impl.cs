/*
 * Decides whether to show one of four warnings (DRM, network, disclaimer, sign-in) and shows it as
 * a message box, a popup or an account app launch. Each check reads device config, network,
 * disclaimer or sign-in state, and returns false as soon as nothing needs showing. Before showing
 * anything, each check except the sign-in one asks the shared notifier, so a registered handler
 * can claim the warning instead. A true result means the warning was handled by a popup, a launch
 * or a handler; the button callbacks below start the setup or sign-in flow the user picks.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed partial class Message
    {
        /// <summary>
        /// Shows a warning only when the DrmInstaller config value equals 2; any other value
        /// returns false with no UI.
        /// </summary>
        private static bool ShowDrmWarningMessage()
        {
            int drmInstaller;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DrmInstaller, out drmInstaller);
            FSLogger.DebugC("drmInstaller: %d1", drmInstaller);
            if (drmInstaller != 2)
            {
                return false;
            }
            // With several handlers registered, the multicast call returns only the last handler's
            // result, so that one decides whether the box is suppressed.
            if (notifier != null && notifier(Type.DrmWarning))
            {
                FSLogger.DebugC("DiscardMsgBoxHandler return true");
                return true;
            }

            // There is one OK button with no callback, so selecting it only closes the box.
            var btnList = new global::System.Collections.Generic.List<MessageBox.Button>
            { new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Ok), null) };
            var strMessage = ResourceCommon.Text(ResourceCommon.TextType.DrmWarning);
            var msgbox = new MessageBox("", strMessage, btnList, 0, DimType.ThreeDepth);
            msgbox.Show();
            return true;
        }

        private static bool ShowNetworkDisableMessage(string appId, bool force)
        {
            FSLogger.DebugC("appId: %s1", appId);
            // Unless forced, only the browser, the search app, or the store app when UseMode is
            // not 1 gets this check. For example, the store app with UseMode 1 returns false here,
            // while the same app with UseMode 0 goes on.
            if (!force)
            {
                int useMode;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.UseMode, out useMode);
                FSLogger.DebugC("useMode :%d1", useMode);
                if ((useMode == 1 || appId != "com.quavilor.tv.store")
                    && appId != "org.tizen.browser"
                    && appId != "com.quavilor.tv.searchall")
                {
                    return false;
                }
            }
            // A connected network means there is nothing to warn about.
            if (FSNetworkUtil.FlagNetworkConnected(true))
            {
                return false;
            }

            if (notifier != null && notifier(Type.NetworkDisable))
            {
                FSLogger.DebugC("DiscardMsgBoxHandler return false");
                return true;
            }

            // The shared network error popup is shown here, not a local message box.
            Singleton<NetworkErrorPopup>.GetInstance().ShowPopup();
            return true;
        }
        private static void OnTroubleShootSelected()
        {
            // Passes this package's name both as the caller and as the value for the relocate key
            // of the launched connection-test app.
            var sendData = new Dictionary<string, string>();
            sendData.Add("caller_id", DB.PACKAGE_NAME);
            sendData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.smarthub-connection-test", sendData, false);
        }

        private static bool ShowDisclaimerWarningMessage(string appId, bool force)
        {
            // The same gate as the network check, but the search app, the ambient app and, when
            // UseMode is not 1, the store app get through.
            if (!force)
            {
                int useMode;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.UseMode, out useMode);
                FSLogger.DebugC("useMode :%d1", useMode);
                if ((useMode == 1 || appId != "com.quavilor.tv.store")
                    && appId != "com.quavilor.tv.searchall"
                    && appId != "org.tizen.ambientapp")
                {
                    return false;
                }
            }

            // A CIS block shown by the disclaimer singleton counts as handled, so it comes before
            // the agreement check.
            if (Singleton<Disclaimer>.GetInstance().ShowCISBlock())
            {
                return true;
            }

            // If the disclaimer is already agreed by default, no prompt is needed.
            if (Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                return false;
            }

            if (notifier != null && notifier(Type.DisclaimerWarning))
            {
                FSLogger.DebugC("DiscardMsgBoxHandler return false");
                return true;
            }

            // Regular consumer TVs get the illustrated description box; signage, B2B and business
            // TVs get a plain Setup/Cancel box.
            if (!FSSystemProperty.IsSignage && !FSSystemProperty.IsB2BSupport && !FSSystemProperty.IsBizTV)
            {
                var btnList = new global::System.Collections.Generic.List<MessageBox.Button>();
                btnList.Add(new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.StartSetup), OnDisclaimerOkSelected));
                string strTitle, strMessage, strDescription1, strDescription2;
                // Each text falls back to an empty string when the resource returns null.
                strTitle = (ResourceCommon.Text(ResourceCommon.TextType.CanUseSmartFeatures) ?? "");
                strMessage = (ResourceCommon.Text(ResourceCommon.TextType.ContentSmartHub) ?? "");
                strDescription1 = (ResourceCommon.Text(ResourceCommon.TextType.AppAvailMsg) ?? "");
                strDescription2 = (ResourceCommon.Text(ResourceCommon.TextType.ByAgreeingCanDoThings) ?? "");
                // When login is enforced, the second description line is replaced with the
                // services-features text.
                if (SsoUtil.CheckEnforceLogin())
                {
                    strDescription2 = (ResourceCommon.Text(ResourceCommon.TextType.GetServicesFeatures) ?? "");
                }
                if (FSSystemProperty.IsChinaTV)
                {
                    strMessage = (ResourceCommon.Text(ResourceCommon.TextType.ContentSmartHub_CN) ?? "");
                }
                var msgbox = new MessageBox(strTitle, strMessage, btnList, 0, DimType.ThreeDepth);
                msgbox.SetType(MessageBox.MsgType.MsgAppsDescription);

                // The image comes from another package's resources and is only logged, not
                // checked, before it is set.
                string img_path = ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "account_img_nudge_popup.9.webp");
                FSLogger.InfoC("GetResourcePath: img_path [%s1]", img_path);
                msgbox.SetImage(img_path);

                // Both description lines go in as extra contents, in this order.
                var descriptionList = new List<string> { strDescription1, strDescription2 };
                msgbox.SetExtraContents(descriptionList);

                msgbox.Show();
            }
            else
            {
                var btnList = new global::System.Collections.Generic.List<MessageBox.Button>();
                // Setup starts the disclaimer setup flow; Cancel has no callback and only closes
                // the box.
                btnList.Add(new MessageBox.Button(ResourceHelper.Text("COM_STR_SETUP"), OnDisclaimerOkSelected));
                btnList.Add(new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.Cancel), null));
                string strTitle, strMessage;
                strTitle = ResourceCommon.Text(ResourceCommon.TextType.TermAndPolish);
                strMessage = ResourceCommon.Text(ResourceCommon.TextType.AgreeTerms);
                var msgbox = new MessageBox(strTitle, strMessage, btnList, 0, DimType.ThreeDepth);
                msgbox.Show();
            }
            return true;
        }

        private static bool ShowSSOWarningMessage(string appId, bool force)
        {
            // Unless forced, only the search app is checked.
            if (!force)
            {
                if (appId != "com.quavilor.tv.searchall")
                {
                    return false;
                }
            }

            // The prompt is needed only when login is enforced and the user is not signed in.
            if (!SsoUtil.CheckEnforceLogin())
            {
                return false;
            }

            if (SsoUtil.IsLogin())
            {
                return false;
            }

            // If accounts already exist on the device, the account app opens directly instead of
            // the sign-in box.
            if (SsoUtil.GetAccountCount() > 0)
            {
                LaunchCSAccount();
                return true;
            }

            var btnList = new global::System.Collections.Generic.List<MessageBox.Button> { new MessageBox.Button(ResourceCommon.Text(ResourceCommon.TextType.SignIn), OnSignInOkSelected) };
            string strTitle, strMessage, strDescription1, strDescription2;
            strTitle = (ResourceCommon.Text(ResourceCommon.TextType.GetServicesFeatures) ?? "");
            strMessage = (ResourceCommon.Text(ResourceCommon.TextType.ContentSmartHub) ?? "");
            strDescription1 = (ResourceCommon.Text(ResourceCommon.TextType.AppAvailMsg) ?? "");
            // The second description stays empty, unlike the disclaimer box.
            strDescription2 = "";

            var msgbox = new MessageBox(strTitle, strMessage, btnList, 0, DimType.ThreeDepth);
            msgbox.SetType(MessageBox.MsgType.MsgAppsDescription);

            string img_path = ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "account_img_nudge_popup.9.webp");
            FSLogger.InfoC("GetResourcePath: img_path [%s1]", img_path);
            msgbox.SetImage(img_path);

            var descriptionList = new List<string> { strDescription1, strDescription2 };
            msgbox.SetExtraContents(descriptionList);

            msgbox.Show();

            return true;
        }

        private static void OnDisclaimerOkSelected()
        {
            FSLogger.Info("");
            // Opens disclaimer setup in SmartHubSetup mode; the other arguments are null.
            Singleton<Disclaimer>.GetInstance().Launch(Disclaimer.LaunchType.SmartHubSetup, null, null, null);
        }

        private static void OnSignInOkSelected()
        {
            FSLogger.DebugC("");
            // Shows no message box of its own and opens the account app with no reply callback.
            LaunchCSAccount();
        }

        private static void LaunchCSAccount(AppControlReplyCallback appControlReplyCallback = null)
        {
            FSLogger.DebugC("");
            var appLaunch = new DownloadableApplications.AppLaunch();
            var packageId = "com.quavilor.tv.CSAccount";
            var appControl = new AppControl();
            // At most three launch attempts are made.
            int retryLimit = 3;

            while (retryLimit > 0)
            {
                try
                {
                    // The counter drops before each try, so the logged retry value is the number
                    // of tries left: 2, 1, then 0.
                    --retryLimit;
                    FSLogger.InfoC("Launch CSAccount App !!");
                    appControl.ApplicationId = packageId;
                    AppControl.SendLaunchRequest(appControl, appControlReplyCallback);
                }
                catch (TimeoutException e)
                {
                    FSLogger.ErrorC(e.Message + " retry:%d1", retryLimit);
                    // Only timeouts and rejected launches are retried; reaching the break means
                    // success or an error that is not retried.
                    continue;
                }
                catch (Tizen.Applications.Exceptions.LaunchRejectedException ex)
                {
                    FSLogger.ErrorC(ex.Message + " retry:%d1", retryLimit);
                    continue;
                }
                catch (Tizen.Applications.Exceptions.AppNotFoundException)
                {
                    // A missing account app shows the not-ready message, then the loop stops.
                    ShowMsgSourceServiceNotReady();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                break;
            }
        }
    }
}
