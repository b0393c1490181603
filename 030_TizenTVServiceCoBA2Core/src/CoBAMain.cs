/*
 * Runs the home-screen service's lifecycle. OnCreate builds the app list, power manager, BPI
 * factory, command manager and image manager, loads the root screen tree and starts BPI;
 * OnTerminate takes the same objects down. OnAppControlReceived reads the launch request's
 * key/value pairs into KPI references, redraw, add-to-home, component enable/disable, focus and
 * perfmon actions, then stores the request and its caller in Vdb. OnHide records the
 * central-vision picture setting in prevContrast, and OnShow compares it with the current value to
 * refresh every item when it changed. Locale changes refresh the first screen and hand per-child
 * language updates to FSEventManager.Send.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA2.BPI;

namespace Tizen.TV.Service.CoBA2.Core
{
    /// <summary>
    /// Lifecycle handler that also listens for integer config changes, used here only for the
    /// central-vision picture mode.
    /// </summary>
    internal class CoBAMain : BPIMain, IConfigIntListener
    {
        /// <summary>
        /// Guards OnCreate against running twice. StartBPI and the end of OnCreate set it; StopBPI
        /// clears it.
        /// </summary>
        private bool flagStart = false;
        private AppListManager alm = null;
        private FSPowerManager powerManager = null;
        private BPIImageManager imageManagerBPI = null;
        private string initialFocusID;
        private bool audioFeedback;
        /// <summary>
        /// -1 means no central-vision value is recorded yet. OnHide fills it from config, and
        /// OnChange seeds it only while it is still -1.
        /// </summary>
        private int prevContrast = -1;
        /// <summary>
        /// Set when OnAppControlReceived has already switched page for a pending Source add, so the
        /// OnResume that follows does not repeat it; OnResume always clears it.
        /// </summary>
        private bool addSource = false;
        /// <summary>
        /// Number of CheckPerformance calls so far; it is never reset.
        /// </summary>
        private int ckperf = 0;

        private static readonly uint TIMER_UPDATE = 30000;

        public string Title
        {
            get { return "CoreMain"; }
        }

        public CoBAMain(string initialFocusID, bool audioFeedback)
        {
            FSLogger.DebugC("initialFocusID=%s1, audioFeedback=%s2", 9999999, 9999999, 9999999, 9999999, 9999999, initialFocusID, audioFeedback ? "T" : "F");
            this.initialFocusID = initialFocusID;
            this.audioFeedback = audioFeedback;
        }

        /// <summary>
        /// Each call logs the incremented count. The first two calls send CheckPerformance again at
        /// Mid priority, and the third sets RUN_WITHOUT_RELAUNCH to 1 and ends the chain. Example:
        /// OnCreate sends it, call 1 gives ckperf 1 and resends, call 2 gives 2 and resends, call 3
        /// gives 3 and sets the Vdb flag.
        /// </summary>
        private void CheckPerformance(FSEventManager.Object obj)
        {
            FSLogger.CheckTimeC("CheckPerformance - %d1", ++ckperf, 9999999, 9999999, 9999999, 9999999);

            if (ckperf == 3)
            {
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.RUN_WITHOUT_RELAUNCH, 1);
            }
            else
            {
                FSEventManager.Send(CheckPerformance, new FSEventManager.Object(0), FSEventManager.Priority.Mid, "CheckPerformance");
            }
        }

        public void OnCreate()
        {
            FSLogger.DebugC("OnCreate");

            using (new CheckTime("OnCreate"))
            {
                FSLogger.DebugC("A");
                // A repeated OnCreate returns here without rebuilding anything once startup has
                // finished.
                if (flagStart)
                {
                    FSLogger.DebugC("A");
                    return;
                }

                // An exception anywhere in this block is logged and skips the setup steps after
                // it. The second block still calls StartBPI, and flagStart still ends up true.
                try
                {
                    string resourcePath = Singleton<ResourceManager>.GetInstance().Path();

                    FSLogger.CheckTimeC("------------------ OnCreate Start --------------------- BEGIN : resource package: %s1", 9999999, 9999999, 9999999, 9999999, 9999999, resourcePath);

                    // Starts the three-step CheckPerformance chain.
                    FSEventManager.Send(CheckPerformance, new FSEventManager.Object(0), FSEventManager.Priority.Mid);

                    alm = new AppListManager(null);
                    alm.SetInitialFocusID(initialFocusID);
                    // The host's registered root screen is the list's root (the store sets it itself only for CoBA_1).
                    alm.SetRootComponent(Singleton<ComponentManager>.GetInstance().Instance("s/firstscreen"));
                    powerManager = new FSPowerManager();

                    // The resource root is passed to the factory before Create, and Start comes
                    // later from StartBPI, giving the order set, create, start.
                    BPIFactory2.GetInstance().SetResourceRootDir(resourcePath);
                    BPIFactory2.GetInstance().Create();

                    // Called only to create the CommandManager singleton now; OnTerminate calls
                    // Finish on it.
                    Singleton<CommandManager>.GetInstance();

                    // Registering this object for central-vision changes is handed to
                    // FSParallelThread.Task rather than done inline. OnTerminate unregisters it.
                    FSParallelThread.Task(o =>
                    {
                        FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.PICTURE_MODE_CENTRAL_VISION, (IConfigIntListener)this);
                        return null;
                    }, null, false, 5000);

                    // OnTerminate calls Destroy on this field without a null check, so it expects
                    // OnCreate to have reached this point.
                    imageManagerBPI = new BPIImageManager();
                    imageManagerBPI.Create();

                    // The root screen's tree is loaded here, as 060's CoBAMain.OnCreate does (nothing else runs it).
                    alm.LoadApp();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                try
                {
                    FSLogger.DebugC("OnCreate End");

                    // StartBPI sets flagStart itself; the assignment after this block also covers
                    // the case where StartBPI throws.
                    StartBPI();
                    FSLogger.DebugC("OnCreate Done");
                    // The VoiceManager singleton is created only after BPI has started.
                    Singleton<VoiceManager>.GetInstance();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                flagStart = true;
            }
        }

        /// <summary>
        /// Only the central-vision key is handled, and only while nothing has been recorded
        /// (prevContrast is -1). It stores the opposite of the new value, so the next OnShow sees a
        /// difference and refreshes. Example: with no hide yet, a change to 1 stores 0; OnShow then
        /// reads 1, 1 differs from 0, and alm.UpdateAll runs. Values other than 0 or 1 leave it at
        /// -1.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.IntKey.PICTURE_MODE_CENTRAL_VISION:
                    if (prevContrast == -1)
                    {
                        if (changedValue == 0)
                        {
                            prevContrast = 1;
                        }
                        else if (changedValue == 1)
                        {
                            prevContrast = 0;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        public void OnAppControlReceived(AppControlEventArgs e)
        {
            FSLogger.DebugC("OnAppControlReceive: " + ((e) != null ? e.ToString() : null));
            FSLogger.DebugC("OnAppControlReceive: %s1", 9999999, 9999999, 9999999, 9999999, 9999999, e?.CallerAppId);

            // These flags and values are gathered over all pairs and acted on only after the loop,
            // so key order matters only for the enable/disable keys, which end the loop.
            bool redraw = false;
            bool addComponent = false;
            bool tnc = false;
            string hotAppId = "";
            string hotCallerAppId = "";
            int perfmonLine = 0;

            // A launch by the configured default assistant app initializes BixbyManager.
            if (e.receivedApp.CallerApplicationId == GetCurrentDefaultAssistantAppID())
            {
                Singleton<BixbyManager>.GetInstance().Initialize();
            }

            if (e.control != null)
            {
                foreach (KeyValuePair<string, string> kv in e.control)
                {
                    FSLogger.DebugC("OnShow   %s1 = %s2", 9999999, 9999999, 9999999, 9999999, 9999999, kv.Key, kv.Value);

                    // Maps the entry point to a KPI in-reference. cold_booting and booting both
                    // record "booting", and unknown values leave the reference unchanged.
                    if (kv.Key == "entry_point")
                    {
                        switch (kv.Value)
                        {
                            case "smarthub_key":
                                Singleton<KPILogger>.GetInstance().SetInReference("smarthub_key");
                                break;
                            case "exit_key":
                                Singleton<KPILogger>.GetInstance().SetInReference("exit_key");
                                break;
                            case "source_key":
                                Singleton<KPILogger>.GetInstance().SetInReference("source_key");
                                break;
                            case "cold_booting":
                            case "booting":
                                Singleton<KPILogger>.GetInstance().SetInReference("booting");
                                break;
                            default:
                                break;
                        }
                    }
                    else if (kv.Key == "icon_updated" && kv.Value == "1")
                    {
                        redraw = true;
                    }
                    else if (kv.Key.Contains("appId"))
                    {
                        hotAppId = kv.Value;
                        addComponent = true;
                    }
                    else if (kv.Key == "tnc_show" && kv.Value == "1")
                    {
                        tnc = true;
                    }
                    else if (kv.Key == "PERFMON_PATH")
                    {
                        hotCallerAppId = kv.Value;
                    }
                    else if (kv.Key == "PERFMON_LINE_NUM")
                    {
                        // NumberStyles.Any with the invariant culture accepts signs, separators
                        // and surrounding spaces; a non-numeric value throws FormatException.
                        perfmonLine = int.Parse(kv.Value, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (kv.Key == "disable_comp")
                    {
                        // Disable and enable stop the loop, so later pairs are not read, but flags
                        // already gathered are still applied below.
                        ControlComponent(e.CallerAppId, kv.Value, false);
                        break;
                    }
                    else if (kv.Key == "enable_comp")
                    {
                        ControlComponent(e.CallerAppId, kv.Value, true);
                        break;
                    }
                    else if (kv.Key == "__COBA_REQUEST_FOCUS_GROUPTAG__")
                    {
                        // Focus is set later through a High-priority event; alm is null-checked
                        // because OnTerminate clears it.
                        FSEventManager.Send<object>(o =>
                        {
                            alm?.SetFocusOnShow();
                        }, null, FSEventManager.Priority.High, "OnAppControlReceived");
                    }
                }

                if (FSSystemProperty.IsEdenProfile == true)
                {
                    if (addComponent)
                    {
                        if (Singleton<AddToHomeManager>.GetInstance().CheckAddApp(hotAppId) == false)
                        {
                            Singleton<WebAppCommon>.GetInstance().AddToHomeByStoreId(hotAppId);
                        }
                    }

                    if (Singleton<AddToHomeManager>.GetInstance().HasAddInfo(AddToHomeManager.AddType.Source))
                    {
                        Singleton<AddToHomeManager>.GetInstance().SwitchPageAndAddComponent(AddToHomeManager.AddType.Source);

                        // Added after the foreach has finished, so the dictionary is not changed
                        // while being enumerated; the entry then becomes part of the JSON stored
                        // below.
                        e.control.Add("addSource", "true");

                        addSource = true;
                    }
                }

                if (redraw)
                {
                    FSEventManager.Send(OnWASIconUpdated, new FSEventManager.Object(null), FSEventManager.Priority.High, "OnAppControlReceived");
                }

                if (tnc)
                {
                    // When Message.Show returns true, the method returns early. Neither the
                    // CONTROL JSON nor the caller ID is stored in that case.
                    if (Message.Show(Message.Type.NetworkDisable, e.CallerAppId, true))
                    {
                        FSLogger.DebugC("NetworkDisable return");
                        return;
                    }

                    if (Message.Show(Message.Type.DisclaimerWarning, e.CallerAppId, true))
                    {
                        FSLogger.DebugC("DisclaimerWarning return");
                        return;
                    }
                }

                // Both a non-empty path and a positive line number are needed. This branch also
                // returns before the request and caller are stored.
                if (string.IsNullOrEmpty(hotCallerAppId) == false && perfmonLine > 0)
                {
                    FSLogger.DebugC("Save Perfmon Log : %s1, Line :%d1", perfmonLine, 9999999, 9999999, 9999999, 9999999, hotCallerAppId);
                    FSLogger.SaveLatestLog(hotCallerAppId, perfmonLine);
                    return;
                }

                // The whole request map, including any added "addSource" entry, is kept in Vdb as
                // JSON.
                string json = JsonMap.Serialize(e.control);
                Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CONTROL, json);

                FSLogger.DebugC("OnAppControlReceive    ========= END");
            }

            // The caller is stored even when the request has no control map, but not after the
            // early returns above.
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CallerAppId, e.CallerAppId);
        }

        private static string GetCurrentDefaultAssistantAppID()
        {
            // Kept as the result when reading the config throws.
            string appID = "org.tizen.voice-client";

            try
            {
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.COBA_DEFAULT_ASSISTANT_APP_ID, out string vconfAppID);
                FSLogger.DebugC("vconfAppID: %s1", 9999999, 9999999, 9999999, 9999999, 9999999, vconfAppID);

                /* It is fixed key to represent A0T app of CoBA.
                 * if the key equal "org.tizen.voice-app", return "org.tizen.voice-client", the new id of CoBA.
                 * if the key empty, return "org.tizen.voice-client".
                 * else, it is third party assistant app.
                 */
                if (vconfAppID == "org.tizen.voice-app" || string.IsNullOrEmpty(vconfAppID))
                {
                    vconfAppID = "org.tizen.voice-client";
                }

                appID = vconfAppID;

            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return appID;
        }

        /// <summary>
        /// Reached through the High-priority event sent when a request carries icon_updated=1.
        /// </summary>
        public void OnWASIconUpdated(FSEventManager.Object obj)
        {
            using (new CheckTime("OnWASIconUpdated -> FSWebApp"))
            {
                Singleton<WebAppCommon>.GetInstance().OnWASIconUpdated();
            }
        }

        /// <summary>
        /// Starts the factory first and then audio feedback; StopBPI undoes these in reverse order.
        /// </summary>
        private void StartBPI()
        {
            FSLogger.DebugC("StartBPI");

            flagStart = true;
            BPIFactory2.GetInstance().Start();
            if (audioFeedback)
            {
                Singleton<AudioFeedback>.GetInstance().Start();
            }
        }

        private void StopBPI()
        {
            FSLogger.DebugC("StopBPI");

            flagStart = false;
            if (audioFeedback)
            {
                Singleton<AudioFeedback>.GetInstance().Stop();
            }
            BPIFactory2.GetInstance().Stop();
        }

        /// <summary>
        /// An empty component ID or caller ID is only logged, and nothing is enabled or disabled.
        /// </summary>
        private void ControlComponent(string callerId, string compId, bool enable)
        {
            using (new CheckTime($"ControlComponent {compId}, {callerId}, enable :{enable}"))
            {
                if (string.IsNullOrEmpty(compId))
                {
                    FSLogger.DebugC("CompID is empty");
                    return;
                }

                if (string.IsNullOrEmpty(callerId))
                {
                    FSLogger.DebugC("callerId is empty");
                    return;
                }

                if (enable)
                {
                    Singleton<ComponentControlManager>.GetInstance().MakeComponentEnable(compId, callerId);
                }
                else
                {
                    Singleton<ComponentControlManager>.GetInstance().MakeComponentDisable(compId, callerId);
                }
            }
        }

        public void OnHide()
        {
            FSLogger.DebugC("OnHide");

            // Records the central-vision value at hide time so that OnShow can tell whether it
            // changed while hidden.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PICTURE_MODE_CENTRAL_VISION, out prevContrast);

            Singleton<Vdb>.GetInstance().ResetOnHide();
        }

        public void OnLocaleChanged(string changedLocale)
        {
            FSLogger.DebugC("OnLocaleChanged");

            Singleton<MenuLanguageUtil>.GetInstance().UpdateMenuLanguage();
            UpdateLanguageAll(Singleton<MenuLanguageUtil>.GetInstance().MenuLanguage());
        }

        /// <summary>
        /// Expects GetComponents to return the first screen at index 0; an empty list would make
        /// components[0] throw.
        /// </summary>
        private void UpdateLanguageAll(string lang)
        {
            using (new CheckTime($"UpdateLanguageAll : {lang}"))
            {
                List<Component> components = new List<Component>();
                AppListManager.GetInstance().GetComponents("s/firstscreen", ref components);
                var firstScreen = components[0];
                firstScreen.UpdateElements();
                firstScreen.UpdateItem();

                var rootChildren = firstScreen.ChildAll();
                var compList = new List<Component>();
                foreach (var item in rootChildren)
                {
                    item.UpdateElements();
                    item.UpdateItem();
                    var children = item.ChildAll();
                    if (children != null)
                    {
                        if (FSSystemProperty.IsAndroidTV == true && item.ID == "d/media.category")
                        { // No need for AoT media category
                            FSLogger.ErrorC("Ignore language change for AoT media");

                        }
                        else if (item.ID == "d/menu.category")
                        {
                            // Children of the menu category are inserted at the front in their own
                            // order, so they are queued first. Example: compList [x, y] with menu
                            // children [a, b] becomes [a, b, x, y].
                            var idx = 0;
                            foreach (var comp in children)
                            {
                                compList.Insert(idx, comp);
                                idx++;
                            }
                        }
                        else
                        {
                            foreach (var comp in children)
                            {
                                compList.Add(comp);
                            }
                        }
                    }
                }

                foreach (var comp in compList)
                {
                    // Each child is sent with the language it was collected for, so
                    // CbLanguageUpdate can drop it if the language has changed again in the
                    // meantime.
                    FSEventManager.Send(CbLanguageUpdate, new FSEventManager.Object(comp, lang), FSEventManager.Priority.High, "UpdateLanguageAll");
                }
            }
        }

        /// <summary>
        /// Reads the component from userdata and the language from the first element of param. The
        /// update is skipped unless that language is still the current menu language, so only the
        /// latest locale is applied.
        /// </summary>
        private static void CbLanguageUpdate(FSEventManager.Object obj)
        {
            using (new CheckTime("CbLanguageUpdate"))
            {
                Component comp = obj.userdata as Component;
                var lang = ((object[])obj.param)[0].ToString();
                if (lang != Singleton<MenuLanguageUtil>.GetInstance().MenuLanguage())
                {
                    return;
                }

                if (comp != null)
                {
                    FSLogger.DebugC("ID:%s1", 9999999, 9999999, 9999999, 9999999, 9999999, comp.ID);
                    comp.UpdateAll();
                }
            }
        }

        public void OnLowMemory()
        {
            FSLogger.DebugC("OnLowMemory");
        }

        public void OnPause()
        {
            FSLogger.DebugC("OnPause");
        }

        /// <summary>
        /// Applies a pending Source add only if OnAppControlReceived has not already done so for
        /// this launch, then clears the flag for the next resume.
        /// </summary>
        public void OnResume()
        {
            if (Singleton<AddToHomeManager>.GetInstance().HasAddInfo(AddToHomeManager.AddType.Source) && addSource == false)
            {
                Singleton<AddToHomeManager>.GetInstance().SwitchPageAndAddComponent(AddToHomeManager.AddType.Source);
            }

            addSource = false;

            FSLogger.DebugC("OnResume");
            FSLogger.CheckTimeC("alm:%s1", 9999999, 9999999, 9999999, 9999999, 9999999, alm?.ToString());

            Singleton<KPILogger>.GetInstance().SetInReference("resume");

        }

        /// <summary>
        /// Refreshes all items only when OnHide recorded a value (not -1) and the current
        /// central-vision value differs from it.
        /// </summary>
        public void OnShow()
        {
            FSLogger.DebugC("OnShow");

            int contrast;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PICTURE_MODE_CENTRAL_VISION, out contrast);
            if (prevContrast != -1 && prevContrast != contrast)
            {
                alm?.UpdateAll();
            }

            if (audioFeedback && FSSystemProperty.IsEdenProfile == true)
            {
                Singleton<AudioFeedback>.GetInstance().Play(AudioFeedback.Pattern.ASSISTANT_APP_IN);
            }

            Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.LAUNCHING_ITEM, 0); // Should be 0 when launched by normal case.
        }

        /// <summary>
        /// Unregisters the config listener, sets power to On, destroys the image manager and
        /// finishes the app list and command manager. imageManagerBPI and alm are used without null
        /// checks, so this relies on OnCreate having created them.
        /// </summary>
        public void OnTerminate()
        {
            FSLogger.DebugC("OnTerminate");

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.PICTURE_MODE_CENTRAL_VISION, (IConfigIntListener)this);

            powerManager?.SetPowerState(FSPowerManager.State.On);

            imageManagerBPI.Destroy();
            imageManagerBPI = null;

            alm.Finish();
            alm = null;

            Singleton<CommandManager>.GetInstance().Finish();
        }
    }
}
