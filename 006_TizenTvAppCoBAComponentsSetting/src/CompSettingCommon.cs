/*
 * Holds static helpers the settings component uses to read device and broadcast state, show
 * popups, and launch the settings or first-screen apps with payloads. State reads go through
 * FSConfigAdapter, Vconf and the TV service API. A launch builds a string dictionary, which
 * AddLaunchReturnParam extends with a relocate key while ShowState is set, and hands it to an app
 * launcher. The energy-regulation and B2B feature flags are read from system info once and cached
 * in nullable fields. A JSON UI cache keyed by id is loaded lazily under cacheLock, updated on a
 * worker task, and written to disk by a background thread that a semaphore wakes; Dispose stops
 * that thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Tizen.TV.Accessory.Usbsound;
using Tizen.TV.Application;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Connectivity.ExternalSpeaker;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Network.Speaker;
using SoundAccessory = Tizen.TV.Accessory.Usbsound;
using ExternalSpeaker = Tizen.TV.Connectivity.ExternalSpeaker;
using Tizen.Applications;
using Config = Tizen.TV.System.Config;
using Tizen.Applications.Exceptions;
using Tizen.TV.System;
using Tizen.TV.System.Boost;
using System.Threading;
using System.Text.Json;
using Tizen.TV.Service.Settings;
using System.Text.Json.Nodes;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// All members are static, so the flags, the boost object and the JSON cache below are shared
    /// process-wide by every caller.
    /// </summary>
    public sealed class CompSettingCommon
    {
        /// show status flag for content change
        public static bool ShowState = false;
        /// force update flag for peer request
        public static bool ForceEnableUpdate = false;
        /// Name of view popup process
        public static readonly string PROCESS_NAME = "com.quavilor.tv.home.sidebar";
        /// <summary>
        /// Returned by GetProcessName on Eden-profile signage devices, so it becomes the relocate
        /// target in launch payloads there.
        /// </summary>
        public static readonly string SIGNAGE_HOME = "com.quavilor.ep.signagehome";
        public static readonly string VCONF_HOME_SETTING_CHANGED = "memory/eden/home_setting_changed";

        /// <summary>
        /// Tri-state cache for FlagEnergyRegulation: null means not read yet, and after the first
        /// successful read it keeps that value for the rest of the process.
        /// </summary>
        private static bool? isEnergyRegulation = null;
        /// <summary>
        /// Created by the first BoostRequestByAppId call and reused by every later request.
        /// </summary>
        private static Tizen.TV.System.Boost.Boost? boost = null;

        /// <summary>
        /// Chooses the payload key that LaunchSettingApp(string, ...) puts the menu value under:
        /// Below uses "type" and any other value uses "menuitem".
        /// </summary>
        public enum RelocateType
        {
            Below = 0,
            None = 1,
        }

        /// <summary>
        /// Picks the app id that AddLaunchReturnParam sends as the __K_RELOCATE_BELOW value. On the
        /// Eden profile, signage devices get SIGNAGE_HOME and other devices get a fixed app id.
        /// Outside that profile the running package name DB.PACKAGE_NAME is returned.
        /// </summary>
        public static string GetProcessName()
        {
            if (FSSystemProperty.IsEdenProfile)
            {
                if (FSSystemProperty.IsSignage)
                {
                    return SIGNAGE_HOME;
                }
                else
                {
                    return "com.quavilor.tv.csfs";
                }
            }
            else
            {
                return DB.PACKAGE_NAME;
            }
        }

        /// <summary>
        /// Both conditions must hold: a nonzero foreground state and a current package equal to
        /// PROCESS_NAME. For example, state 1 read from any other package still gives false.
        /// </summary>
        public static bool IsCSFSOnScreen()
        {
            int isCSFSOnForeground;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.IsCSFSForegroundState, out isCSFSOnForeground);
            return isCSFSOnForeground != 0 && DB.PACKAGE_NAME == CompSettingCommon.PROCESS_NAME;
        }

        /// <summary>
        /// A nonzero return from Vconf.GetInt counts as a failed read, and the method then reports
        /// false without looking at the value.
        /// </summary>
        public static bool IsVirtualRemoteOn()
        {
            if (Vconf.GetInt("memory/function-osd/number_pad_show", out int numberpadState) != 0)
            {
                return false;
            }

            FSLogger.DebugC($"state: {numberpadState}, DB.PACKAGE_NAME: {DB.PACKAGE_NAME}");
            // True only when the value is exactly 1 and only outside the PROCESS_NAME process, so
            // inside that process this returns false whatever the key holds.
            return numberpadState == 1 && DB.PACKAGE_NAME != CompSettingCommon.PROCESS_NAME;
        }

        public static bool QuickSettingShowState()
        {
            // return true if show state is true or force enable update is true or mobile select event is true
            return ShowState || ForceEnableUpdate || CompSettingMobileManager.GetInstance().IsMobileSelectEvent();
        }

        /// <summary>
        /// Uses (Source)(-1) as a "no source" marker. It comes back when the TV service reports
        /// itself terminated, when any call throws (logged), or when GetCurrentSourceInfo leaves
        /// the initial value untouched. Callers should compare against that value rather than
        /// assume a named enum member.
        /// </summary>
        public static Source CurrentSource()
        {
            try
            {
                // The using var scopes this object to the try block, so it is disposed on every
                // exit path, including the early return and thrown exceptions.
                using var checkTime = new CheckDeadlock("Check Current Source");

                Source currentSource = (Source)(-1);
                IServiceUtility serviceUtility = TVServiceAPI.Instance().CreateServiceUtility();
                bool isTvsTerminated = false;
                // Checked before the source control is created, so no source query is made against
                // a terminated service.
                serviceUtility.IsTvsTerminated(ref isTvsTerminated);
                if (isTvsTerminated)
                {
                    return currentSource;
                }

                using ISourceControl sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0);
                sourceControl.GetCurrentSourceInfo(ref currentSource);

                FSLogger.InfoC($"currentSource: {currentSource}");
                return currentSource;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return (Source)(-1);
        }

        /// <summary>
        /// Reports quick setting as available unless multiscreen is active, judged in two steps.
        /// The on/off string "ON" returns false at once. Otherwise an empty info string returns
        /// true, and JSON info whose "mode" field reads "on" returns false.
        /// </summary>
        public static bool IsQuickSetting()
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MULTISCREEN_ONOFF, out string multiscreenState);

            // The comparison is exact and case-sensitive, so a lowercase "on" here does not count;
            // only the JSON mode check below uses lowercase.
            if (multiscreenState == "ON")
            {
                return false;
            }

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MULTISCREEN_INFO, out string multiscreenInfo);
            if (string.IsNullOrEmpty(multiscreenInfo))
            {
                return true;
            }

            FSLogger.DebugC($"multiscreenInfo: {multiscreenInfo}");

            // Example: {"mode":"on"} returns false, while {"mode":"off"} or an object without a
            // mode field falls through to true.
            JsonNode? node = JsonNode.Parse(multiscreenInfo);

            if (node["mode"] != null && node["mode"].ToString() == "on")
            {
                FSLogger.InfoC("multiscreen type is on");

                return false;
            }
            return true;
        }

        public static Profile CurrentSoundProfie()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SYSTEM_IS_MUTE, out int isEarphoneMute);
            Profile soundProfile = Profile.Main;
            if (isEarphoneMute == 1)
            {
                using var util = TVServiceAPI.Instance().CreateUtil();
                Profile masterAudioProfile = Profile.Main;
                int index = -1;
                util.GetMasterAudio(ref masterAudioProfile, ref index);
                FSLogger.DebugC($"masterAudioProfile: {masterAudioProfile}");
                if (masterAudioProfile == Profile.Main)
                {
                    soundProfile = Profile.Main;
                }
            }

            FSLogger.DebugC($"soundProfile: {soundProfile}");
            return soundProfile;
        }

        /// <summary>
        /// Returns 0 when the service data can't be read, because the exception is logged and
        /// swallowed. A caller therefore cannot tell a failure from a service whose id really is 0.
        /// </summary>
        public static ulong CurrentServiceId(Profile profile)
        {
            FSLogger.DebugC($"profile: {profile}");
            ulong currentServiceId = 0;
            try
            {
                using ServiceData serviceData = Singleton<TVServiceManager>.GetInstance().GetCurrentServiceData(profile);
                currentServiceId = serviceData.GetServiceId();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC($"Can't get service ID from TVService {e.Message}");
            }

            FSLogger.DebugC($"currentServiceId: {currentServiceId}");
            return currentServiceId;
        }

        /// <summary>
        /// Goes through ShowToastPopup, so the first screen app is launched before the toast if it
        /// isn't already in the foreground.
        /// </summary>
        public static void ShowDisableMessage()
        {
            ShowToastPopup(ResourceMessage.Text(ResourceMessage.TextType.UnavailableWhileActivatingSIMPLINK));
        }

        /// <summary>
        /// Show Toast PopUP including message string
        /// </summary>
        /// <param name="message">string to display</param>
        public static void ShowToastPopup(string message)
        {
            // Runs before the toast is built and shown. It returns without launching anything when
            // the first screen is already in the foreground.
            LaunchFirstScreen();

            var toastPopup = new Tizen.TV.Service.CoBA.BPI.ToastPopup(message);
            BPIFactory.GetInstance().ShowToastPopup(toastPopup);
        }

        /// <summary>
        /// The first constructor argument is null and the image is set only when imgPath is
        /// non-null, so an empty string still reaches SetImage.
        /// </summary>
        public static void ShowMessageBox(string contents, List<MessageBox.Button> listButtons, string? imgPath = null)
        {
            LaunchFirstScreen();

            MessageBox msgBox = new MessageBox(null, contents, listButtons);
            if (null != imgPath)
            {
                msgBox.SetImage(imgPath);
            }
            msgBox.Show();
        }

        /// <summary>
        /// Skips the launch only when the foreground state reads exactly 1. Any other value,
        /// including a failed read, launches the app id stored under FIRSTSCREEN_APP_ID with
        /// entry_point=settings.
        /// </summary>
        public static void LaunchFirstScreen()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.IsFirstScreenForegroundState, out int isFirstscreenOnForeground);
            if (isFirstscreenOnForeground == 1)
            {
                FSLogger.DebugC($"FirstScreen already foreground. Do not launch");
                return;
            }

            Dictionary<string, string> payLoad = new Dictionary<string, string>();
            payLoad.Add("entry_point", "settings");

            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.FIRSTSCREEN_APP_ID, out string launchApp);
            Tizen.TV.Service.CoBA.Core.Util.AppLauncher.LaunchApp(launchApp, payLoad, false);
        }

        /// <summary>
        /// This parameterless launch goes through the private LaunchApp, which also sends a boost
        /// request and adds the Entry and splash keys. The overload below calls AppLauncher
        /// directly and does neither.
        /// </summary>
        public static void LaunchSettingApp()
        {
            // When SETTINGS_WAIT_PAUSE is set, a wait_pause custom key is stored in Vdb before the
            // launch request is built.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.SETTINGS_WAIT_PAUSE, out bool isWaitPause);
            if (isWaitPause)
            {
                Singleton<Vdb>.GetInstance().SetCustomKey("wait_pause", true);
            }
            var payLoad = new Dictionary<string, string>();
            // Key order matters for duplicates: this key and the relocate key are added first, and
            // LaunchApp later adds Entry and, outside Eden, the splash key into the same
            // ExtraData.
            payLoad.Add("__K_EX_FORCE_BOOST", "enable");
            AddLaunchReturnParam(ref payLoad);
            LaunchApp("org.tizen.menu", payLoad);
        }

        /// <summary>
        /// Adds __K_RELOCATE_BELOW with GetProcessName() only while ShowState is true.
        /// Dictionary.Add throws ArgumentException if the caller's payload already holds that key.
        /// </summary>
        public static void AddLaunchReturnParam(ref Dictionary<string, string> payLoad)
        {
            if (ShowState)
            {
                payLoad.Add("__K_RELOCATE_BELOW", GetProcessName());
            }
        }

        /**
         *  EU : Energy regulation 
         */
        public static bool FlagEnergyRegulation
        {
            // Reads the feature key once and caches it in isEnergyRegulation. If the read throws,
            // false is returned and the cache stays null, so the next access tries again.
            get
            {
                try
                {
                    if (isEnergyRegulation == null)
                    {
                        isEnergyRegulation = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/setting.eu_energy_regulation");
                        FSLogger.DebugC($"EnergyRegulation? : {((bool)isEnergyRegulation ? "T" : "F")}");
                    }
                    return (bool)isEnergyRegulation;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return false;
            }
        }

        /// <summary>
        /// Casts the raw KEY_REGION_KIND integer straight to the enum with no range check, so an
        /// unknown number yields an unnamed enum value instead of an error.
        /// </summary>
        internal static Config.SystemInfoRegionE GetSystemRegion()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_REGION_KIND, out int systeminfoRegionInt);

            Config.SystemInfoRegionE systeminfoRegion = (Config.SystemInfoRegionE)systeminfoRegionInt;

            FSLogger.DebugC($"KEY_REGION_KIND: {systeminfoRegionInt} /systemInfoRegion: {systeminfoRegion}");

            return systeminfoRegion;
        }

        /// <summary>
        /// Returns true for the eight regions in the first group. The five named in the second
        /// group and any value not listed fall through to false.
        /// </summary>
        internal static bool FlagIsdbRegion(Config.SystemInfoRegionE systemInfoRegion)
        {
            switch (systemInfoRegion)
            {
                case Config.SystemInfoRegionE.LA:
                case Config.SystemInfoRegionE.CIS:
                case Config.SystemInfoRegionE.OTHEREU:
                case Config.SystemInfoRegionE.SystemInfoRegionIndia:
                case Config.SystemInfoRegionE.AU:
                case Config.SystemInfoRegionE.NZ:
                case Config.SystemInfoRegionE.OTHERAS:
                case Config.SystemInfoRegionE.NORTHAFRICA:
                    return true;

                case Config.SystemInfoRegionE.SACA:
                case Config.SystemInfoRegionE.SystemInfoRegionNA:
                case Config.SystemInfoRegionE.SystemInfoRegionKorea:
                case Config.SystemInfoRegionE.CN:
                case Config.SystemInfoRegionE.SWA:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Reads the region itself instead of taking it as a parameter, and returns true only for
        /// NA, Korea and NA_OTT.
        /// </summary>
        internal static bool FlagATSC()
        {
            var systeminfoRegionInt = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_REGION_KIND, out systeminfoRegionInt);

            Config.SystemInfoRegionE systeminfoRegion = (Config.SystemInfoRegionE)systeminfoRegionInt;

            FSLogger.DebugC($"KEY_REGION_KIND: {systeminfoRegionInt} /systemInfoRegion: {systeminfoRegion}");

            if (Config.SystemInfoRegionE.SystemInfoRegionNA == systeminfoRegion ||
                Config.SystemInfoRegionE.SystemInfoRegionKorea == systeminfoRegion ||
                Config.SystemInfoRegionE.NA_OTT == systeminfoRegion)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the settings service is ready and reports a non-empty child, menuID is rewritten to
        /// the first visible child of that menu. In every other case menuID is kept and pressed is
        /// forced to true. Example: a parent with visible child X makes menuID X and leaves pressed
        /// as it was; a service that isn't ready leaves menuID alone and sets pressed.
        /// </summary>
        private static void GetSubItemId(ref string menuID, ref bool pressed)
        {
            string subItemId = string.Empty;

            if (Settings.FlagServiceReady())
            {
                Settings.GetFirstVisibleSubItemByParentId(menuID, out subItemId);

                FSLogger.DebugC($"First visible : {subItemId}");
                if (!String.IsNullOrEmpty(subItemId))
                {
                    menuID = subItemId;
                    return;
                }
            }
            FSLogger.DebugC("Fail to obtain subItem. Launch settings with pressed param.");
            pressed = true;
        }
        /// <summary>
        /// Launch settings app
        /// </summary>
        /// <param name="value">payLoad value</param>
        public static void LaunchSettingApp(string value, RelocateType relocateType, bool focusOnSubItem = false, bool pressed = false)
        {
            // Builds the payload in a fixed order: menu key, optional launchoption, force-boost
            // key, then the relocate key. This path goes straight to AppLauncher, so no boost
            // request is sent and no Entry or splash keys are added.
            Dictionary<string, string> payLoad = new Dictionary<string, string>();

            // With focusOnSubItem set, value may be replaced by a child id and pressed may become
            // true before either is used below.
            if (focusOnSubItem)
            {
                GetSubItemId(ref value, ref pressed);
            }

            if (relocateType == RelocateType.Below)
            {
                payLoad.Add("type", value);
            }
            else
            {
                payLoad.Add("menuitem", value);
            }

            if (pressed)
            {
                payLoad.Add("launchoption", "pressed");
            }

            payLoad.Add("__K_EX_FORCE_BOOST", "enable");
            AddLaunchReturnParam(ref payLoad);

            Tizen.TV.Service.CoBA.Core.Util.AppLauncher.LaunchApp("org.tizen.menu", payLoad, false);
        }

        /// <summary>
        /// Sends a boost request for appId tagged with this process id. Any failure is logged and
        /// swallowed, so the launch that LaunchApp performs next still goes ahead.
        /// </summary>
        private static void BoostRequestByAppId(string appId)
        {
            try
            {
                FSLogger.InfoC($"BoostRequestByAppId: {appId}");
                boost ??= new Tizen.TV.System.Boost.Boost();

                using Process currentProcess = Process.GetCurrentProcess();
                int pid = currentProcess.Id;

                BoostCsfsInfo info = default;
                info.parent.frameworkType = BoostTypeFramework.BOOST_CSFS;
                info.csfsEvent = BoostCsfsEvent.BOOST_CSFS_EVENT_USER_REQUEST_START;
                info.boostingTimeMs = 0;

                boost.BoostRequestByAppId(appId, pid, out info); // Out info unused value
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Sets Operation when the name is a valid app-control operation and ApplicationId
        /// otherwise. It then copies the payload into ExtraData, adds its own keys, and sends the
        /// request without awaiting the returned task.
        /// </summary>
        private static void LaunchApp(string appName, Dictionary<string, string> payLoad)
        {
            try
            {
                BoostRequestByAppId(appName);

                AppControl appControl = new AppControl();
                if (AppOperation.IsValidOperation(appName))
                {
                    appControl.Operation = appName;
                }
                else
                {
                    appControl.ApplicationId = appName;
                }

                // A null payload is accepted; the request then carries only the keys added below.
                if (payLoad != null)
                {
                    foreach (KeyValuePair<string, string> data in payLoad)
                    {
                        FSLogger.DebugC($"Extra Data key: {data.Key} data: {data.Value}");
                        appControl.ExtraData.Add(data.Key, data.Value);
                    }
                }

                // These keys are added after the caller's payload (which carries the boost key), so a
                // payload holding the same key makes Add throw; that exception is caught and logged
                // below and the launch is skipped.
                appControl.ExtraData.Add("Entry", "s/setting");
                if (!FSSystemProperty.IsEdenProfile)
                {
                    appControl.ExtraData.Add("__K_SPLASH_SCREEN", "LA_UI_VR_TRANSPARENT");
                }

                AppControl.SendLaunchRequestAsync(appControl);
                FSLogger.DebugC($"{appName} launched!");
            }
            catch (LaunchRejectedException reject)
            {
                // This exception seems to be normal
                FSLogger.InfoC($"Launch rejected will be launched by AppControl!: {reject.Message}");
            }
            catch (TimeoutException timeout)
            {
                FSLogger.InfoC($"AppControl TimeoutException: {timeout.Message}");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

#region LanguageCodeText()
        /// <summary>
        /// Maps a language code to its localized display name. Several codes share one name
        /// (DEU/GER, FRA/FRE, HRV/SCR, SCA/SWH, MAY/MSA), and an unmatched code is logged and gets
        /// the UNKNOWN text. The country setting is read up front on every call but is used only
        /// for CHI and CHS.
        /// </summary>
        public static string LanguageCodeText(LanguageCode code)
        {
            FSLogger.DebugC($"LanguageCode : {code}");

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_COUNTRY_SETTING, out int systemInfoCountryInt);

            Config.SystemInfoCountryE systemInfoCountry = (Config.SystemInfoCountryE)systemInfoCountryInt;

            FSLogger.DebugC($"KEY_COUNTRY_SETTING: {systemInfoCountryInt} /systemInfoCountry: {systemInfoCountry}");

            switch (code)
            {
                case LanguageCode.KOR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.KOREAN);

                case LanguageCode.DEU:
                case LanguageCode.GER:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.GERMAN);

                case LanguageCode.ENG:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ENGLISH);

                case LanguageCode.SPA:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SPANISH);

                case LanguageCode.FRA:
                case LanguageCode.FRE:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.FRENCH);

                case LanguageCode.JPN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.JAPANESE);

                // For CHI, the Hong Kong country setting gives the HK Chinese text and every other
                // country gives the generic Chinese text.
                case LanguageCode.CHI:
                    if (Config.SystemInfoCountryE.HK == systemInfoCountry)
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.CHINESE_HK);
                    }
                    return ResourceLanguage.Text(ResourceLanguage.TextType.CHINESE);

                // For CHS, Hong Kong gives the simplified HK text, Taiwan gives the UNKNOWN text,
                // and anything else gives the generic Chinese text, the same as ZHO.
                case LanguageCode.CHS:
                    if (Config.SystemInfoCountryE.HK == systemInfoCountry)
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.SIMPLIFIED_CHINESE_HK);
                    }

                    if (Config.SystemInfoCountryE.TW == systemInfoCountry)
                    {
                        return ResourceLanguage.Text(ResourceLanguage.TextType.UNKNOWN);
                    }
                    return ResourceLanguage.Text(ResourceLanguage.TextType.CHINESE);

                case LanguageCode.ITA:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ITALIAN);

                case LanguageCode.RUS:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.RUSSIAN);

                case LanguageCode.DUT:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.DUTCH);

                case LanguageCode.POR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.PORTUGUESE);

                case LanguageCode.SWE:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SWEDISH);

                case LanguageCode.BUL:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.BULGARIAN);

                case LanguageCode.HRV:
                case LanguageCode.SCR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.CROATIAN);

                case LanguageCode.CZE:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.CZECH);

                case LanguageCode.GRE:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.GREEK);

                case LanguageCode.HUN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.HUNGARIAN);

                case LanguageCode.POL:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.POLISH);

                case LanguageCode.RUM:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ROMANIAN);

                case LanguageCode.TUR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.TURKISH);

                case LanguageCode.DAN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.DANISH);

                case LanguageCode.FIN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.FINNISH);

                case LanguageCode.NOR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.NORWEGIAN);

                case LanguageCode.SRP:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SERBIAN);

                case LanguageCode.CYM:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.WELSH);

                case LanguageCode.GDH:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.GAELIC);

                case LanguageCode.IRI:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.IRISH);

                case LanguageCode.SLK:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SLOVAK);

                case LanguageCode.MAO:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.MAORI);

                case LanguageCode.CMN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.MANDARIN);

                case LanguageCode.YUE:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.CANTONESE);

                case LanguageCode.HIN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.HINDI);

                case LanguageCode.QAA:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.QAA);

                case LanguageCode.QAB:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.QAB);

                case LanguageCode.QAC:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.QAC);

                case LanguageCode.AD:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.AUDIO_DESCRIPTION);

                case LanguageCode.CAT:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.CATALAN);

                case LanguageCode.VAL:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.VALENCIAN);

                case LanguageCode.GLG:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.GALICIAN);

                case LanguageCode.EUS:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.BASQUE);

                case LanguageCode.TAM:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.TAMIL);

                case LanguageCode.YYY:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.YYY);

                case LanguageCode.EST:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ESTONIAN);

                case LanguageCode.ARA:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ARABIC);

                case LanguageCode.THA:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.THAI);

                case LanguageCode.HEB:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.HEBREW);

                case LanguageCode.IND:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.INDONESIAN);

                case LanguageCode.VIE:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.VIETNAMESE);

                case LanguageCode.AFR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.AFRIKAANS);

                case LanguageCode.ZUL:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ZULU);

                case LanguageCode.XHO:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.XHOSA);

                case LanguageCode.YOR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.YORUBA);

                case LanguageCode.IGB:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.IGBO);

                case LanguageCode.HAU:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.HAUSA);

                case LanguageCode.SCA:
                case LanguageCode.SWH:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SWAHILI);

                case LanguageCode.AMH:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.AMHARIC);

                case LanguageCode.LIT:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LITHUANIAN);

                case LanguageCode.LAV:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.LATVIAN);

                case LanguageCode.NBL:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.NDEBELE);

                case LanguageCode.NSO:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.NORTHERN_SOTHO);

                case LanguageCode.SOT:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SOTHO);

                case LanguageCode.SSW:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SWATI);

                case LanguageCode.TSO:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.TSONGA);

                case LanguageCode.TSN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.TSWANA);

                case LanguageCode.VEN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.VENDA);

                case LanguageCode.MUL:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.MULTILINGUAL);

                case LanguageCode.UKR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.UKRAINIAN);

                case LanguageCode.PER:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.PERSIAN);

                case LanguageCode.GAA:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.GA);

                case LanguageCode.NZI:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.NZEMA);

                case LanguageCode.DAG:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.DAGBANI);

                case LanguageCode.BEN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.BENGALI);

                case LanguageCode.TEL:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.TELUGU);

                case LanguageCode.MAR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.MARATHI);

                case LanguageCode.KOK:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.KONKANI);

                case LanguageCode.GUJ:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.GUJARATI);

                case LanguageCode.KAN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.KANNADA);

                case LanguageCode.MAL:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.MALAYALAM);

                case LanguageCode.ORI:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ORIYA);

                case LanguageCode.PAN:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.PUNJABI);

                case LanguageCode.ASM:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ASSAMESE);

                case LanguageCode.SLV:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SLOVENIAN);

                case LanguageCode.AKA:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.AKAN);

                case LanguageCode.TWI:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.TWI);

                case LanguageCode.EWE:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.EWE);

                case LanguageCode.XSM:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.KASEM);

                case LanguageCode.ZHO:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.CHINESE);

                case LanguageCode.MAY:
                case LanguageCode.MSA:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.MALAY);

                case LanguageCode.CODE_888:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.CODE_888);

                case LanguageCode.GOS:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.GOS);

                case LanguageCode.ALB:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.ALBANIAN);

                case LanguageCode.MKD:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.MACEDONIAN);

                case LanguageCode.BOS:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.BOSNIAN);

                case LanguageCode.KAZ:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.KAZAKH);

                case LanguageCode.SMO:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.SAMOAN);

                case LanguageCode.CNR:
                    return ResourceLanguage.Text(ResourceLanguage.TextType.MONTENEGRIN);

                default:
                    FSLogger.DebugC($"Undefiend Code or Wrong type !!!: {code}");
                    return ResourceLanguage.Text(ResourceLanguage.TextType.UNKNOWN);
            }
        }
        #endregion

        /**
        * Json data cache to improve performance
        */

        internal class CacheInfo
        {
            /// <summary>
            /// SetUIJsonCache compares this count with the stored entry's count to decide whether a
            /// disk save is needed. A changed jsons array with the same count replaces the entry in
            /// memory but does not by itself schedule a save.
            /// </summary>
            public int numOfElement
            {
                get;
                set;
            }

            /// <summary>
            /// Default serializer options with no naming policy are used, so these property names
            /// are the field names in the cache file; renaming either one changes the file format.
            /// </summary>
            public string[] jsons
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Constructed with only a parent, and its Update does nothing, so refresh calls on it have
        /// no effect.
        /// </summary>
        internal sealed class CacheElement : Element
        {
            public CacheElement(Entity parent) : base(parent, null)
            {
            }
            public override void Update()
            {
                // No ops
            }
        }


        /// <summary>
        /// The file's first line is the menu language at save time, followed by the indented JSON
        /// dictionary of id to CacheInfo. LoadCache discards the contents when that first line
        /// differs from the current language.
        /// </summary>
        internal static string CacheFile = DB.PATH_DATA + "/.settingCache";
        /// <summary>
        /// Null means not loaded: GetUIJsonCache and SetUIJsonCache load it on demand, and
        /// ClearUIJsonCache and Dispose reset it to null. Every access in this file holds
        /// cacheLock.
        /// </summary>
        internal static Dictionary<string, CacheInfo>? jsonCache = null;
        internal static object cacheLock = new object();
        /// <summary>
        /// Set by Dispose; SaveLater checks it at the top of each loop pass and leaves the loop
        /// when it is true.
        /// </summary>
        static bool escape = false;
        /// <summary>
        /// Created in LoadCache with initial count 0 and maximum 10. Each Release lets SaveLater
        /// run one save pass.
        /// </summary>
        static Semaphore? sem = null;
        static Thread? saveTask = null;
        /// <summary>
        /// While true, a save is already pending, so further updates skip Release until SaveLater
        /// resets the flag under the lock. This keeps the semaphore count from growing with each
        /// update.
        /// </summary>
        static bool needToSave = false;

        /// <summary>
        /// Callers hold cacheLock. The save thread is started on first use, then jsonCache is
        /// filled from the file. A missing file gives an empty dictionary, and so does a language
        /// mismatch on the first line, after ClearUIJsonCache runs.
        /// </summary>
        private static void LoadCache()
        {
            if (saveTask == null)
            {
                // Started before the file is read, so the save thread exists even when no cache
                // file is present yet.
                sem = new Semaphore(0, 10);
                saveTask = new Thread((unused) => SaveLater());
                saveTask.Start();
            }

            jsonCache = new Dictionary<string, CacheInfo>();

            if (!FSFile.Exists(CacheFile))
            {
                return;
            }

            using var reader = new FSStreamReader(CacheFile);
            var language = reader.ReadLine();
            if (!String.Equals(language, Vconf.GetString("db/menu_widget/language")))
            {
                // ClearUIJsonCache takes cacheLock again, which Monitor locks allow on the same
                // thread. It sets jsonCache to null, which is why a fresh dictionary is assigned
                // on the next line.
                ClearUIJsonCache();
                jsonCache = new Dictionary<string, CacheInfo>();
                return;
            }
            string? content = reader.ReadToEnd();
            // Malformed content makes Deserialize throw out of LoadCache. GetUIJsonCache catches
            // and logs that exception and returns null.
            jsonCache = global::System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, CacheInfo>>(content);
        }

        /// <summary>
        /// Returns null inside the PROCESS_NAME process, when the id is absent, or when loading
        /// fails. Otherwise it returns the stored CacheInfo object itself, the same instance the
        /// dictionary holds.
        /// </summary>
        internal static CacheInfo? GetUIJsonCache(string id)
        {
            if (DB.PACKAGE_NAME == PROCESS_NAME)
            {
                return null;
            }

            try
            {
                lock (cacheLock)
                {
                    if (jsonCache == null)
                    {
                        LoadCache();
                    }

                    if (jsonCache.ContainsKey(id))
                    {
                        return jsonCache[id];
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
            return null;
        }

        /// <summary>
        /// Runs on FSParallelThread, so the call returns before the entry is stored, and a
        /// GetUIJsonCache right afterwards may still see the old value. A save is requested only
        /// for a new id or a changed numOfElement. Example: same id with count 3 then 3 replaces
        /// the entry silently; 3 then 4, or a new id, schedules a save.
        /// </summary>
        internal static void SetUIJsonCache(string id, CacheInfo info)
        {
            FSParallelThread.Task((o) =>
            {
                FSLogger.DebugC($"SetUIJsonCache : {id}");

                lock (cacheLock)
                {
                    if (jsonCache == null)
                    {
                        LoadCache();
                    }

                    bool updated = false;
                    if (jsonCache.ContainsKey(id))
                    {
                        CacheInfo ci = jsonCache[id];
                        if (info.numOfElement != ci.numOfElement)
                        {
                            updated = true;
                        }
                        jsonCache[id] = info;
                    }
                    else
                    {
                        updated = true;
                        jsonCache.Add(id, info);
                    }

                    // Release happens only when needToSave goes from false to true, so updates add
                    // at most one pending release at a time.
                    if (updated && !needToSave)
                    {
                        needToSave = true;
                        sem.Release();
                    }
                }
                return null;
            }, null, false, 5000);
        }

        /// <summary>
        /// Loop of the background save thread: it waits on sem, copies the dictionary under
        /// cacheLock, then writes the file outside the lock, so gets and sets are not blocked by
        /// disk I/O. Updates that arrive during a write or the 500 ms sleep are merged into a
        /// single later pass.
        /// </summary>
        private static void SaveLater()
        {
            FSThread.SetName("STSave");
            while (!escape)
            {
                sem.WaitOne();

                Dictionary<string, CacheInfo> jsonCacheClone = null;
                lock (cacheLock)
                {
                    // Cleared before the copy is taken, so an update made after this point
                    // releases the semaphore again and gets its own pass.
                    needToSave = false;

                    if (jsonCache == null || jsonCache.Count == 0)
                    {
                        // continue leaves the lock normally. An unloaded or empty cache writes
                        // nothing, and the loop goes back to WaitOne without sleeping.
                        continue;
                    }
                    // Shallow copy: only the key-to-entry mapping is frozen, and the CacheInfo
                    // objects are still shared with the live dictionary.
                    jsonCacheClone = new Dictionary<string, CacheInfo>(jsonCache);
                }

                try
                {
                    using (var writer = new FSStreamWriter(CacheFile))
                    {
                        // The language is read when the file is written, not when entries were
                        // updated, so the header reflects the setting at save time.
                        var language = Vconf.GetString("db/menu_widget/language");
                        writer.WriteLine(language);

                        var options = new global::System.Text.Json.JsonSerializerOptions { WriteIndented = true };
                        string jsonString = global::System.Text.Json.JsonSerializer.Serialize(jsonCacheClone, options);

                        FSLogger.DebugC($"SetUIJsonCache str : {jsonString}");

                        writer.WriteLine(jsonString);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                global::System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Drops the in-memory cache under cacheLock, so the next get or set reloads it from
        /// CacheFile through LoadCache.
        /// </summary>
        internal static void ClearUIJsonCache()
        {
            lock (cacheLock)
            {
                jsonCache?.Clear();
                jsonCache = null;
                if (global::System.IO.File.Exists(CacheFile + ".1"))
                {
                    global::System.IO.File.Delete(CacheFile + ".1");
                }
                if (global::System.IO.File.Exists(CacheFile + ".2"))
                {
                    global::System.IO.File.Delete(CacheFile + ".2");
                }
            }
        }

        /// <summary>
        /// Clears the cache, sets escape, and releases sem so that a SaveLater blocked in WaitOne
        /// wakes up. It then finds the cache null, skips the write, and leaves the loop on the
        /// escape check, and Join waits for that exit. A write already in progress finishes first.
        /// </summary>
        public static void Dispose()
        {
            lock (cacheLock)
            {
                jsonCache?.Clear();
                jsonCache = null;
            }

            escape = true;
            sem?.Release();
            if (saveTask != null)
            {
                saveTask.Join();
                saveTask = null;
            }
        }


        /*
         *  B2B Support
         */

        private static bool? flagB2BSupport = null;
        /// <summary>
        /// Uses the same read-once pattern as FlagEnergyRegulation, cached in flagB2BSupport. A
        /// read that throws returns false and leaves the cache null, so the next access retries.
        /// </summary>
        public static bool FlagB2BSupport
        {
            get
            {
                try
                {
                    if (flagB2BSupport == null)
                    {
                        flagB2BSupport = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/ep.eden_for_b2btv.support");
                        FSLogger.InfoC($"flagSupportLineOut? : {((bool)flagB2BSupport ? "T" : "F")}");
                    }
                    return (bool)flagB2BSupport;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return false;
            }
        }
    }
}
