/*
 * Collects usage (KPI) events for the home media page and the sidebar and sends them to the
 * platform event logger. The private constructor subscribes this singleton to power changes,
 * platform (BPI) events and two config keys, but only when IsKPISupport holds; the finalizer
 * undoes the same registrations. Entering or leaving "d/media.category", display on or off, and
 * power-on call SendShowKPIEvent or HideMedia, which are paired through showRequested so one show
 * is followed by at most one hide. Setters store references, hide reasons and the clicked
 * component until a hide or sidebar report reads and resets them. Send fills in the shared fields
 * of each KPIData and hands it to SendEvent, which writes it on a background task.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.TV.Application;
using Tizen.TV.Logger;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class KPILogger : Singleton<KPILogger>, OnBPIListener, IConfigStrListener, IAdditionalConfigStrListener, FSPowerManager.IListener
    {
        /// <summary>
        /// Default service name that Send uses when the caller passes none.
        /// </summary>
        internal static string SERVICE_NAME = FSSystemProperty.TizenYear + "_smarthub";
        /// <summary>
        /// Config key whose value is stored in targetGroup at construction and on every change.
        /// </summary>
        private static string ugVconf = "rtc/db/comss/targetgrouptag/terra";
        /// <summary>
        /// Parsed Tizen year plus 1999; a year value of "24" gives 2023. SendHideKPIEvent treats a
        /// lastShowTime earlier than this year as no real show time and reports a duration of 0. A
        /// non-numeric year makes int.Parse throw during type initialization.
        /// </summary>
        private static readonly int productYear = 2000 + int.Parse(FSSystemProperty.TizenYear, NumberStyles.Any, CultureInfo.InvariantCulture) - 1;
        // In reference
        private string beforeInref = "";
        /// <summary>
        /// Copied into every KPIData that Send builds; the literal text "null" stands in when the
        /// config value is missing or empty.
        /// </summary>
        private string targetGroup = "null";

        private string inReference = null;
        private string extraReference = null;  // null: POWER ON case, 'longpress' for long pressing a button
        private string barReference = null;	// bar reference, KPI report send after hide event set

        /// <summary>
        /// Reason for the next sidebar report; reset to DEFAULT_HIDE_REASON after each report.
        /// </summary>
        private string barHideReason = null;
        /// <summary>
        /// Start of the current media-page visit, set on the show task and read when the hide
        /// duration is computed.
        /// </summary>
        private DateTime lastShowTime = DateTime.Now;

        /// <summary>
        /// Reason for the next media-page hide report. It is reset to the default after each
        /// report, and a null value holds the report back.
        /// </summary>
        private string hideReason = DEFAULT_HIDE_REASON;
        private const string DEFAULT_HIDE_REASON = "External";

        /// <summary>
        /// Component reported with the next media hide, cleared after that report or on power off.
        /// </summary>
        private Component selectedComp = null;
        private Component selectedCategoryComp = null;

        /// <summary>
        /// Last seen CurrentPage value, compared with each new value to detect entering or leaving
        /// the media page.
        /// </summary>
        private string currentPage = "";

        /// <summary>
        /// True from a queued show until the next hide; it blocks a second show and any hide with
        /// no show before it.
        /// </summary>
        private bool showRequested = false;

        private Dictionary<string, int> tabHistory = new Dictionary<string, int>();

        private KPILogger()
        {
            using (new CheckTime())
            {
                // When KPI is unsupported, nothing is registered and powerManager stays null.
                if (!IsKPISupport)
                {
                    return;
                }
                powerManager = new FSPowerManager();
                powerManager.SetListener(this);

                BPIFactory.GetInstance().RegisterEvent(this);
                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.CurrentPage, this);
                // Reading after registering means a change made after this point still reaches
                // OnChange.
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CurrentPage, out currentPage);

                FSConfigAdapter.GetInstance().RegisterConfigStrChanged(ugVconf, this);
                FSConfigAdapter.GetInstance().GetConfigStr(ugVconf, out targetGroup);
                // Only this initial read maps empty to "null"; later values from OnChange are
                // stored as given.
                if (string.IsNullOrEmpty(targetGroup))
                    targetGroup = "null";

                // Creates the TabKPIManager singleton up front, before any show calls
                // SetCurrentInfo on it.
                Singleton<TabKPIManager>.GetInstance();
            }
        }

        ~KPILogger()
        {
            // supportKPI is cached, so this check repeats the constructor's result and unregisters
            // exactly what was registered.
            if (!IsKPISupport)
            {
                return;
            }
            powerManager.RemoveListener(this);
            powerManager = null;

            BPIFactory.GetInstance().UnregisterEvent(this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CurrentPage, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(ugVconf, this);
        }

        internal static void ReleaseInstance()
        {
            KPILogger instance = Singleton<KPILogger>.GetInstance();
            if (instance != null)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Maps raw entry strings to short codes; "booting" and "cold_booting" both give "astart".
        /// Unknown strings leave inReference unchanged, and null or empty input changes nothing,
        /// not even beforeInref.
        /// </summary>
        public void SetInReference(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                FSLogger.DebugC("before:%s1 / now:%s2", beforeInref, str);
                switch (str)
                {
                    case "booting":
                    case "cold_booting":
                        inReference = "astart";
                        break;
                    case "smarthub_key":
                        inReference = "shkey";
                        break;
                    case "source_key":
                        inReference = "srckey";
                        break;
                    case "exit_key":
                        inReference = "exkey";
                        break;
                    case "androidmenu_key":
                        inReference = "amkey";
                        break;
                }

                // Two calls with "resume" in a row give "rtkey"; one "resume" after "smarthub_key"
                // keeps "shkey".
                if (beforeInref == "resume" && str == "resume")
                {
                    inReference = "rtkey";
                }
                beforeInref = str;
                FSLogger.DebugC("KPI inReference:%s1", inReference);
            }
        }

        /// <summary>
        /// Null or empty input is ignored, so a value set here stays and goes into every later
        /// Send.
        /// </summary>
        public void SetExtraReference(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                FSLogger.DebugC("KPI extraReference:%s1", str);
                extraReference = str;
            }
        }

        /// <summary>
        /// The values stay stored until the next media hide report uses them.
        /// </summary>
        internal void SetHideReason(string reason, Component clickedComp = null)
        {
            FSLogger.DebugC(clickedComp?.ID);
            hideReason = reason;
            selectedComp = clickedComp;
        }

        /// <summary>
        /// clickedComp must be non-null because its ID is read for logging.
        /// </summary>
        internal void SetBarHideReason(string reason, Component clickedComp)
        {
            FSLogger.DebugC(clickedComp.ID);
            barHideReason = reason;
            selectedCategoryComp = clickedComp;
        }

        void IConfigStrListener.OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.CurrentPage:
                    {
                        FSLogger.DebugC("%s1, %s2", currentPage, changedValue);
                        // Going from "d/media.category" to "d/apps" triggers a hide, and the
                        // reverse triggers a show; a change between two other pages only updates
                        // currentPage.
                        if (currentPage == "d/media.category"
                            && changedValue != "d/media.category")
                        {
                            HideMedia();
                        }
                        else if (currentPage != "d/media.category"
                            && changedValue == "d/media.category")
                        {
                            SendShowKPIEvent();
                        }
                        // Updated after the comparison so the next change is compared against this
                        // value.
                        currentPage = changedValue;
                        break;
                    }
            }
        }
        private void HideMedia()
        {

            // In sidebar mode, or when no show was sent, there is nothing to pair a hide with.
            if (FSSystemProperty.IsSidebarMode || !showRequested)
            {
                return;
            }
            // Cleared before the tasks are queued, so a second trigger (a page change and then
            // display off) does not report twice.
            showRequested = false;

            // Impressions are sent from here only when ContentKPIManager reports UG unsupported.
            if (!Singleton<ContentKPIManager>.GetInstance().IsUGSupported())
            {
                FSEventManager.Send((FSEventManager.Object o) =>
                {
                    FSParallelThread.Task((object a) =>
                    {
                        SendImpressionEvent();
                        return null;
                    });
                });
            }
            // The landing tab is sent before the hide report in the same task, so the two keep
            // this order.
            FSEventManager.Send((FSEventManager.Object o) =>
            {
                FSParallelThread.Task((object a) =>
                {
                    Singleton<TabKPIManager>.GetInstance().SendLandTab();
                    SendHideKPIEvent("d/media.category");
                    return null;
                });
            });
        }

        void IAdditionalConfigStrListener.OnChange(string key, string changedValue)
        {
            if (key == ugVconf)
            {
                // The new value is used by every later Send.
                targetGroup = changedValue;
            }
        }

        void OnBPIListener.OnBPIEvent(BPIEvent e)
        {
            FSLogger.DebugC("[Event Received] %s1, currentPage %s2", FSLogger.GetEnumName(e), currentPage);

            switch (e)
            {
                case BPIEvent.DISPLAY_ON:
                    {
                        // Display changes count only while the media page is current.
                        if (currentPage == "d/media.category")
                        {
                            SendShowKPIEvent();
                        }
                        break;
                    }
                case BPIEvent.DISPLAY_OFF:
                    {
                        if (currentPage == "d/media.category")
                        {
                            HideMedia();
                        }
                        break;
                    }
                case BPIEvent.LONGPRESS_ON:
                    Singleton<KPILogger>.GetInstance().SetExtraReference("longpress");
                    break;
                case BPIEvent.UI_BAR_SHOW:
                    {
                        // The page current at bar show becomes the reference for the next sidebar
                        // report, and any earlier category selection is dropped.
                        FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CurrentPage, out string value);
                        barReference = value;
                        selectedCategoryComp = null;
                        break;
                    }
                case BPIEvent.UI_BAR_HIDE:
                    // The report is sent only in sidebar mode; see SendHideSideBarEvent.
                    SendHideSideBarEvent();
                    break;
            }
        }

        internal void Send(KPIData data, string serviceName = null)
        {
            // Events are dropped when KPI is unsupported, except for the "com.quavilor.tv.csfs"
            // package.
            if (!IsKPISupport && DB.PACKAGE_NAME != "com.quavilor.tv.csfs")
            {
                return;
            }
            // The disclaimer agreement is checked on every send, so events stop as soon as it is
            // withdrawn.
            bool agreed = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();
            FSLogger.DebugC("agreed : %s1", agreed ? "T" : "F");
            if (!agreed)
            {
                FSLogger.DebugC("KPI block duo to not agreed.");
                return;
            }
            FSLogger.DebugC("%s1, %s2 KPILogger Send", serviceName, FSLogger.GetEnumName(data.TcName));
            FSConfigAdapter.GetInstance().GetConfigStr("memory/eden/home_entrypoint", out string value);
            // InReference always comes from this config entry and replaces any value the caller
            // set.
            data.InReference = value;
            data.ExtraReference = extraReference;
            data.ugTargetGruop = targetGroup;

            if (string.IsNullOrEmpty(serviceName))
                serviceName = SERVICE_NAME;

            // GetEventInformation builds the event strings from TcName; an empty desc means the
            // event is dropped without sending.
            data.GetEventInformation(data.TcName, out string eventName, out string category, out string desc, serviceName);

            if (string.IsNullOrEmpty(desc))
                return;

            try
            {
                // SendEvent only queues the work, so this catch sees scheduling errors; errors
                // while logging are caught inside the task.
                SendEvent(eventName, category, desc, serviceName);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Forwards to Send with the caller's service name; a null or empty name falls back to
        /// SERVICE_NAME there.
        /// </summary>
        internal void SendMenuHide(KPIData data, string serviceName)
        {
            Send(data, serviceName);
        }


        private FSPowerManager powerManager = null;

       /// <summary>
       /// Runs on a parallel task, so Send returns before the event is written. A LoggerException
       /// logs only its message; any other exception is logged in full.
       /// </summary>
       private void SendEvent(string eventName, string category, string desc, string serviceName=null)
        {
            FSParallelThread.Task((object o) =>
            {
                FSLogger.DebugC("SendEvent %s1 Run", eventName);
                try
                {
                    FSLogger.DebugC("serviceName:%s1 / eventName:%s2 / category:%s3", serviceName, eventName, category);
                    FSLogger.DebugC("desc:%s1", desc);
                    Logger.Logger.AddEventLogSync(serviceName, eventName, category, desc);
                }
                catch (LoggerException e)
                {
                    FSLogger.DebugC("MESSAGE %s1", e.Message);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return null;
            });
        }

        /// <summary>
        /// Null means not yet computed; IsKPISupport fills it on first read.
        /// </summary>
        private bool? supportKPI = null;
        /// <summary>
        /// Result is computed once and cached; KPI is on only for eden profiles in sidebar mode or
        /// in the "com.quavilor.tv.home.media" package.
        /// </summary>
        private bool IsKPISupport
        {
            get
            {
                if (supportKPI == null)
                {
                    // Starts false so any combination not matched below, such as an eden profile
                    // outside sidebar mode in another package, stays unsupported.
                    supportKPI = false;
                    if (!FSSystemProperty.IsEdenProfile)
                    {
                        supportKPI = false;
                    }
                    else if (FSSystemProperty.IsSidebarMode)
                    {
                        supportKPI = true;
                    }
                    else if (DB.PACKAGE_NAME == "com.quavilor.tv.home.media")
                    {
                        supportKPI = true;
                    }
                }
                return (bool)supportKPI;
            }
        }

        private void SendShowKPIEvent()
        {
            // Nothing is sent unless the launcher eden mode config equals 1.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.LAUNCHER_EDEN_MODE, out int isEdenMode);
            if (isEdenMode != 1)
            {
                return;
            }

            // Tab info is refreshed even when the guards below then stop the show.
            Singleton<TabKPIManager>.GetInstance().SetCurrentInfo();
            // The show is skipped in sidebar mode, when a show is already pending, or when power
            // is not On.
            if ((FSSystemProperty.IsSidebarMode || showRequested)
                || powerManager.PowerState() != FSPowerManager.State.On)
                return;


            // Set synchronously before queuing, so a second trigger that arrives before the task
            // runs is blocked.
            showRequested = true;

            FSEventManager.Send((FSEventManager.Object o) =>
            {
                FSParallelThread.Task((object a) =>
                {
                    try
                    {
                        using (new CheckTime())
                        {
                            // The start time is taken on the task just before the show is sent,
                            // and the hide duration is measured from it.
                            lastShowTime = DateTime.Now;
                            KPIManager.SendShowMedia();
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                    return null;
                });
            });
        }

        /// <summary>
        /// For each tab and each impression entry, three events go out: content, viewed content and
        /// group. An exception stops all tabs that remain.
        /// </summary>
        private void SendImpressionEvent()
        {
            try
            {
                var tabs = Singleton<TabKPIManager>.GetInstance().GetTabList();
                foreach (var tabOrder in tabs)
                {
                    var tabName = Singleton<TabKPIManager>.GetInstance().GetTabName(tabOrder);
                    var datas = Singleton<ContentKPIManager>.GetInstance().GetImpressionData(tabOrder);
                    // An empty or null impression list skips only that tab, so later
                    // tabs are still reported.
                    if (datas == null || datas.Count == 0)
                    {
                        continue;
                    }
                    foreach (var item in datas)
                    {
                        FSLogger.DebugC("%s1 %s2 %s3 %s4 %s5", item.Key, item.Value.groupPos, item.Value.groupTitle, item.Value.contentPos, item.Value.contentTitles);
                        var data = new KPIData();
                        data.tabName = tabName;

                        data.TcName = KPIData.TcNameType.CONTENT_IMPRESSION_HOME;
                        data.GroupTitle = item.Value.groupTitle;
                        data.GroupPos = item.Value.groupPos;
                        data.ContentPos = item.Value.contentPos;
                        // Drops the part after the last '|'; "1|2|3|" becomes "1|2|3" and "1|2"
                        // becomes "1".
                        int contentPosEndIndex = data.ContentPos.LastIndexOf('|');
                        if (contentPosEndIndex != -1)
                        {
                            data.ContentPos = data.ContentPos.Substring(0, contentPosEndIndex);
                        }
                        Send(data);

                        // The same KPIData is reused, so this second event also carries the group
                        // and content positions set above.
                        data.TcName = KPIData.TcNameType.VW_CONTENT_IMPRESSION_HOME;
                        data.ContentTitles = item.Value.contentTitles;
                        int contentTitlesEndIndex = data.ContentTitles.LastIndexOf('|');
                        if (contentTitlesEndIndex != -1)
                        {
                            data.ContentTitles = data.ContentTitles.Substring(0, contentTitlesEndIndex);
                        }

                        Send(data);

                        // A fresh object keeps the content fields out of the group event.
                        var impressionData = new KPIData();
                        impressionData.tabName = tabName;

                        impressionData.TcName = KPIData.TcNameType.GROUP_IMPRESSION_HOME;
                        impressionData.GroupTitle += item.Value.groupTitle;
                        impressionData.GroupPos += item.Value.groupPos;
                        Send(impressionData);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        private void SendHideKPIEvent(string page)
        {
            using (new CheckTime())
            {
                FSLogger.DebugC(page);
                if (selectedComp == null)
                    FSLogger.DebugC("sel null");

                // Power off overrides any stored reason with "Instant off" and drops the
                // selection.
                if (powerManager.PowerState() == FSPowerManager.State.Off)
                {
                    hideReason = "Instant off";
                    selectedComp = null;
                }

                if (hideReason == null)
                    FSLogger.DebugC("hideReason null");

                // Without a report, the reason and the selection stay stored for the next call.
                if (page == "d/media.category" && hideReason != null)
                {
                    // A show at 10:00:00 and a hide at 10:02:30 give 150 seconds; the int cast
                    // drops any fraction of a second.
                    double duration = (lastShowTime.Year >= productYear) ? DateTime.Now.Subtract(lastShowTime).TotalSeconds : 0;
                    FSLogger.DebugC("F/S is HIDE (reason %s1, duration launcher %f1", hideReason, duration);

                    KPIManager.SendHideMedia((int)duration, hideReason, selectedComp);
                    // Reset after each report so a later hide without a new SetHideReason reports
                    // "External".
                    hideReason = DEFAULT_HIDE_REASON;
                    selectedComp = null;
                    PreviewManager.GetInstance().ClearMemory();
                }
            }
        }

        private void SendHideSideBarEvent()
        {
            // Outside sidebar mode, the bar fields are left untouched.
            if (!FSSystemProperty.IsSidebarMode) return;

            FSParallelThread.Task((object o) =>
            {
                try
                {
                    using (new CheckTime())
                    {
                        // The fields are read when the task runs, so values set after queuing but
                        // before running are the ones reported.
                        KPIManager.SendHideSideBar(barReference, barHideReason, selectedCategoryComp);
                        barHideReason = DEFAULT_HIDE_REASON;
                        selectedCategoryComp = null;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return null;
            });
        }

        public void OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            // Only a change to On while on the media page triggers a show; SendShowKPIEvent still
            // checks the other guards.
            if (current != FSPowerManager.State.On || currentPage != "d/media.category") return;

            // onPowerChange to On
            SendShowKPIEvent();
        }
    }
}
