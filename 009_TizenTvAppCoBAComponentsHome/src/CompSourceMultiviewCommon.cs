/*
 * Collects multiview helpers: cached device feature flags, live multiview status checks, and the
 * path that turns a chosen source into a multiview launch. LaunchMultiScreenForSero builds a
 * string map from a source's stored info and hands it to LaunchMultiScreenForSourceChange. That
 * method serializes the map to JSON and then takes one of two paths. Running as the multiscreen
 * package, it launches the viewer or USB camera app directly on the focused screen position;
 * otherwise it asks the multiview launcher to start and reacts to the result. On an HDMI conflict
 * the JSON is kept in SourceData, so the Launch button of the follow-up message box can force the
 * launch through OnLaunch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.ScreenOnScreen;
using Tizen.TV.ScreenOnScreen.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System;
using Config = Tizen.TV.System.Config;
using Tizen.TV.System.DeviceTracker;
using MVLaunchData = Tizen.TV.ScreenOnScreen.MVLaunchData;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class CompSourceMultiviewCommon
    {
        private static readonly string FMS_MULTIVIEW_SUPPORT = "com.quavilor/featureconf/multiview.support";
        /// <summary>
        /// Cache for IsSupportMultiView: null means not yet read, and a failed read leaves it null
        /// so the next access retries.
        /// </summary>
        private static bool? isSupportMultiView = null;

        private static readonly string FMS_4HDMI_MULTIVIEW_SUPPORT = "com.quavilor/featureconf/4hdmi_multiview.support";
        /// <summary>
        /// Cache for IsSupport4HdmiMultiView, with the same null-means-unread rule.
        /// </summary>
        private static bool? isSupport4HdmiMultiView = null;

        /// <summary>
        /// Returned by GetLaunchAppIDbySourceType for every source type except USBCAM. It is the
        /// one target launched through LaunchTVViewerAppWithSourceInfo instead of AppLauncher.
        /// </summary>
        private static readonly string DefaultTVViewerAppID = "org.tizen.tv-viewer";
        /// <summary>
        /// Target for USBCAM sources; it is checked for installation before any launch.
        /// </summary>
        private static readonly string UsbCamAppID = "com.quavilor.tv.UsbCameraApp";

        // VDFMS
        private static readonly string VDFMS_TV_HDMI_SEPARATION_SUPPORT = "com.quavilor/featureconf/multiview.tv_hdmi_seperation_support";

        /// <summary>
        /// Cache for IsTvHdmiSeparationSupport, with the same null-means-unread rule as the other
        /// flags.
        /// </summary>
        private static bool? isTvHdmiSeparationSupport = null;

        /// <summary>
        /// Request to set Media focused
        /// </summary>
        public static void RequestToSetFocusedVSID(string appID)
        {
            // Does nothing on devices without multiview support.
            if (IsSupportMultiView)
            {
                using (CheckTime check = new CheckTime($"RequestToSetFocusedVSID : [{appID}]"))
                {
                    // Reads the focused position first, then requests that the given app be
                    // allocated to it.
                    MVInfo.MVScreenPosition mvScreenPosition = Singleton<AppAllocator>.GetInstance().GetFocusedScreenPosition();
                    Singleton<AppAllocator>.GetInstance().AllocRequest(mvScreenPosition, appID);
                    FSLogger.InfoC("AllocRequest APPID : {0}, MVScreenPosition : {1}", appID, mvScreenPosition);
                }
            }
        }

        /// <summary>
        /// Treats instanceID as a '+'-separated list and returns true only when one part equals
        /// feature exactly. For example, "a+b" with "b" gives true, while "ab" with "b" gives
        /// false. A null or empty argument returns false.
        /// </summary>
        public static bool HasSupportFeature(string instanceID, string feature)
        {
            bool retVal = false;

            if (!string.IsNullOrEmpty(instanceID) && !string.IsNullOrEmpty(feature))
            {
                try
                {
                    string[] instanceIDArr = instanceID.Split('+');
                    // Case-sensitive whole-token match; an empty token, as in "a++b", never
                    // matches because feature is non-empty here.
                    retVal = instanceIDArr.Any(item => item == feature);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("[MVP] Exception: {0}", e.Message);
                }
            }

            return retVal;
        }

        public static bool IsSupportMultiView
        {
            get
            {
                // Only a successful read is cached; after that the value is returned without
                // touching system info.
                if (isSupportMultiView == null)
                {
                    try
                    {
                        isSupportMultiView = Config.system_info.GetCustomBoolean(FMS_MULTIVIEW_SUPPORT);
                        FSLogger.DebugC($"[{FMS_MULTIVIEW_SUPPORT}|{(isSupportMultiView == true? "T" : "F")}]");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC($"Exception:[{FMS_MULTIVIEW_SUPPORT}] - {e.Message}");
                        // Returns false without caching, so a later access tries the read again.
                        return false;
                    }
                }

                return (bool)isSupportMultiView;
            }
        }

        /// <summary>Whether the TV shows more than one screen now.</summary>
        public static bool IsMultiViewOn => Singleton<MultiviewMonitor>.GetInstance().State != MultiviewState.STATE_SINGLE;

        /// <summary>
        /// Unlike the support flags, this is read from config on each access. It is false when
        /// multiview is unsupported, when the value is missing, or when the value is anything but
        /// exactly "ON".
        /// </summary>
        public static bool IsMultiViewSetupOn
        {
            get
            {
                if (IsSupportMultiView)
                {
                    try
                    {
                        string multiViewSetupStatus = "";
                        FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey._multiview_setup_status, out multiViewSetupStatus);
                        FSLogger.DebugC("multiViewSetupStatus : " + multiViewSetupStatus);
                        if (!string.IsNullOrEmpty(multiViewSetupStatus) && multiViewSetupStatus.Equals("ON"))
                        {
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        // Config read failures are logged and treated as off.
                        FSLogger.ErrorC("Exception: " + e.Message);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Cached the same way as IsSupportMultiView: null until a read succeeds, and false without
        /// caching when the read throws.
        /// </summary>
        public static bool IsSupport4HdmiMultiView
        {
            get
            {
                if (isSupport4HdmiMultiView == null)
                {
                    try
                    {
                        isSupport4HdmiMultiView = Config.system_info.GetCustomBoolean(FMS_4HDMI_MULTIVIEW_SUPPORT);
                        FSLogger.DebugC($"[{FMS_4HDMI_MULTIVIEW_SUPPORT}|{(isSupport4HdmiMultiView == true? "T" : "F")}]");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC($"Exception:[{FMS_4HDMI_MULTIVIEW_SUPPORT}] - {e.Message}");
                        return false;
                    }
                }

                return (bool)isSupport4HdmiMultiView;
            }
        }

        /// <summary>
        /// Same pattern as IsMultiViewSetupOn, but gated by the 4-HDMI feature flag and reading the
        /// multi view status key; it is true only for an exact "ON".
        /// </summary>
        public static bool IsMultiHdmiOn
        {
            get
            {
                if (IsSupport4HdmiMultiView)
                {
                    try
                    {
                        string multiViewSetupStatus = "";
                        FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey._mled_multi_view_status, out multiViewSetupStatus);
                        FSLogger.DebugC("mledMultiViewStatus : " + multiViewSetupStatus);
                        if (!string.IsNullOrEmpty(multiViewSetupStatus) && multiViewSetupStatus.Equals("ON"))
                        {
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception: " + e.Message);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns false only when the source lookup yields null. True means a launch was
        /// attempted, because LaunchMultiScreenForSourceChange returns nothing and logs its own
        /// failures.
        /// </summary>
        public static bool LaunchMultiScreenForSero(string sourceID)
        {
            SourceInfo sourceInfo;

            SourceManager.GetInstance().GetSourceInfo(sourceID, out sourceInfo);

            if (sourceInfo != null)
            {
                // change_source and mbrIndex carry the enum values as decimal strings. sourceName
                // prefers the edited name and falls back to the detected one only when EditName is
                // null, not when it is empty.
                var launchData = new Dictionary<string, string>() {
                    { "change_source" , ((int)sourceInfo.SourceType).ToString() },
                    { "sourceName" , sourceInfo.EditName ?? sourceInfo.DetectedName} ,
                    { "sourceIcon", sourceInfo.IconPath },
                    { "mbrIndex", ((int)sourceInfo.MbrActivityIndex).ToString() },
                    { "uniqueKey", sourceInfo.UniqueKey }
                };

                LaunchMultiScreenForSourceChange(launchData);
                return true;
            }
            else
            {
                FSLogger.ErrorC($"[{sourceID}] source info is null");
            }
            return false;
        }

        /// <summary>
        /// Expects a "change_source" key holding an integer SourceType; a missing key or
        /// non-numeric value throws inside the try and is only logged. The map is changed in place,
        /// so the caller's dictionary loses "__K_RELOCATE_BELOW".
        /// </summary>
        public static void LaunchMultiScreenForSourceChange(Dictionary<string, string> launchData)
        {
            FSLogger.ErrorC("[MVP] Launch Start");

            try
            {
                int sourceType = Convert.ToInt32(launchData["change_source"]);
                string targetApp = GetLaunchAppIDbySourceType(sourceType);

                // A USB camera source whose app is absent stops here with a retry message and
                // launches nothing.
                if (targetApp.Equals(UsbCamAppID) && !CommonApp.IsInstalled(UsbCamAppID))
                {
                    FSLogger.ErrorC("[MVP] UsbCamApp was not installed!");

                    Globals.ShowUpdatingTryAgainMessage();
                    return;
                }

                // Dropped before serialization so it is not carried in the JSON; removing an
                // absent key just returns false.
                launchData.Remove("__K_RELOCATE_BELOW");

                foreach (var kvp in launchData)
                {
                    FSLogger.ErrorC($"[MVP] {kvp.Key}|{kvp.Value}");
                }

                // The same JSON feeds three consumers: the typed source info for the viewer, the
                // LaunchData entry of convertData, and the multiview launcher.
                string launchDataJson = JsonMap.Serialize(launchData);
                var mvLaunchSourceInfo = JsonMap.Deserialize<MVLaunchData.MVLaunchSourceInfo>(launchDataJson);

                // Extra launch arguments, used only on the direct-launch path.
                var convertData = new Dictionary<string, string>()
                {
                    { "LaunchBy", "SourcesPreview" },
                    { "LaunchData", launchDataJson }
                };

                string targetAppID = Globals.APP_ID_MULTISCREEN;
                // Inside the multiscreen package, the target becomes the source's own app instead
                // of the multiscreen app.
                if (DB.PACKAGE_NAME == Globals.APP_ID_MULTISCREEN)
                {
                    targetAppID = targetApp;

                    // USB camera launches get no multiview_mode or called_app entries.
                    if (sourceType == (int)(SourceType.USBCAM))
                    {
                        FSLogger.ErrorC("[MVP] Launch UsbCam");
                    }
                    else
                    {
                        // The mode is the SourceType name in lower case. A name of "tv" is split
                        // by the shown name: sourceName "TV" gives "rf", and any other name gives
                        // "tvplus". That lookup throws if sourceName is absent.
                        string mode = ((SourceType)sourceType).ToString().ToLowerInvariant();
                        if (mode == "tv")
                        {
                            mode = (launchData["sourceName"] == "TV") ? "rf" : "tvplus";
                        }

                        convertData.Add("multiview_mode", mode);
                        convertData.Add("called_app", "multiview");
                    }

                    // Position read here only for the log; the allocation below reads it again.
                    MVInfo.MVScreenPosition mvScreenPosition = Singleton<AppAllocator>.GetInstance().GetFocusedScreenPosition();
                    FSLogger.InfoC("[MVP] AllocRequest APPID : {0}, MVScreenPosition : {1}", targetAppID, mvScreenPosition);
                    foreach (var kvp in convertData)
                    {
                        FSLogger.ErrorC($"[MVP] converted data : {kvp.Key}|{kvp.Value}");
                    }
                }

                // Same condition as above: the multiscreen package launches directly, and any
                // other package goes through the multiview launcher.
                if (DB.PACKAGE_NAME == Globals.APP_ID_MULTISCREEN)
                {
                    MVInfo.MVScreenPosition mvScreenPosition = Singleton<AppAllocator>.GetInstance().GetFocusedScreenPosition();
                    // The viewer gets the typed source info and is not allocated here; other apps
                    // are allocated to the focused position, then launched with convertData.
                    if (targetAppID.Equals(DefaultTVViewerAppID))
                    {
                        MVLaunchData.MVLauncher.LaunchTVViewerAppWithSourceInfo(mvScreenPosition, mvLaunchSourceInfo);
                    }
                    else
                    {
                        Singleton<AppAllocator>.GetInstance().AllocRequest(mvScreenPosition, targetAppID);
                        AppLauncher.LaunchApp(targetAppID, convertData);
                    }
                }
                else
                {
                    // Results other than the three handled below are only logged.
                    MVLaunchData.MVLaunchResult result = MVLaunchData.MVLauncher.LaunchMultiView(MVLaunchData.MVLaunchBy.SourcesPreview, launchDataJson);
                    FSLogger.InfoC("[MVP] LaunchResult : {0}", result);
                    FSLogger.InfoC("[MVP] LaunchData : {0}", launchDataJson);

                    switch (result)
                    {
                        // Shows a toast built from three resource strings, the first used as a
                        // format for the other two.
                        case MVLaunchData.MVLaunchResult.NeedToCheckSettings:
                            string message = string.Format(ResourceSource.GetText(ResourceSource.TextType.TV_SID_ACC_MIX_CAOCT_FUNCTION_NOT_AVAIL_USING_KR_MULTIVIEW),
                                ResourceSource.GetText(ResourceSource.TextType.TV_SID_MULTI_VIEW_NAME_KR_REMOTE),
                                ResourceSource.GetText(ResourceSource.TextType.TV_SID_SETTINGS_CCJUL_MAGNIFICATION));
                            ToastPopup toastPopup = new ToastPopup(message);
                            toastPopup.Show();

                            break;
                        case MVLaunchData.MVLaunchResult.HdmiConflict:
                            // Keeps the JSON so OnLaunch can force the launch if the user
                            // confirms.
                            SourceData.GetInstance().LaunchData = launchDataJson;
                            ShowMsgMultiViewNotSupported();

                            break;
                        case MVLaunchData.MVLaunchResult.Success:
                            // Marks the multiview layer as selected and reports the launch start
                            // to the scenario tracker.
                            SourceData.GetInstance().IsSelectedMSLayer = true;
                            ScenarioTracker.MultiViewLaunchStartCall();

                            break;
                    }
                }

                FSLogger.CheckTimeC("[MVP] Launch END");
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[MVP] Exception: " + e.Message);
            }
        }

        /// <summary>
        /// Offers to launch multiview anyway: Launch calls OnLaunch and Cancel only logs. The body
        /// text depends on CompSourceCommon.IsSupportAoT, with the multiview name as its argument,
        /// and the title is empty.
        /// </summary>
        private static void ShowMsgMultiViewNotSupported()
        {
            FSLogger.DebugC("[MVP] ShowMsgMultiViewNotSupported");

            List<MessageBox.Button> buttonList = new List<MessageBox.Button>();
            buttonList.Add(new MessageBox.Button(ResourceSource.GetText(ResourceSource.TextType.TV_SID_MULTIVIEW_CAOCT_LAUNCH), new MessageBox.Button.ButtonSelectHandler(OnLaunch)));
            buttonList.Add(new MessageBox.Button(ResourceSource.GetText(ResourceSource.TextType.Cancel), new MessageBox.Button.ButtonSelectHandler(OnCancel)));

            string multiviewStr = ResourceSource.GetText(ResourceSource.TextType.TV_SID_MULTI_VIEW_NAME_KR_REMOTE);
            string message = CompSourceCommon.IsSupportAoT ? string.Format(ResourceSource.GetText(ResourceSource.TextType.TV_SID_MVIEW_MIX_CANOV_CURRENT_FUNCTION_UNAVAIL_APP_INSTEAD), multiviewStr) : string.Format(ResourceSource.GetText(ResourceSource.TextType.TV_SID_CHI_HOME_MIX_CCJJUL_CURRENT_FUNCTION_UNAVAIL_INSTEAD), multiviewStr);
            MessageBox messageBox = new MessageBox("", message, buttonList);
            messageBox.Show();
        }

        private static void OnLaunch()
        {
            // Acts only when a conflicting launch left its JSON in SourceData.
            if (!string.IsNullOrEmpty(SourceData.GetInstance().LaunchData))
            {
                FSLogger.DebugC("[MVP] Launch Multiview");
                try
                {
                    MVLaunchData.MVLauncher.ForceToLaunchMultiView(MVLaunchData.MVLaunchBy.SourcesPreview, SourceData.GetInstance().LaunchData);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("[MVP] Exception: " + e.Message);
                }
                // Set after the try, so it is set even when the forced launch throws.
                SourceData.GetInstance().IsSelectedMSLayer = true;
            }
        }

        private static void OnCancel()
        {
            FSLogger.DebugC("[MVP] Cancel Multiview");
        }

        /// <summary>
        /// USBCAM maps to the USB camera app; every other value, unknown numbers included, maps to
        /// the default viewer.
        /// </summary>
        private static string GetLaunchAppIDbySourceType(int sourceType)
        {
            string appID = DefaultTVViewerAppID;

            if (sourceType == (int)SourceType.USBCAM)
            {
                appID = UsbCamAppID;
            }

            return appID;
        }

        /// <summary>
        /// Cached like the other feature flags, but it logs its value on every access, not only on
        /// the first read.
        /// </summary>
        public static bool IsTvHdmiSeparationSupport
        {
            get
            {
                if (isTvHdmiSeparationSupport == null)
                {
                    try
                    {
                        isTvHdmiSeparationSupport = Config.system_info.GetCustomBoolean(VDFMS_TV_HDMI_SEPARATION_SUPPORT);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("[MVP] Fail to get \'{0}\'. error {1}", VDFMS_TV_HDMI_SEPARATION_SUPPORT, e.Message);
                        return false;
                    }
                }
                FSLogger.ErrorC("[MVP] {0} is {1}", VDFMS_TV_HDMI_SEPARATION_SUPPORT, isTvHdmiSeparationSupport == true ? "T" : "F");

                return (bool)isTvHdmiSeparationSupport;
            }
        }
    }
}
