/*
 * Groups static helpers that query system state from vconf keys, and holds flags shared across the
 * app such as exit, loading and Wi-Fi status. The foreground app IDs are re-read from vconf on
 * every access. Power-off handling is set up through RegisterHideEventHandlers, which consults
 * /proc/uptime and subscribes to background standby at most once per process. A later standby
 * event then requests an exit unless IsExit is already true.
 */
using System;
using System.IO;
using System.Globalization;
using Tizen.TV.System;
using Tizen.TV.System.Manager;
using Log = Tizen.TV.Logger.Log;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal class CheckApi
    {
        public static bool IsExit = false;
        public static bool IsSettingFirstTimeTts { get; set; } = false;
        public static string WifiStatus { get; set; } = "none";
        public static bool IsLoadingFinished { get; set; } = false;
        public static bool IsDelayFirstEntryBG { get; set; } = true;

        /// <summary>
        /// Re-read from vconf and logged on every access; nothing is cached.
        /// </summary>
        public static string CurrentFullAppId
        {
            get
            {
                string currentApp = Vconf.GetString("memory/appfw/current_fullscreen_appid");
                CommLogger.Error("currentApp: " + currentApp);
                return currentApp;
            }
        }

        public static string CurrentPartialAppId
        {
            get
            {
                string currentApp = Vconf.GetString("memory/appfw/current_partial_appid");
                CommLogger.Error("currentApp: " + currentApp);
                return currentApp;
            }
        }


        private static bool IsRegisterCallBack = false;

        /// <summary>
        /// Registration is skipped during the first 70 seconds of uptime. IsRegisterCallBack is set
        /// only when registering, so a call made after that window can still subscribe.
        /// </summary>
        public static void RegisterHideEventHandlers()
        {
            if (!CheckUpTimeIsColdBoot())
            {
                if (!IsRegisterCallBack)
                {
                    RegisterPowerEventHandler();
                    IsRegisterCallBack = true;
                }
            }
        }

        /// <summary>
        /// The first field of /proc/uptime is seconds since boot: "65.32 120.50" parses to 65.32,
        /// which is at most 70, so this returns true. Read or parse errors return false, which lets
        /// registration proceed.
        /// </summary>
        private static bool CheckUpTimeIsColdBoot()
        {
            using (StreamReader stream = new StreamReader("/proc/uptime"))
            {
                try
                {
                    string text = stream.ReadToEnd();
                    string[] convert_text = text.Split(' ');
                    float total = float.Parse(convert_text[0], NumberStyles.Any, CultureInfo.InvariantCulture);
                    CommLogger.Error($"current uptime {total}");
                    if (total > 70)
                    {
                        CommLogger.Error("more 70 seconds");
                        return false;
                    }
                    return true;
                }
                catch(Exception)
                {
                    CommLogger.Error("Read /proc/uptime - fail");
                    return false;
                }
            }
        }

        private static void RegisterPowerEventHandler()
        {
            CommLogger.Error("[PERFORMANCE_TEST] RegisterPowerEventHandler START");
            EventHandler <PowerOffEventArgs> handler = null;
            handler = (object sender, PowerOffEventArgs args) =>
            {
                CommLogger.Info($"Poweroff reason is: {args.Reason},IsExit {IsExit}");
                // Only while IsExit is false does standby write pad show value 2 and request an
                // exit with the generic reason.
                if (!IsExit)
                {
                    SetPadShowVconf(2);
                    EventMgr.Instance.OnPlayExitEvent(ResourceDef.EXIT_REASON_ETC);
                }
            };

            Deviced.EnteredBackGroundStandby += handler;
            CommLogger.Error("[PERFORMANCE_TEST] RegisterPowerEventHandler END");
        }
        
        public static bool CheckDuringPnp()
        {
            string wizard_mode = Vconf.GetString("memory/wizard/wizard_mode");
            if ("PNP_SETUP" == wizard_mode)
            {
                CommLogger.Error("During PNP. Skip to launch 123 or TTS.");
                return true;
            }
            return false;
        }
        public static void SetPadShowVconf(int value){
        }

        /// <summary>
        /// The partial app ID is read only if the full-screen ID does not match; each read logs.
        /// </summary>
        public static bool CheckFocusedApp(string appName)
        {
            if (appName == CurrentFullAppId)
            {
                return true;
            }
            else if (appName == CurrentPartialAppId)
            {
                return true;
            }
            return false;
        }

        /*wifi/ethernet*/
        public static string GetNetWorkType()
        {
            return Vconf.GetString("db/menu/network/network_type");
        }

        public static int GetNetWorkStatus()
        {
            int ret = -1;
            // The value is returned even when the read reports a nonzero error code; the failure
            // is only logged at debug level.
            ret = Vconf.GetInt("memory/dnet/status", out int get_value);
            if (ret != 0)
            {
                CommLogger.Debug("[VCONF] " + "memory/dnet/status" + " failed." + "[VCONF]");
            }
            return get_value;
        }

        /// <summary>
        /// Wi-Fi status is derived from the icon path's name, so a path containing
        /// "34_network_Connected" gives "On". On a wired network, or with an unrecognised path, it
        /// stays "none".
        /// </summary>
        public static void SetWifiStatus(string path)
        {
            // set default none
            WifiStatus = "none";

            if ("Wired" != GetNetWorkType())
            {
                if (path.Contains("36_network_Disconnected")) {
                    WifiStatus = "Disconnected";
                } else if(path.Contains("34_network_Connected")) {
                    WifiStatus = "On";
                } else if (path.Contains("140_wifi_Off")) {
                    WifiStatus = "Off";
                } else {
                   CommLogger.Error($"Unknown wifi status path: {path}");
                }
            }
        }

        /// <summary>
        /// The view type is ignored; every type maps to the same settings file.
        /// </summary>
        public static string GetFileType(ViewTypes.ViewType type)
        {
           return ResourceDef.FILE_SETTING;
        }

        public static void MarkAppReady(bool isReady)
        {
            // Written asynchronously as "ready" or "none".
            Vconf.SetStringAsync("memory/quick_setting_app/state_to_launch", isReady ? "ready" : "none");
        }
    }
}
