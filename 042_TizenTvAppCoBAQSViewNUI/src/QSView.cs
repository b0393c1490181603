/*
 * Implements the BPI view interface on top of a NUIApp that the constructor creates; the
 * constructor also records the creating thread's ID for CheckMainThread to compare against.
 * AddItem and UpdateItem pass entities with setting-layer IDs to EntityMgr, and every AddItem
 * entity also reaches OnCreateDictionary. Start connects EventMgr's show, hide and resume events
 * and the app's BPI events to InvokeBPIEvent, which delivers them to weakly held listeners, so
 * Start must run before any event can reach them. Message boxes and toasts are forwarded to their
 * singleton views, and many other calls only log and return a fixed value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Tizen.Applications;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.QSView.NUI.BaseUtils;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    public class QSView : BPIBase
    {
        private readonly NUIApp nuiApp;
        /// <summary>
        /// ManagedThreadId of the thread that built this object; CheckMainThread compares against
        /// it.
        /// </summary>
        private readonly int mainThreadID = 0;
        /// <summary>
        /// Listeners are weak references, and this list is locked on itself. Dead entries are
        /// skipped on dispatch and purged by UnregisterEvent.
        /// </summary>
        private readonly List<WeakReference<OnBPIListener>> listEvent = new List<WeakReference<OnBPIListener>>();
        /// <summary>
        /// Filled on the first resume-show event.
        /// </summary>
        WidgetLoader instanceLoader = null;
        /// <summary>
        /// Created on the first GetLibrary call and returned on every later one.
        /// </summary>
        LibraryImpl library = null;
        public QSView()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] QSView START");
            // Captured first, so CheckMainThread compares against the thread that constructed the
            // view.
            mainThreadID = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
            CommLogger.InfoC($"MainThread ID: {mainThreadID}");
            nuiApp = new NUIApp();
            // The field is passed by reference, which C# allows for a readonly field only inside a
            // constructor.
            nuiApp.SetNUIAppHander(ref nuiApp);
            CommLogger.InfoC("[PERFORMANCE_TEST] QSView END");
        }
        public static QSView Alloc()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] Alloc");
            return new QSView();
        }
        public object AddItem(object parent, Entity entity)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] AddItem START");
            // Only IDs containing one of the two setting-layer substrings, for example
            // "s/setting.layer.x", are started. A null entity fails both tests because ?. makes
            // each Contains yield null, which does not equal true.
            if (entity?.ID.Contains("s/setting.layer.")==true || entity?.ID.Contains("s/hotel.setting.layer.")==true)
            {
                CommLogger.InfoC($"-----------Add Item: {entity?.ID}, {entity?.Visible}, {entity?.Elements?.Length}------------");
                PrintElmLog(entity);

                CheckMainThread();
                EntityMgr.Instance.OnStart(entity);
                // The exit timer is started only while the view type is E_VIEW_SETTING, with
                // ResourceDef.ExitSeconds and a normal exit type.
                if (ViewTypes.viewType == ViewTypes.ViewType.E_VIEW_SETTING ){
                    CommLogger.InfoC("Start timer!!");
                    ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
                }
            }
            // Runs for every entity, filtered or not. The entity itself is returned as the item
            // handle, and MoveItem later casts handles back to Entity.
            EntityMgr.Instance.OnCreateDictionary(entity, parent);

            CommLogger.InfoC("[PERFORMANCE_TEST] AddItem END");
            return entity;
        }
        public ApplicationInfo AppInfo()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] AppInfo");
            return nuiApp.ApplicationInfo;
        }
        public new void Create()
        {
            CommLogger.Error("[PERFORMANCE_TEST] Create");
        }
        public new void Destroy()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] Destroy");
        }
        public Tizen.Applications.DirectoryInfo DirInfo()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] DirInfo");
            return nuiApp.DirectoryInfo;
        }
        public Entity FocusedEntity()
        {
            // Returns whatever EntityMgr holds as FocusedEntityId; the thread check only logs.
            CommLogger.InfoC($"[PERFORMANCE_TEST] FocusedEntity {EntityMgr.Instance.FocusedEntityId}");
            CheckMainThread();
            return EntityMgr.Instance.FocusedEntityId;

        }
        public LibraryBase GetLibrary()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] GetLibrary START");
            if (library == null)
            {
                library = new LibraryImpl();
            }
            CommLogger.InfoC("[PERFORMANCE_TEST] GetLibrary END");
            return library;
        }
        public new void Hide(VisibleType type)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] Hide");
        }
        public object InsertItem(object parent, object previous, Entity entity)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] InsertItem");
            CheckMainThread();
            return null;
        }
        /// <summary>
        /// These visibility and mode queries return constants and read no view: IsMessageBoxVisible
        /// gives false and the others give true.
        /// </summary>
        public bool IsMenuVisible()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] IsMenuVisible");
            return true;
        }

        public bool IsMessageBoxVisible()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] IsMessageBoxVisible");
            return false;
        }

        public bool IsMovingMode()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] IsMovingMode");
            return true;
        }

        public bool IsOnScreen(object curr)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] IsOnScreen");
            return true;
        }

        public bool IsVisible(object curr)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] IsVisible");
            return true;
        }
        /// <summary>
        /// Returns the ID captured at construction, not the current thread's ID.
        /// </summary>
        public int MainThreadID()
        {
            return mainThreadID;
        }
        public bool MoveItem(object parent, object previous, object curr)
        {
            // Handles are cast back to Entity, which works for what AddItem returned; any other
            // non-null object throws InvalidCastException.
            Entity entPre = (Entity)previous;
            Entity entCur = (Entity)curr;
            Entity entPar = (Entity)parent;

            CommLogger.InfoC($"[PERFORMANCE_TEST] MoveItem {entPar?.ID}, prev {entPre?.ID}, curr {entCur?.ID}.");

            // A null previous means a move to the front. It is only logged, and OnMoveItem still
            // receives null for the previous entity.
            if (previous == null)
            {
                CommLogger.InfoC("Move to first !!");
            }
            // EntityMgr is told only when both parent and current exist, and it gets the current
            // entity before the previous one; true is returned either way.
            if (parent != null && entCur != null)
            {
                EntityMgr.Instance.OnMoveItem(entPar, entCur, entPre);
            }
            return true;
        }
        /// <summary>
        /// Returns null; a caller's using statement over null is legal and disposes nothing.
        /// </summary>
        public IDisposable NewBulkOperation()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] NewBulkOperation");
            CheckMainThread();
            return null;
        }

        public new void NotifyDownloadDone(string url)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] NotifyDownloadDone " + url);
            CheckMainThread();
        }
        public new void Pause()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] Pause");
            CheckMainThread();
        }
        public void RegisterApp(BPIMain app)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] RegisterApp START");
            nuiApp.RegisterApp(app);
            CommLogger.InfoC("[PERFORMANCE_TEST] RegisterApp END");
        }
        /// <summary>
        /// A listener added twice is stored twice and gets each event twice.
        /// </summary>
        public void RegisterEvent(OnBPIListener listener)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] RegisterEvent START");
            lock (listEvent)
            {
                listEvent.Add(new WeakReference<OnBPIListener>(listener));
            }
            CommLogger.InfoC("[PERFORMANCE_TEST] RegisterEvent END");
        }

        public bool RegisterViewFactory(object viewFactory)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] RegisterViewFactory");
            return false;
        }
        /// <summary>
        /// Only one external widget is kept; a second registration replaces the first.
        /// </summary>
        public void RegisterWidget(ExternalWidget widget)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] RegisterWidget");
            CobaExten.ExWidget = widget;
        }

        public RemoteType RemoteType()
        {
            CommLogger.InfoC($"[PERFORMANCE_TEST] RemoteType {CobaExten.remoteType}");
            return CobaExten.remoteType;
        }
        public bool RemoveItem(object curr)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] RemoveItem");
            CheckMainThread();
            return true;
        }
        public bool RequestMove(object obj, bool timeout = false)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] RequestMove");
            CheckMainThread();
            return true;
        }
        /// <summary>
        /// VconfPreloading returns at its first await, so nuiApp.Run starts without waiting for the
        /// reads.
        /// </summary>
        public void RunApplication(string[] args)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] RunApplication START");
            VconfPreloading();
            nuiApp.Run(args);
            CommLogger.InfoC("[PERFORMANCE_TEST] RunApplication END");
        }
        public void SetCheckShowStatusHandler(CheckShowStatusHandler handler)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] SetCheckShowStatusHandler");
            CheckMainThread();
            nuiApp?.SetCheckShowStatusHandler(handler);
        }

        public bool SetFocus(object curr)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] SetFocus");
            CheckMainThread();

           return true;
        }
        public void SetGetURLHandler(GetPathHandler handler)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] SetGetURLHandler");

        }

        public void SetResourceRootDir(string dir)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] SetResourceRootDir: " + dir);
        }
        public void SetUseDoneImageHandler(UseDoneImageHandler handler)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] SetUseDoneImageHandler");
        }

        public void SetWindowVisible(bool visible, bool keepVisible)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] SetWindowVisible");
            CheckMainThread();
        }
        public new void Show(VisibleType type)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] Show");
        }
        public bool ShowMenu()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] ShowMenu");
            CheckMainThread();
            return true;
        }

        /// <summary>
        /// msgBox must be non-null, since its contents and title are read for the log before
        /// anything else.
        /// </summary>
        public void ShowMessageBox(MessageBox msgBox)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] ShowMessageBox " + msgBox.Contents() + ", " + msgBox.Title());
            CheckMainThread();
            // Shown on the calling thread; CheckMainThread only logs a mismatch.
            CbMessageBox.Instance.Show(msgBox);
        }
        public void ShowToastDebugPopup(ToastPopup toastPopup)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] ShowToastDebugPopup");
        }
        public void ShowToastPopup(ToastPopup toastPopup)
        {
            CommLogger.InfoC($"[PERFORMANCE_TEST] ShowToastPopup START: {toastPopup.ImageUrl()},{toastPopup.Message()}, {toastPopup.ToastType()}");
            CheckMainThread();
            // A toast with no image URL goes to the text toast; any non-null URL, even an empty
            // one, selects the image toast.
            if (toastPopup.ImageUrl() == null)
            {
                ToastPopupView.Instance.Show(toastPopup);
            }
            else
            {
                ToastImagePopupView.Instance.Show(toastPopup);
            }
            CommLogger.InfoC("[PERFORMANCE_TEST] ShowToastPopup END");
        }
        /// <summary>
        /// Each call adds the handlers again, so calling Start twice would deliver every event to
        /// listeners twice.
        /// </summary>
        public new void Start()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] Start START");
            EventMgr.Instance.UIShowEvent += OnUIShowEvent;
            EventMgr.Instance.UIHideEvent += OnUIHideEvent;
            EventMgr.Instance.UIResumShowEvent += OnUIResumShowEvent;
            nuiApp.BpiEvent += InvokeBPIEvent;
            CommLogger.InfoC("[PERFORMANCE_TEST] Start END");
        }
        public new void Stop()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] Stop");
        }
        public void UnregisterEvent(OnBPIListener listener)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] UnregisterEvent START");
            lock (listEvent)
            {
                // Drops every entry for this listener, plus any entry whose Get yields null.
                listEvent.RemoveAll(item => item.Get() == listener || item.Get() == null);
            }
            CommLogger.InfoC("[PERFORMANCE_TEST] UnregisterEvent END");
        }

        public bool UnregisterViewFactory(object viewFactory)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] UnregisterViewFactory");
            return false;
        }
        /// <summary>
        /// Clears the static widget, whichever widget is passed.
        /// </summary>
        public void UnregisterWidget(ExternalWidget widget)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] UnregisterWidget");
            CobaExten.ExWidget = null;
        }
        /// <summary>
        /// A null entity returns true before any logging. As in AddItem, only setting-layer IDs
        /// reach EntityMgr.OnUpdate, and the result is true either way.
        /// </summary>
        public bool UpdateItem(object curr, Entity entity)
        {
            if(entity == null)
            {
                return true;
            }
            if (entity?.ID.Contains("s/setting.layer.")==true || entity?.ID.Contains("s/hotel.setting.layer.")==true)
            {
                CommLogger.InfoC($"-----------Update Item: {entity?.ID}, {entity?.Visible}, {entity?.Elements?.Length}------------");
                PrintElmLog(entity);

                CheckMainThread();

                CommLogger.InfoC($"UpdateItem entity={entity?.ID}, {entity?.ClassID}, {entity?.InstanceID}");
                EntityMgr.Instance.OnUpdate(entity);
            }
            return true;
        }
        public void VisibleChange(bool visible, bool ani = true, DimType type = DimType.Full, bool keepVisible = false)
        {
            CommLogger.Error($"[PERFORMANCE_TEST]: VisibleChange {visible}");

            // Hiding clears the language-popup flag, lets a registered external widget run OnHide,
            // and sends focus-in with 0, where CbMessageBox sends 1.
            if(visible == false)
            {
				CobaExten.IsLangPopupVisible = false;
				CobaExten.ExWidget?.OnHide();

			EventMgr.Instance.OnSettingFocusInEventHandler(0);
            }
            else
            {
                // Showing ends the exit timer that AddItem may have started.
                CobaExten.IsLangPopupVisible = true;
                ExitTimer.Instance.OnEndTimer();
            }
        }
        public int WindowID()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST] WindowID");
            return nuiApp.WindowID();
        }
        /// <summary>
        /// Reads each key on a thread-pool thread and discards the values, so only the reads
        /// themselves have any effect. Because the method is async void, the caller cannot await
        /// it.
        /// </summary>
        private static async void VconfPreloading(){
            await Task.Run(() => {
                Vconf.GetString("memory/appfw/current_partial_appid");
                Vconf.GetString("memory/appfw/current_fullscreen_appid");
                Vconf.GetString("db/menu_widget/language");
                Vconf.GetString("db/dotnet/tizen_api_path");
                Vconf.GetString("db/dotnet-tv/tizen_api_path");
                int ret;
                Vconf.GetInt("db/sdk/emulator", out ret);
                Vconf.GetInt("db/system/country", out ret);
                Vconf.GetString("db/mw/mso_config");    
                Vconf.GetString("db/mvpd_list/is_ipcontrol");
                Vconf.GetString("db/mvpd_list/selected_mvpd");
                Vconf.GetString("db/appfw/overlay_home_appid");
                Vconf.GetString("db/menu_widget/regionformat");
                Vconf.GetInt("db/setting/accessibility/font_size", out ret);
                Vconf.GetString("db/homedatacontrol/disclaimeragrees");    
                Vconf.GetString("db/comss/countrycode");    
                Vconf.GetInt("db/menu/system/accessibility/highcontrast", out ret);
                Vconf.GetInt("db/menu/system/accessibility/focuszoom", out ret);
                Vconf.GetInt("memory/menu/network/screenmirroring/tv_access_status", out ret);
                bool bret;
                Vconf.GetBool("db/menu/system/accessibility/slow_key_repeat", out bret);
                Vconf.GetInt("db/sysman/rotation_state", out ret);
                Vconf.GetString("memory/multiscreen/info");    
                Vconf.GetString("memory/eden/source/current_source");
                Vconf.GetInt("db/mbr/activityindex", out ret);
                Vconf.GetString("memory/wrt/most_recent_foreground");
                Vconf.GetString("memory/volt/last_service");
                Vconf.GetInt("memory/epg/guide_show", out ret);
                Vconf.GetBool("db/multi-assistant/aov_normal_off", out bret);
                Vconf.GetString("memory/wizard/wizard_mode");
                Vconf.GetBool("memory/org.tizen.ug-mheg/numeric-key-active", out bret);
                Vconf.GetBool("memory/hbbtv/numerical-keys-registered", out bret);
                Vconf.GetInt("db/menu/support/use_mode", out ret);
                Vconf.GetString("db/theme/theme-type");    
                Vconf.GetString("db/theme/theme-path");
                Vconf.GetBool("db/setting/accessibility/tts", out bret);
                Vconf.GetString("db/multi-assistant/default_assistant_appid");
                Vconf.GetInt("memory/volt/firstscreen_state", out ret);
                Vconf.GetString("db/quicksetting/list");    
                Vconf.GetString("memory/mledmultiview/status");
                Vconf.GetInt("db/bluetooth/status", out ret);
                Vconf.GetInt("file/private/sound/feature/SpeakerSelection", out ret);
                Vconf.GetString("db/menu/network/network_type");
                Vconf.GetInt("memory/dnet/status", out ret);
                Vconf.GetInt("memory/tvs-ht-service/is_ready", out ret);
                Vconf.GetInt("db/menu/maintenance_mode", out ret);
                Vconf.GetString("memory/quick_setting_app/state_to_launch");
                Vconf.GetInt("memory/quick_setting_app/show_status", out ret);
            });
        }
        /// <summary>
        /// Logs the current element's UIJson and then each element's. A null entity or element
        /// array logs a single line instead. The interpolated index prints with a literal dollar
        /// sign, for example [$2].
        /// </summary>
        private void PrintElmLog(Entity entity)
        {
            if(entity ==null|| entity?.Elements == null )
            {
                CommLogger.InfoC("Null data!");
            }
            else
            {
                CommLogger.InfoC("Current: " + entity?.CurrentElement?.UIJson);
                for(var i=0; i<entity?.Elements?.Length; i++)
                {
                    CommLogger.InfoC($"[${i}]: {entity?.Elements[i]?.UIJson}");
                }
                CommLogger.InfoC("-----------------------------------------------------------------------");
            }
        }
        /// <summary>
        /// A mismatch is only logged; the call carries on on the calling thread.
        /// </summary>
        private void CheckMainThread()
        {
            int threadID = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (mainThreadID != threadID)
            {
                CommLogger.InfoC($"QAView has been called by ThreadID[{threadID}]  (Main:[{mainThreadID}])");
            }
        }
        /// <summary>
        /// Show maps to GuiShowFinished, hide to CloseAnimationFinished and resume-show to
        /// CloseAnimationStarted.
        /// </summary>
        private void OnUIShowEvent()
        {
            CommLogger.InfoC("[BPIEVENT]: Receive BPI Show event");
            InvokeBPIEvent(BPIEvent.GuiShowFinished);
        }

        private void OnUIHideEvent()
        {
            CommLogger.InfoC("[BPIEVENT]: Receive BPI Hide event");
            InvokeBPIEvent(BPIEvent.CloseAnimationFinished);
        }

        private void OnUIResumShowEvent()
        {
            CommLogger.InfoC("[BPIEVENT]: Receive BPI Show Finished event");
            // The WidgetLoader singleton is looked up once and kept in instanceLoader.
            if (instanceLoader == null)
            {
                instanceLoader = Singleton<WidgetLoader>.GetInstance();
            }
            InvokeBPIEvent(BPIEvent.CloseAnimationStarted);
        }

        private void InvokeBPIEvent(BPIEvent e)
        {
            CommLogger.InfoC($"[PERFORMANCE_TEST] InvokeBPIEvent START {e}");
            // Live listeners are copied under the lock and called after it is released, so a
            // callback that registers or unregisters cannot change the list mid-loop.
            using(new CheckDeadlock($"InvokeBPIEvent:{e}"))
            {
                List<OnBPIListener> listTmp = new List<OnBPIListener>();
                lock (listEvent)
                {
                    foreach (WeakReference<OnBPIListener> item in listEvent)
                    {
                        OnBPIListener res;
                        item.TryGetTarget(out res);
                        if (res != null)
                        {
                            listTmp.Add(res);
                        }
                    }
                }
                int cnt = 0;
                foreach (OnBPIListener item in listTmp)
                {
                    // cnt counts from 1, so with three listeners the log lines read 1/3, 2/3 and
                    // 3/3.
                    ++cnt;
                    CommLogger.InfoC($" :{item.GetType().Name} ({cnt}/{listTmp.Count})");
                    item.OnBPIEvent(e);
                }

            }
            CommLogger.InfoC("[PERFORMANCE_TEST] InvokeBPIEvent END");

        }
    }
}
