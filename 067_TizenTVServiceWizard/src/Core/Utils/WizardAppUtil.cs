/*
 * Provides static helpers for the setup wizard: it reads and writes device settings through vconf
 * keys and Tizen system information, pulls values out of app-control launch data, and records
 * which pages the user visited for KPI logging. The page-tracking helpers share static fields.
 * SetCurrentPageNameForKPI is called on every page change and closes the previous page into a
 * pipe-separated history plus a running duration. SendPageHistoryKPI then closes the last page and
 * sends everything as one log entry. WizardConfigUtil wraps single vconf keys and logs return
 * codes instead of throwing; some setters reject a shared sentinel and remember the last accepted
 * value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.Common;
using System.Diagnostics;
using Tizen.System;
using Tizen.TV.System;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.System.Config;
using System.IO;
using Tizen.TV.Service.Wizard;

namespace Tizen.TV.Service.Wizard.Core.Utils
{
    class WizardAppUtil
    {
        /// <summary>
        /// Maps direction words from launch data to PageMovingDirections. Unlike the rest of the
        /// class, this map belongs to an instance rather than being static.
        /// </summary>
        public Dictionary<string, PageMovingDirections> PageMovingDir { get; private set; } = new Dictionary<string, PageMovingDirections>
        {
            { "next", PageMovingDirections.Next },
            { "prev", PageMovingDirections.Previous },
            { "jump", PageMovingDirections.Jump },
            { "start", PageMovingDirections.Start }
        };

        /// <summary>
        /// The KPI fields below are static, so every caller in the process shares one page history.
        /// A null currentPage means no page has been recorded yet.
        /// </summary>
        private static long currentPageStartTime = 0;
        private static string pageHistory = null;
        private static string currentPage = null;
        private static long totalDurataion = 0;
        private static bool waitingBGM = false;

        /// <summary>
        /// Flag file whose appearance lets WatingInitResolutionReady go on to InitResolution.
        /// </summary>
        private static readonly string fileInitResolutionReady = "/tmp/.volume_init_ready";

        /// <summary>
        /// The Initialize* methods write these key/value pairs back to their initial state.
        /// </summary>
        private static readonly string keyNeedSetupWizard = "db/boot/need_setup_wizard";
        private const int valueNeedSetupWizardInit = 0;
        private static readonly string keyNeedStartWizard = "db/wizard/need_start_wizard";
        private const string valueNeedStartWizardInit = "OFF";
        private static readonly string keyFirstbootAfterOtm = "db/boot/firstboot_after_otm";
        private const int valueFirstbootAfterOtmInit = 0;


        /// <summary>
        /// TryGetValue must assign its out parameter, so the initial true is always overwritten. A
        /// failed lookup is only logged, and the value the call assigned is returned.
        /// </summary>
        static public bool HasMultiOOBEPath()
        {
            bool retVal = true;
            if (Tizen.System.Information.TryGetValue("com.quavilor/featureconf/wizard.has_multi_oobe_path", out retVal) == false)
            {
                FSLogger.Error("com.quavilor/featureconf/wizard.has_multi_oobe_path is failed", "HasMultiOOBEPath");
            }

            FSLogger.Info($"type:{retVal}", "HasMultiOOBEPath");
            return retVal;
        }

        /// <summary>
        /// The path is returned even when the lookup fails. A failure is only logged, so callers
        /// must handle whatever value TryGetValue assigned.
        /// </summary>
        static public string GetOOBEPath()
        {
            string path;
            if (Tizen.System.Information.TryGetValue("com.quavilor/featureconf/wizard.oobe_pagelist_path", out path) == false)
            {
                FSLogger.Error("com.quavilor/featureconf/wizard.oobe_pagelist_path is failed", "GetOOBEPath");
            }

            FSLogger.Info("path" + path, "GetOOBEPath");
            return path;
        }

        /// <summary>
        /// The null-conditional chain turns a null service, null ExtraData, a missing key or a
        /// non-string value into null. That null is logged as an error and still returned.
        /// </summary>
        static public string ExtractValue(AppControl service, string key)
        {
            string ret = service?.ExtraData?.Get(key) as string;
            if (ret == null)
            {
                FSLogger.Error("get data failed. key:" + key, "ExtractValue");
            }
            FSLogger.Info("key:" + key + ", value:" + ret, "ExtractValue");
            return ret;
        }

        /// <summary>
        /// Unlike the AppControl overload, this returns an empty string rather than null when the
        /// control, its extra data or the key is missing. The event args themselves are
        /// dereferenced directly.
        /// </summary>
        static public string ExtractValue(AppControlReceivedEventArgs e, string key)
        {
            string value;
            if (e.ReceivedAppControl != null && e.ReceivedAppControl.ExtraData != null && e.ReceivedAppControl.ExtraData.TryGet(key, out value))
            {
                return value;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The first call only records the page and its start time. Each later call appends the
        /// page being left to the history and adds the elapsed time divided by 1000, using integer
        /// division so remainders drop at each step. Example: "A" at 1000, then "B" at 5500 gives
        /// history "A" and total 4; then "C" at 7200 gives "A|B" and total 5.
        /// </summary>
        static public void SetCurrentPageNameForKPI(string page)
        {
            long duration = 0;
            long time = FSLogger.CurrentTime();

            if (currentPage == null)
            {
                currentPageStartTime = time;
                currentPage = page;
            }
            else
            {
                duration = time - currentPageStartTime;
                // pageHistory starts null, and += on a null string behaves like appending to
                // empty. The separator is only added once something is already stored, so the
                // first entry has no leading "|".
                if (pageHistory != null)
                {
                    pageHistory += "|";
                }

                pageHistory += currentPage;
                totalDurataion += duration / 1000;

                currentPageStartTime = time;
                currentPage = page;
            }
        }

        /// <summary>
        /// Returns without sending when the current page is empty or no start time was ever
        /// recorded.
        /// </summary>
        static public void SendPageHistoryKPI(SetupTypes type)
        {
            if (currentPage == "" || currentPageStartTime == 0)
            {
                return;
            }

            long duration = 0;
            long time = FSLogger.CurrentTime();

            // Closes the page still on screen the same way SetCurrentPageNameForKPI closes pages.
            // For example, history "A|B" with current page "C" becomes "A|B|C".
            duration = time - currentPageStartTime;
            pageHistory += "|";
            pageHistory += currentPage;
            totalDurataion += duration / 1000;

            string strTotalDurataion = totalDurataion.ToString();
            string strData = "";

            // Builds "{start=<origin>;behavior=<history>;totaldu=<total>}", for example
            // "{start=init;behavior=A|B|C;totaldu=12}". OOBE maps to "init", Initial to "menu" and
            // any other setup type to "eden".
            strData = "{start=";
            if (type == SetupTypes.OOBE)
            {
                strData += "init";
            }
            else if (type == SetupTypes.Initial)
            {
                strData += "menu";
            }
            else
            {
                strData += "eden";
            }

            strData += ";behavior=";
            strData += pageHistory;

            strData += ";totaldu=";
            strData += strTotalDurataion;
            strData += "}";

            // Sent through the WizardLogManager singleton under flow "OVERALLOOBE" with action
            // code "EV044". The page history itself goes in the attribute string.
            Singleton<WizardLogManager>.GetInstance().SendKPILog(new KpiData(
                "OVERALLOOBE", // flowID
                "EV044",//action_code
                strData,//attr
                ""  // addInfo
            ));
        }

        /// <summary>
        /// Stores a flag that other code reads back through GetWaitingBGM.
        /// </summary>
        static public void SetWaitingBGM(bool wait)
        {
            waitingBGM = wait;
        }

        static public bool GetWaitingBGM()
        {
            return waitingBGM;
        }

        /// <summary>
        /// Falls back to "org.tizen.voice-client" when the key is unset or holds
        /// "org.tizen.voice-app". Any other app id is returned unchanged.
        /// </summary>
        static public string GetDefaultAssistantAppId()
        {
            String defaultAssistantId = System.Vconf.GetString("db/multi-assistant/default_assistant_appid");
            FSLogger.Info("appid:" + defaultAssistantId, "GetDefaultAssistantAppId");

            if (defaultAssistantId == null || defaultAssistantId.CompareTo("org.tizen.voice-app") == 0 || defaultAssistantId == null)
            {
                defaultAssistantId = "org.tizen.voice-client";
            }

            return defaultAssistantId;
        }

        /// <summary>
        /// Waits on a new thread so the caller is not blocked. A new Thread is a foreground thread
        /// by default, so it keeps the process alive until it finishes.
        /// </summary>
        static public void RunInitResolutionThread()
        {
            Thread thread = new Thread(WatingInitResolutionReady);
            thread.Start();
        }

        /// <summary>
        /// InitResolution runs only after WaitFlag returns for the flag file, called with a limit
        /// argument of 10 * 1000.
        /// </summary>
        static public void WatingInitResolutionReady()
        {
            FSLogger.Error("");
            WizardFileUtil.WaitFlag(fileInitResolutionReady, 10 * 1000);
            WizardConfigUtil.InitResolution();
        }

        /// <summary>
        /// Resets need_setup_wizard to 0, which makes IsOOBEStatus report false afterwards. A
        /// nonzero return from SetInt is logged, not thrown.
        /// </summary>
        static public void InitializeVconfForNeedSetupWizard()
        {
            FSLogger.Info("");
            int ret = System.Vconf.SetInt(keyNeedSetupWizard, valueNeedSetupWizardInit);
            if (ret != 0)
            {
                FSLogger.Error($"failed to set need_setup_wizard:{ret}");
            }
        }

        /// <summary>
        /// Resets the first-boot-after-OTM key to 0, logging a nonzero return code.
        /// </summary>
        static public void InitializeVconfForFirstbootAfterOTM()
        {
            FSLogger.Info("");
            int ret = System.Vconf.SetInt(keyFirstbootAfterOtm, valueFirstbootAfterOtmInit);
            if (ret != 0)
            {
                FSLogger.Error($"failed to set FIRSTBOOT_AFTER_OTM:{ret}");
            }
        }

        /// <summary>
        /// Writes "OFF" to need_start_wizard, logging a nonzero return code.
        /// </summary>
        static public void InitializeVconfForNeedStartWizard()
        {
            FSLogger.Info("");
            int ret = System.Vconf.SetString(keyNeedStartWizard, valueNeedStartWizardInit);
            if (ret != 0)
            {
                FSLogger.Error($"failed to set Need_start_wizard:{ret}");
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the three page names given special handling.
        /// </summary>
        static public bool IsWizardMobileExceptionPage(string pageName)
        {
            if (pageName == "wizard-error" || pageName == "wizard-progress" || pageName == "wizard-delaying")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces every "&lt;&lt;name&gt;&gt;" placeholder in the source. For example, "Hi
        /// &lt;&lt;USER&gt;&gt;" with substring "USER" and replace "Ann" gives "Hi Ann". A null
        /// source yields "", and string.Replace with a null replacement removes the placeholders.
        /// </summary>
        static public string ConvertString(string source, string substring, string replace)
        {
            string str = source;
            if (source == null)
            {
                return "";
            }

            string findString = "<<";
            findString += substring;
            findString += ">>";

            str = str.Replace(findString, replace);

            return str;
        }

        /// <summary>
        /// Any nonzero need_setup_wizard value counts as OOBE. The GetInt return code is not
        /// checked.
        /// </summary>
        static public bool IsOOBEStatus()
        {
            int isSetupWizard = 0;
            System.Vconf.GetInt(keyNeedSetupWizard, out isSetupWizard);
            FSLogger.Error($"need_setup_wizard[{isSetupWizard}]");

            return (isSetupWizard == 0 ? false : true);
        }

        /// <summary>
        /// Polls every 100 ms with no time limit, blocking the calling thread until the file
        /// exists.
        /// </summary>
        static public void WaitForFlag(string path)
        {
            FSLogger.Info("Waiting for " + path + " Start");
            while (!File.Exists(path))
            {
                Thread.Sleep(100);
                FSLogger.Info("Waiting for " + path);
            }
            FSLogger.Error("Waiting for " + path + " Done");
        }

        /// <summary>
        /// Static and shared; each GetPID call overwrites its Pid with the current process id and
        /// returns it.
        /// </summary>
        private static ResourcePidInfo pidInfo;
        static public ResourcePidInfo GetPID()
        {
            // The Process object is disposed by the using block once its Id has been copied.
            using (Process p = Process.GetCurrentProcess())
            {
                pidInfo.Pid = p.Id;
                FSLogger.Info($"pid : {pidInfo.Pid}");
                return pidInfo;
            }
        }
    };

    /// <summary>
    /// Wraps individual vconf keys and system-info values for wizard settings. Setters log the
    /// vconf return code instead of throwing.
    /// </summary>
    class WizardConfigUtil
    {
        private static readonly string keyOobeEndingStatus = "db/wizard/oobe_ending_status";
        private static readonly string keyPowerSuspend = "memory/boot/power_suspend";
        private static readonly string keyOobStatus = "db/btapp/oob_status";


        private static readonly string keyWizardEndingTime = "db/multiscreen/OOBE_time";
        private static readonly string keyWizardPageIndex = "db/wizard/page_step";
        private static readonly string keyWizardPageName = "db/wizard/wizard_currentpage_name";
        private static readonly string keyWizardModeKey = "memory/wizard/wizard_mode";

        /// <summary>
        /// notSet (-99) marks "never set" in these fields and is rejected as input by the setters
        /// that use them. Each field holds the last value its setter accepted.
        /// </summary>
        private static int checkSetPowerSuspend = notSet;
        private static int checkSetPNPLastPageIndex = notSet;
        private static bool checkSetAutoDetectionStatus = false;

        private const int notSet = -99;

        public enum EndingStatus
        {
            HaltError = 0,
            HaltIntended,
            Complete
        };

        private const int desktopId = 0;

        public static void SetPNPDimming()
        {
        }

        static private int defaultEcoSensor = 0;

        public static int GetEcoSensor()
        {
            return 0;
        }

        public static void SetEcoSensor(int val, bool dimset)
        {
        }

        public static int GetDefaultEcoSensor()
        {
            return defaultEcoSensor;
        }

        public static void SetDefaultEcoSensor(int val)
        {
            defaultEcoSensor = val;
        }

        public static bool IsReversed()
        {
            return false;
        }

        static private string firmCode = null;

        /// <summary>
        /// Caches the first non-null read; a null result is read again on the next call.
        /// </summary>
        public static string GetFirmCode()
        {
            if (firmCode == null)
            {
                firmCode = System.Vconf.GetString("db/comss/infolinkversion");
            }

            FSLogger.Info("firmCode:" + firmCode, "GetFirmCode");
            return firmCode;
        }

        public static string GetModelID()
        {
            String modelId = System.Vconf.GetString("db/comss/modelid");
            FSLogger.Error("Get vconf modelId:" + modelId, "GetModelID");

            return modelId;
        }

        public static string GetCurrentLanguage()
        {
            String language = System.Vconf.GetString("db/menu_widget/language");
            FSLogger.Error("Get vconf current language:" + language, "GetCurrentLanguage");
            return language;
        }

        public static string GetDUID()
        {
            String ret = System.Vconf.GetString("db/comss/duid");
            FSLogger.Error("vconf duid :" + ret, "GetDUID");
            return ret;
        }

        public static string GetCountryCode()
        {
            String countryCode = System.Vconf.GetString("db/comss/countrycode");
            FSLogger.Error("Get vconf country code:" + countryCode, "GetCountryCode");
            return countryCode;
        }

        public static void InitResolution()
        {
            FSLogger.Info("");
        }

        /// <summary>
        /// The -99 sentinel is rejected with a log. Any other value is written, and
        /// checkSetPowerSuspend records it whatever the write returned.
        /// </summary>
        public static void SetPowerSuspend(int suspend)
        {
            int setValue = 0;
            if (suspend == notSet)
            {
                FSLogger.Error("invalid value", "SetPowerSuspend");
            }
            else
            {
                setValue = System.Vconf.SetInt(keyPowerSuspend, suspend);
                FSLogger.Error($"power_suspend={suspend} set, ret={setValue}", "SetPowerSuspend");
                checkSetPowerSuspend = suspend;
            }
        }

        public static void SetInstantOn()
        {
            // Reads the Useinstanton capability from system info and logs a message.
            bool retVal = system_info.GetBoolean(SystemInfoKeye.Useinstanton);
            FSLogger.Error("instant on support value [retVal]", "SetInstantOn");
        }

        public static void SetOobStatus(int status)
        {
            int setValue = 0;
            setValue = System.Vconf.SetInt(keyOobStatus, status);
            FSLogger.Info($"oob_status={status} set, ret={setValue}", "SetOobStatus");
        }

        public static void SetAutoDetectionStatus()
        {
            int setValue = 0;
            // Writes the fixed value 1001 to the device-detector scan_progress key.
            int status = 1001;
            setValue = System.Vconf.SetInt("memory/device-detector-service/scan_progress", status);
            FSLogger.Info($"Auto_detection_status={status} set, ret={setValue}", "SetAutoDetectionStatus");
        }

        public static void SetCurrentDateVconf()
        {
        }

        /// <summary>
        /// Same sentinel rule as SetPowerSuspend. checkSetPNPLastPageIndex records every accepted
        /// index, whatever the write returned.
        /// </summary>
        public static void SetPNPLastPageIndex(int index)
        {
            int setValue = 0;
            if (index == notSet)
            {
                FSLogger.Error("invalid value", "SetPNPLastPageIndex");
            }
            else
            {
                setValue = System.Vconf.SetInt(keyWizardPageIndex, index);
                FSLogger.Info($"wizard_page={index} set, ret={setValue}", "SetPNPLastPageIndex");
                checkSetPNPLastPageIndex = index;
            }
        }

        /// <summary>
        /// Returns 0 when the read fails, so callers cannot tell a failure from a stored index of
        /// 0.
        /// </summary>
        public static int GetPNPLastPageIndex()
        {
            int index = 0;
            int ret = 0;

            ret = System.Vconf.GetInt(keyWizardPageIndex, out index);
            FSLogger.Info($"wizard_page={index} set, ret={ret}", "GetPNPLastPageIndex");

            if (ret != 0)
            {
                FSLogger.Error($"(ret={ret}) get wizard page index failed", "GetPNPLastPageIndex");
                return 0;
            }

            return index;
        }

        /// <summary>
        /// Stores the page name in vconf so GetCurrentPageNameVconf can read it back.
        /// </summary>
        public static void SetCurrentPageNameVconf(string name)
        {
            int ret = 0;

            ret = System.Vconf.SetString(keyWizardPageName, name);
            FSLogger.Info($"set wizard_mode={name}, ret={ret}", "SetCurrentPageNameVconf");
        }

        /// <summary>
        /// Returns null when the key cannot be read, after logging.
        /// </summary>
        public static string GetCurrentPageNameVconf()
        {
            string retString = System.Vconf.GetString(keyWizardPageName);
            if (retString == null)
            {
                FSLogger.Error("get db/wizard/wizard_page fail", "GetCurrentPageNameVconf");
            }

            return retString;
        }

        /// <summary>
        /// Stored as the enum's integer value: HaltError 0, HaltIntended 1, Complete 2.
        /// </summary>
        public static void SetOOBEEndingStatus(EndingStatus status)
        {
            int ret = 0;

            ret = System.Vconf.SetInt(keyOobeEndingStatus, (int)status);
            FSLogger.Info($"ending status ={status} set, ret={ret}", "SetOOBEEndingStatus");
        }

        public static string GetPNPSource()
        {
            string retString = System.Vconf.GetString("db/wizard/pnp_source");
            if (retString == null)
            {
                FSLogger.Error("get pnp source fail", "GetPNPSource");
            }

            return retString;
        }


        /// <summary>
        /// Turning the mode "OFF" only happens when vconf still holds curtype. For example, curtype
        /// "oobe" against a stored "menu" returns without writing. If the stored value cannot be
        /// read, the write goes ahead. Every other mode is written unconditionally.
        /// </summary>
        public static void SetWizardTypeVconf(string mode, string curtype = "")
        {
            int ret = 0;

            if (mode == "OFF")
            {
                string curvalue = System.Vconf.GetString(keyWizardModeKey);
                if (curvalue == null)
                {
                    FSLogger.Error($"get wizard_mode fail", "SetWizardTypeVconf");
                }
                else
                {
                    if (curtype != curvalue)
                    {
                        FSLogger.Error($"different WizardMode: current[{curtype}], vconf[{curvalue}]", "SetWizardTypeVconf");
                        return;
                    }
                }
            }

            ret = 0;
            ret = System.Vconf.SetString(keyWizardModeKey, mode);
            FSLogger.Error($"wizard_mode={mode} set, ret={ret}", "SetWizardTypeVconf");
        }

        /// <summary>
        /// The returned name is always the REP_DEVICE_TV resource. The sid lookup only affects
        /// logging, and any exception from it is caught and logged.
        /// </summary>
        public static string GetDeviceName()
        {
            string returnValue = Text.TextResource.Resources.REP_DEVICE_TV;
            try
            {
                String sid = system_info.GetCustomString("com.quavilor/featureconf/product.device_sid");
                if (sid == "NOT_READY" || sid == "" || sid == null)
                {
                    // Just use default. Nothing to do.
                    FSLogger.Error("invalid sid", "GetDeviceName");
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e, "GetDeviceName");
            }
            return returnValue;
        }

        public enum ResolutionTypes
        {
            Default,
            RES_21_9,
            RES_32_9
        };

        /// <summary>
        /// An exception leaves the type at 0 (Default). Values above RES_32_9 (2) are clamped to
        /// Default, so 1 gives RES_21_9 and 5 gives Default.
        /// </summary>
        public static ResolutionTypes GetResolution()
        {
            int resolutionType = 0;
            try
            {
                resolutionType = system_info.GetCustomInt("com.quavilor/featureconf/appfw.aul_extension.pillarbox_resolution");
                FSLogger.Error("com.quavilor/featureconf/appfw.aul_extension.pillarbox_resolution is failed", "GetResolution");
            }
            catch (Exception e)
            {
                FSLogger.Error(e, "GetResolution");
            }
            FSLogger.Info($"resolution = {resolutionType}", "GetResolution");

            if (resolutionType > (int)ResolutionTypes.RES_32_9)
            {
                resolutionType = 0;
            }

            return (ResolutionTypes)resolutionType;
        }
    };
}
