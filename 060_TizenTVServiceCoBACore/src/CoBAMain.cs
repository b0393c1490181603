/*
 * Hosts the service's application lifecycle: the platform's create, show, hide, resume, locale,
 * app-control and terminate callbacks arrive here and are forwarded to the app list manager, the
 * BPI factory, the image manager and several singletons. OnCreate builds the shared state (alm,
 * imageManagerBPI) and starts the BPI layer, and most other callbacks then use that state.
 * OnAppControlReceived turns app-control key/value pairs into KPI entry references, focus
 * requests, component toggles, icon updates, popups or a performance-log dump. It stores the
 * request in Vdb before returning, unless an early exit comes first. The flagStart and cntOnResume
 * fields carry state between these callbacks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Implements BPIMain; every public On* method is a lifecycle callback, and the private helpers
    /// are only reached from them.
    /// </summary>
    class CoBAMain : BPIMain
    {
        /// <summary>
        /// Fixed label "CoreMain"; nothing else in this class reads it.
        /// </summary>
        public string Title
        {
            get { return "CoreMain";}
        }

        private static readonly uint TIMER_UPDATE = 30000;
        private string initialFocusID;
        private bool audioFeedback;
        private int loadDepth;
        /// <summary>
        /// Set by StartBPI and again at the end of OnCreate, and cleared by StopBPI; while it is
        /// true a repeated OnCreate returns at once without rebuilding anything.
        /// </summary>
        private bool flagStart = false;
        private AppListManager alm = null;
        private BPIImageManager imageManagerBPI = null;
        /// <summary>
        /// Shared by CheckPerformance and OnResume, and each of them adds one; OnResume reads it to
        /// tell the first resume from later ones.
        /// </summary>
        private int cntOnResume = 0;

        /// <summary>
        /// Only stores the launch options; no manager or singleton is touched until OnCreate.
        /// </summary>
        public CoBAMain(string initialFocusID, bool audioFeedback, int loadDepth)
        {
            FSLogger.DebugEx("initialFocusID=%s, audioFeedback=%s", initialFocusID, audioFeedback ? "T" : "F");
            this.initialFocusID = initialFocusID;
            this.audioFeedback = audioFeedback;
            this.loadDepth = loadDepth;
        }

        /// <summary>
        /// Queued once from OnCreate; when it runs it counts as a resume and marks Vdb as idle.
        /// </summary>
        void CheckPerformance(FSEventManager.Object obj)
        {

            cntOnResume++;
            FSLogger.CheckTimeEx("CheckPerformance");
            Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.Idle, 1);
        }

        /// <summary>
        /// The whole body is timed by the CheckTime scope; its disposal at the end of the using
        /// block closes the measurement.
        /// </summary>
        public void OnCreate()
        {
            FSLogger.DebugEx();

            using (var scope = new CheckTime())
            {
                FSLogger.DebugEx("A");
                // Guards against a second create; without it a new AppListManager would replace
                // the first and the BPI layer would be created again.
                if (flagStart)
                {
                    FSLogger.DebugEx("A");
                    return;
                }

                // The setup sits in its own try so that an exception anywhere in it is only
                // logged; the second block below still starts the BPI layer.
                try
                {
                    string resourcePath = Singleton<ResourceManager>.GetInstance().Path();
                    FSLogger.CheckTimeEx("------------------ OnCreate Start --------------------- BEGIN : resource package: %s", resourcePath);

                    FSEventManager.Send(CheckPerformance, new FSEventManager.Object(0), FSEventManager.Priority.Mid);

                    // The initial focus ID must be set before LoadApp runs further down, so that
                    // the first load can use it.
                    alm = new AppListManager(null);
                    alm.SetInitialFocusID(initialFocusID);

                    // Contents List Provider Initialize
                    BPIFactory.GetInstance().SetResourceRootDir(resourcePath);
                    // The resource root is set before Create so the factory is built against the
                    // resource package path read above.
                    BPIFactory.GetInstance().Create();

                    // Init ContextAware SDK
                    FSParallelThread.Task((object o) =>
                    {
                        if (FSSystemProperty.IsContextAwareSupport)
                        {
                            using (var scope2 = new CheckTime("ContextAwareManager.InitService"))
                            {
                                bool ret = ContextAware.ContextAwareManager.InitService();
                                FSLogger.DebugEx("ContextAwareManager.InitService %s", ret ? "T" : "F");
                            }
                        }
                        return null;
                    }, null, false, 5 * 1000);


                    // Created before LoadApp, and OnTerminate destroys it.
                    imageManagerBPI = new BPIImageManager();
                    imageManagerBPI.Create();

                    // Loads the app list to the configured depth, then asks the ext instance, if
                    // there is one, to refresh everything it holds.
                    using (var scope2 = new CheckTime("OnCreate:LoadApp"))
                    {
                        alm.LoadApp(loadDepth);
                        BPIFactory.GetExtInstance()?.UpdateAll();
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                // Runs even when setup threw, so StartBPI and the VoiceManager singleton creation
                // are always attempted.
                try
                {
                    FSLogger.DebugEx("OnCreate End");
                    StartBPI();

                    FSLogger.DebugEx("OnCreate Done");


                    Singleton<VoiceManager>.GetInstance();

                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                // Set after both try blocks, so a failed create still blocks any later OnCreate
                // from retrying.
                flagStart = true;

            }
        }

        /// <summary>
        /// Collects flags in a single pass over the control pairs, then acts on them in a fixed
        /// order: launcher focus, icon update, T&amp;C popups, performance log, and finally the Vdb
        /// writes.
        /// </summary>
        public void OnAppControlReceived(AppControlEventArgs e)
        {
            FSLogger.DebugEx("OnAppControlReceive: %s,%s", e.CallerAppId, e.ToString());

            bool updateIcon = false;
            bool showTnC = false;
            bool bixbyMode = false;
            string storeId = "";
            string path = "";
            int line = 0;
            bool focusRequestedByLauncher = false;

            // A request from the current assistant app initialises the Bixby manager before any of
            // the control data is handled.
            if (e.receivedApp.CallerApplicationId == GetCurrentDefaultAssistantAppID())
            {
                Singleton<BixbyManager>.GetInstance().Initialize();
            }

            if (e.control != null)
            {
                // A disable_comp or enable_comp pair ends the loop, so pairs enumerated after it
                // are not processed; focus and icon flags already set still take effect.
                foreach (var item in e.control)
                {
                    FSLogger.DebugEx("OnShow   %s = %s", item.Key, item.Value);

                    // Each entry point is recorded as the KPI in-reference; only the four
                    // hardware-key entries mark the request as a launcher focus request.
                    if (item.Key == "entry_point")
                    {
                        if (item.Value == "no_sign_popup")
                        {
                            Singleton<KPILogger>.GetInstance().SetInReference("no_sign_popup");
                        }
                        else if (item.Value == "smarthub_key")
                        {
                            Singleton<KPILogger>.GetInstance().SetInReference("smarthub_key");
                            focusRequestedByLauncher = true;
                        }
                        else if (item.Value == "source_key")
                        {
                            Singleton<KPILogger>.GetInstance().SetInReference("source_key");
                            focusRequestedByLauncher = true;
                        }
                        else if (item.Value == "androidmenu_key")
                        {
                            Singleton<KPILogger>.GetInstance().SetInReference("androidmenu_key");
                            focusRequestedByLauncher = true;
                        }
                        else if (item.Value == "multiview_key")
                        {
                            Singleton<KPILogger>.GetInstance().SetInReference("multiview_key");
                            focusRequestedByLauncher = true;
                        }
                        else if (item.Value == "cold_booting" || item.Value == "booting") // app-service defines "cold_booting"
                        {
                            Singleton<KPILogger>.GetInstance().SetInReference("booting");
                        }
                    }
                    else if (item.Key == "icon_updated" && item.Value == "1")
                    {
                        updateIcon = true;
                    }
                    else if (item.Key == "tnc_show" && item.Value == "1")
                    {
                        showTnC = true;
                    }
                    else if (item.Key == "PERFMON_PATH")
                    {
                        path = item.Value;
                    }
                    else if (item.Key == "PERFMON_LINE_NUM")
                    {
                        // int.Parse throws on a value that is not a number, and nothing in this
                        // method catches it.
                        line = int.Parse(item.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                    }
                    else if (item.Key == "disable_comp")
                    {
                        ControlComponent(e.CallerAppId, item.Value, false);
                        break;
                    }
                    else if (item.Key == "enable_comp")
                    {
                        ControlComponent(e.CallerAppId, item.Value, true);
                        break;
                    }
                    else if (item.Key == "__COBA_REQUEST_FOCUS_GROUPTAG__")
                    {
                        FSEventManager.Send((FSEventManager.Object o) =>
                        {
                            alm?.SetFocusOnShow();
                        }, null, FSEventManager.Priority.Mid);
                    }
                }

                // The focus is moved only when both settings match: for example, with
                // ENABLE_NEW_HOME_USER equal to 1 and SMARTHUB_SHOW_TYPE equal to "full", a
                // smarthub_key launch queues SetFocusOnShow; any other combination leaves the
                // focus alone.
                if (focusRequestedByLauncher)
                {
                    int isNewHomeEnabled;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.ENABLE_NEW_HOME_USER, out isNewHomeEnabled);
                    if (isNewHomeEnabled == 1)
                    {
                        string smarthubtype;
                        FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SMARTHUB_SHOW_TYPE, out smarthubtype);
                        if (smarthubtype == "full")
                        {
                            FSEventManager.Send((FSEventManager.Object o) =>
                            {
                                alm?.SetFocusOnShow();
                            }, null, FSEventManager.Priority.Mid);
                        }
                    }
                }

                if (bixbyMode)
                {
                    Singleton<WebAppCommon>.GetInstance().AddToHomeByStoreId(storeId);
                }

                if (updateIcon)
                {
                    FSEventManager.Send(OnWASIconUpdated, new FSEventManager.Object(null), FSEventManager.Priority.Mid);
                }

                // The network-disabled message is tried first and the disclaimer only if it was
                // not shown; when Message.Show returns true, the method returns without saving the
                // control data or the caller ID.
                if (showTnC)
                {
                    if (Message.Show(Message.Type.NetworkDisable, e.CallerAppId, true))
                    {
                        FSLogger.DebugEx("NetworkDisable return");
                        return;
                    }
                    else if (Message.Show(Message.Type.DisclaimerWarning, e.CallerAppId, true))
                    {
                        FSLogger.DebugEx("DisclaimerWarning return");
                        return;
                    }
                }

                // Both a path and a positive line number are required; in that case the latest log
                // is saved and the method returns before anything is written to Vdb.
                if (!string.IsNullOrEmpty(path) && line > 0)
                {
                    FSLogger.DebugEx("Save Perfmon Log : %s, Line :%d", path, line);
                    FSLogger.SaveLatestLog(path, line);
                    return;
                }
                else
                {
                    // The whole control map is stored as JSON so that other components can read
                    // the last request from Vdb.
                    string str = JsonMap.Serialize(e.control);
                    Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.AppControlData, str);
                    FSLogger.DebugEx("OnAppControlReceive    ========= END");
                }
            }

            // Reached when the control map is null or no early return was taken, so the caller ID
            // is recorded for every request that gets this far.
            Singleton<Vdb>.GetInstance().Set(Vdb.StringKey.CallerAppId, e.CallerAppId);

        }

        /// <summary>
        /// Falls back to "org.tizen.voice-client" when the config value is empty, is
        /// "org.tizen.voice-app", or reading it throws; for example, a stored ID of
        /// "org.tizen.voice-app" returns "org.tizen.voice-client".
        /// </summary>
        static string GetCurrentDefaultAssistantAppID()
        {
            string ret = "org.tizen.voice-client"; // Default ID
            try
            {
                string assistantAppID;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SELECTED_ASSISTANT_APP_ID, out assistantAppID);
                FSLogger.DebugEx("vconfAppID: %s", assistantAppID as string);
                if (assistantAppID == "org.tizen.voice-app" || string.IsNullOrEmpty(assistantAppID))
                {
                    assistantAppID = "org.tizen.voice-client";
                }
                ret = assistantAppID;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return ret;
        }

        public void OnWASIconUpdated(FSEventManager.Object obj)
        {
            using (var scope = new CheckTime("OnWASIconUpdated -> FSWebApp"))
            {
                Singleton<WebAppCommon>.GetInstance().OnWASIconUpdated();
            }
        }

        /// <summary>
        /// Marks the service as started before starting the factory; audio feedback is started only
        /// when it was requested in the constructor.
        /// </summary>
        void StartBPI()
        {
            FSLogger.DebugEx();
            flagStart = true;
            BPIFactory.GetInstance().Start();
            if (audioFeedback)
            {
                Singleton<AudioFeedback>.GetInstance().Start();
            }
        }

        /// <summary>
        /// Tears down in the reverse order of StartBPI: audio feedback is stopped before the
        /// factory.
        /// </summary>
        void StopBPI()
        {
            FSLogger.DebugEx();
            flagStart = false;

            if (audioFeedback)
            {
                Singleton<AudioFeedback>.GetInstance().Stop();
            }
            BPIFactory.GetInstance().Stop();
        }

        /// <summary>
        /// Empty component or caller IDs are logged and ignored; otherwise the request is passed to
        /// ComponentControlManager together with the caller.
        /// </summary>
        void ControlComponent(string callerId, string compId, bool enable)
        {
            using (var scope = new CheckTime($"ControlComponent {compId}, {callerId}, enable :{enable}"))
            {
                if (string.IsNullOrEmpty(compId))
                {
                    FSLogger.DebugEx("CompID is empty");
                    return;
                }
                if (string.IsNullOrEmpty(callerId))
                {
                    FSLogger.DebugEx("callerId is empty");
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
            FSLogger.DebugEx();
            // Vdb is reset on hide so that a later show starts from a clean state.
            Singleton<Vdb>.GetInstance().ResetOnHide();
        }

        public void OnLocaleChanged(string changedLocale)
        {
            FSLogger.DebugEx();
            Singleton<MenuLanguageUtil>.GetInstance().UpdateMenuLanguage();
            // The null-conditional call lets a locale change arrive before OnCreate has built the
            // app list manager.
            alm?.UpdateAll();
        }

        public void OnLowMemory()
        {
            FSLogger.DebugEx();
        }

        public void OnPause()
        {
            FSLogger.DebugEx();
        }

        /// <summary>
        /// alm is dereferenced here without a check, so OnCreate must have run before the first
        /// resume.
        /// </summary>
        public void OnResume()
        {
            FSLogger.DebugEx("OnResume : %d", cntOnResume);

            FSLogger.CheckTimeEx("alm:%s", alm.ToString());

            Singleton<KPILogger>.GetInstance().SetInReference("resume");

            // Focus is restored only when the counter is already above zero; if the queued
            // CheckPerformance has run first, even the first resume restores focus.
            if (cntOnResume != 0)
            {
                alm?.SetFocusOnShow();
            }
            cntOnResume++;

        }

        public void OnShow()
        {
            FSLogger.DebugEx();
            if (audioFeedback)
            {
                Singleton<AudioFeedback>.GetInstance().Play(AudioFeedback.Pattern.Home_Open);
            }

            // Clears the focus-move counter so that each show starts counting from zero.
            Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.FocusMove, 0);
        }

        /// <summary>
        /// Both managers are dereferenced without null checks, so this relies on OnCreate having
        /// created them; after it both fields are null.
        /// </summary>
        public void OnTerminate()
        {
            FSLogger.DebugEx();
            // The context-aware service is released only under the same support check that guarded
            // its initialisation in OnCreate.
            if (FSSystemProperty.IsContextAwareSupport)
            ContextAware.ContextAwareManager.FiniService();

            imageManagerBPI.Destroy();
            imageManagerBPI = null;

            alm.Finish();
            alm = null;

            // The KPI logger singleton is released last, after the managers that may still log
            // through it have finished.
            KPILogger.ReleaseInstance();
        }
    }
}
