/*
 * Implements BPIBase by forwarding item operations to the ImplViewDB singleton and sending message
 * boxes, toasts and Pause as Bundles over IPCProxy. Most window, menu and view calls only log or
 * return fixed values. The thread that runs the constructor is recorded as the main thread, and
 * CheckMainThread compares each BPI call against it. The constructor also initializes the
 * SocketServer, requests ImplViewDB through a parallel task and builds the ServiceApp. RegisterApp
 * and RunApplication forward to that ServiceApp, so they depend on the constructor having
 * completed.
 */
using System;
using System.Threading;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BusinessData;

using Tizen.Applications;
using Tizen.TV.Service.CoBA.BPI.Library;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    using static Tizen.TV.Service.CoBA.BPI.BPIStateManager;

    public class ImplDB : BPIBase
    {
        /// <summary>
        /// Managed ID of the thread that ran the constructor. It is set once, then read by
        /// CheckMainThread and MainThreadID.
        /// </summary>
        public int mainThreadID { get; private set; }
        /// <summary>
        /// Created in the constructor and handed to itself by ref. RegisterApp and RunApplication
        /// forward to it.
        /// </summary>
        ServiceApp serviceApp;

        /// <summary>
        /// Listeners are held by the BPIStateManager singleton, not by this object; UnregisterEvent
        /// removes them from the same place.
        /// </summary>
        public void RegisterEvent(OnBPIListener listener)
        {
            Singleton<BPIStateManager>.GetInstance().RegisterEvent(listener);
        }

        public void UnregisterEvent(OnBPIListener listener)
        {
            Singleton<BPIStateManager>.GetInstance().UnregisterEvent(listener);
        }

        /// <summary>
        /// Created by GetLibrary on first use and reused afterwards.
        /// </summary>
        private LibraryImpl library = null;

        public ImplDB() : base()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: DGB_DB");
            using (new CheckTime("CT:DGB_DB()"))
            {
                Singleton<SocketServer>.GetInstance().Initialize();
                // Requests the ImplViewDB singleton inside FSParallelThread.Task rather than
                // directly on this thread; the delegate's return value is null. Later item calls
                // use the same singleton.
                FSParallelThread.Task(delegate
                {
                    FSLogger.InfoC("Create ImplViewDB Instance with DB Tables");
                    Singleton<ImplViewDB>.GetInstance();
                    return null;
                });

                // The thread running this constructor becomes the reference for every later
                // CheckMainThread call.
                mainThreadID = Thread.CurrentThread.ManagedThreadId;
                FSLogger.DebugC("MainThread ID: {0}", mainThreadID);

                serviceApp = new ServiceApp();
                // SetServiceAppHander receives the field by reference, after the field has been
                // assigned.
                serviceApp.SetServiceAppHander(ref serviceApp);
            }

            FSLogger.DebugC("[PERFORMANCE_TEST]: DGB_DB END");
        }

        public int MainThreadID()
        {
            return mainThreadID;
        }

        public void Create()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: Create");
        }

        public void Destroy()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: Destroy");
        }

        public void Start()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: Start");
            FSLogger.CheckTimeC("GUI Start - END");
        }

        public void Stop()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: Stop");
        }

        /// <summary>
        /// Only logs. On a mismatch it writes an error and logs an Exception object without
        /// throwing it, so the BPI call still proceeds on the other thread.
        /// </summary>
        private void CheckMainThread()
        {
            int curTrhreadId = Thread.CurrentThread.ManagedThreadId;
            if(mainThreadID != curTrhreadId)
            {
                FSLogger.ErrorC("BPI Call has been called by ThreadID ({0}) / MainThreadID ({1})", curTrhreadId, mainThreadID);
                FSLogger.Exception(new Exception("BPI Call has been called from worker thread. It should be called by main thread"));
            }
            FSLogger.DebugC("BPI Call has been called by MainThread ({0})", curTrhreadId == mainThreadID ? "TRUE" : "FALSE");
        }

        public void Pause()
        {
            CheckMainThread();
            Singleton<IPCProxy>.GetInstance().Send("Pause", null);
        }

        public void SetWindowVisible(bool visible, bool keepVisible)
        {
            CheckMainThread();
        }

        /// <summary>
        /// Each item operation follows the same steps: check the thread, time the call with a
        /// CheckTime that the using declaration disposes at method end, delegate to ImplViewDB, and
        /// return its result unchanged.
        /// </summary>
        public object AddItem(object parent, Entity entity)
        {
            CheckMainThread();
            using var _ = new CheckTime("DGB_DB_AddItem");
            var result = Singleton<ImplViewDB>.GetInstance().AddItem(parent, entity);
            _.Check("STEP");
            return result;
        }
        public object InsertItem(object parent, object previous, Entity entity)
        {
            CheckMainThread();
            using var _ = new CheckTime("DGB_DB_InsertItem");
            var result = Singleton<ImplViewDB>.GetInstance().InsertItem(parent, previous, entity);
            _.Check("STEP");
            return result;
        }
        public bool UpdateItem(object curr, Entity entity)
        {
            CheckMainThread();
            using var _ = new CheckTime("DGB_DB_UpdateItem");
            var result = Singleton<ImplViewDB>.GetInstance().UpdateItem(curr, entity);
            _.Check("STEP");
            return result;
        }
        public bool RemoveItem(object curr)
        {
            CheckMainThread();
            using var _ = new CheckTime("DGB_DB_RemoveItem");
            var result = Singleton<ImplViewDB>.GetInstance().RemoveItem(curr);
            _.Check("STEP");
            return result;
        }
        public bool MoveItem(object parent, object previous, object curr)
        {
            CheckMainThread();
            using var _ = new CheckTime("DGB_DB_MoveItem");
            var result = Singleton<ImplViewDB>.GetInstance().MoveItem(parent, previous, curr);
            _.Check("STEP");
            return result;
        }
        public bool RequestMove(object obj, bool timeout = false)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: RequestMove");
            CheckMainThread();
            using var _ = new CheckTime("DGB_RequestMove");
            var result = Singleton<ImplViewDB>.GetInstance().RequestMove(obj, timeout);
            _.Check("STEP");
            return result;
        }
        public bool SetFocus(object curr)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: SetFocus");
            CheckMainThread();
            using var _ = new CheckTime("DGB_SetFocus");
            // Focus is sent to ImplViewDB as a "SetFocus" message carrying the item, through
            // SendWithUID.
            var result = Singleton<ImplViewDB>.GetInstance().SendWithUID("SetFocus", curr);
            _.Check("STEP");
            return result;
        }
        /// <summary>
        /// Always true, with no lookup; IsVisible below behaves the same.
        /// </summary>
        public bool IsOnScreen(object curr)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: IsOnScreen");
            //Not implemented
            return true;
        }
        public bool IsVisible(object curr)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: IsVisible");
            //Not implemented
            return true;
        }
        public bool ShowMenu()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: ShowMenu");
            //Not impl
            CheckMainThread();
            return true;
        }
        /// <summary>
        /// Read from the EntityCache singleton, not from ImplViewDB.
        /// </summary>
        public Entity FocusedEntity()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: FocusedEntity");
            CheckMainThread();
            return Singleton<EntityCache>.GetInstance().FocusEntity();
        }

        public void SetGetURLHandler(GetPathHandler handler)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: SetGetURLHandler");
        }
        public void SetCheckShowStatusHandler(CheckShowStatusHandler handler)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: SetCheckShowStatusHandler");
            CheckMainThread();
        }
        public void SetUseDoneImageHandler(UseDoneImageHandler handler)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: SetUseDoneImageHandler");
            //Not implemented
        }
        public void SetResourceRootDir(string dir)
        {
            FSLogger.ErrorC("[PERFORMANCE_TEST]: SetResourceRootDir: {0}", dir);
            //Not implemented
        }

        /// <summary>
        /// The new modifier hides any Alloc inherited from BPIBase. Calls written as ImplDB.Alloc
        /// get an ImplDB that runs the full constructor, including its thread recording and startup
        /// work.
        /// </summary>
        public static new ImplDB Alloc()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: Alloc");
            return new ImplDB();
        }

        public void NotifyDownloadDone(string url)
        {
            FSLogger.ErrorC("[PERFORMANCE_TEST]: NotifyDownloadDone {0}", url);
            CheckMainThread();
            //Not implemented
        }
        public void RegisterApp(BPIMain app)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: RegisterApp");
            serviceApp.RegisterApp(app);
            FSLogger.DebugC("[PERFORMANCE_TEST]: RegisterApp END");
        }

        public void RunApplication(string[] args)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: RunApplication");
            serviceApp.Run(args);
            FSLogger.DebugC("[PERFORMANCE_TEST]: RunApplication End");
        }

        /// <summary>
        /// Always reports moving mode.
        /// </summary>
        public bool IsMovingMode()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: IsMovingMode");
            return true;
        }

        /// <summary>
        /// View factories are refused: both register and unregister return false.
        /// </summary>
        public bool RegisterViewFactory(object viewFactory)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: RegisterViewFactory");
            return false;
        }

        public bool UnregisterViewFactory(object viewFactory)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: UnregisterViewFactory");
            return false;
        }

        /// <summary>
        /// Returns null. A using statement accepts a null resource without error.
        /// </summary>
        public IDisposable NewBulkOperation()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: NewBulkOperation");
            CheckMainThread();
            //Not implemented
            return null;
        }

        internal void SetUiUpdateEnabled(bool enabled)
        {
            FSLogger.ErrorC("[PERFORMANCE_TEST]: SetUiUpdateEnabled {0}", enabled ? "TRUE" : "FALSE");
            //Not implemented
        }
        private static void LoadResources()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: not support this api");
        }
        public void Show(VisibleType type)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: not support this api");
        }
        public void Hide(VisibleType type)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: not support this api");
        }
        public void RegisterWidget(ExternalWidget widget)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: RegisterWidget");
        }
        public void UnregisterWidget(ExternalWidget widget)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: UnregisterWidget");
        }

        public void VisibleChange(bool visible, bool ani = true, DimType type = DimType.Full, bool keepVisible = false)
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: VisibleChange");
        }



        /// <summary>
        /// Both return null rather than platform information.
        /// </summary>
        public Tizen.Applications.DirectoryInfo DirInfo()
        {
            return null;
        }

        public Tizen.Applications.ApplicationInfo AppInfo()
        {
            return null;
        }

        /// <summary>
        /// Flattens the message box into string entries of a Bundle and sends it as
        /// "ShowMessageBox". The box is first registered with CallbackManager, and the returned ID
        /// travels as MsgBoxId. A null title becomes an empty string; image and icon are added only
        /// when non-empty. Any exception is logged and nothing is sent; the Bundle is disposed
        /// either way.
        /// </summary>
        public void ShowMessageBox(MessageBox msgBox)
        {
            using (Bundle data = new Bundle())
            {
                try
                {
                    int msgBoxId = Singleton<CallbackManager>.GetInstance().RegisterMsgBox(msgBox);
                    string title = msgBox.Title()??string.Empty;
                    data.AddItem("MSGTITLE", title);

                    data.AddItem("MSGCONTENTS", msgBox.Contents());

                    data.AddItem("MSGFOCUSINDEX", msgBox.FocusButtonIndex().ToString());

                    if (!String.IsNullOrEmpty(msgBox.Image()))
                    {
                        data.AddItem("MSGIMG", msgBox.Image());
                    }

                    if (!String.IsNullOrEmpty(msgBox.Icon()))
                    {
                        data.AddItem("MSGICON", msgBox.Icon());
                    }

                    data.AddItem("MSGDIMTYPE", ((int)msgBox.GetDimType()).ToString());

                    // Buttons are numbered from zero. With two buttons the bundle holds
                    // MSGBUTTONNUM "2", BUTTON0 and BUTTON1, in list order.
                    var list = msgBox.ListButtons();
                    data.AddItem("MSGBUTTONNUM", list.Count.ToString());
                    
                    for (int i = 0; i < list.Count; i++)
                    {
                        string itemKey = "BUTTON" + i.ToString();
                        data.AddItem(itemKey, list[i].Text());
                    }
                    data.AddItem("MsgBoxId", msgBoxId.ToString());
                    data.AddItem("MsgBoxType", ((int)msgBox.Type()).ToString());
                    // When the list is null or empty, neither MsgExtraNum nor any MsgExtraContent
                    // key is added.
                    var msgExtraContent = msgBox.ExtraContents();
                    if (msgExtraContent != null && msgExtraContent.Count > 0)
                    {
                        data.AddItem("MsgExtraNum", msgExtraContent.Count.ToString());

                        for (int i = 0; i < msgExtraContent.Count; i++)
                        {
                            string itemKey = "MsgExtraContent" + i.ToString();
                            data.AddItem(itemKey, msgExtraContent[i]);
                        }
                    }

                    Singleton<IPCProxy>.GetInstance().Send("ShowMessageBox", data);
                }
                catch(Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Packs the toast the same way, without a callback ID. Message, type, position and timeout
        /// are always added; image and background image only when non-empty. Enums are sent as
        /// their integer values in text.
        /// </summary>
        public void ShowToastPopup(ToastPopup toastPopup)
        {
            using (Bundle data = new Bundle())
            {
                try
                {
                    data.AddItem("TOASTMSG", toastPopup.Message());

                    if (!String.IsNullOrEmpty(toastPopup.ImageUrl()))
                    {
                        data.AddItem("TOASTIMG", toastPopup.ImageUrl());
                    }

                    if (!String.IsNullOrEmpty(toastPopup.BGImageUrl()))
                    {
                        data.AddItem("TOASTBGIMG", toastPopup.BGImageUrl());
                    }

                    data.AddItem("TOASTTYPE", ((int)toastPopup.ToastType()).ToString());

                    data.AddItem("TOASTPOS", ((int)toastPopup.ToastPosition()).ToString());
                    data.AddItem("TOASTTIME", toastPopup.Timeout().ToString());
                    Singleton<IPCProxy>.GetInstance().Send("ShowToastPopup", data);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Has no body, so debug toasts are never sent.
        /// </summary>
        public void ShowToastDebugPopup(ToastPopup toastPopup)
        {
        }

        /// <summary>
        /// Both report false regardless of what was sent over IPC.
        /// </summary>
        public bool IsMenuVisible()
        {
            return false;
        }

        public bool IsMessageBoxVisible()
        {
            return false;
        }
        /// <summary>
        /// Returns the process-wide RemoteUtil.remoteType, so callers see whatever value was last
        /// set there.
        /// </summary>
        public RemoteType RemoteType()
        {
            return RemoteUtil.remoteType;
        }

        /// <summary>
        /// Creates the LibraryImpl on the first call and returns the same instance afterwards.
        /// </summary>
        public LibraryBase GetLibrary()
        {
            FSLogger.DebugC("[PERFORMANCE_TEST]: GetLibrary");
            if (library == null)
            {
                library = new LibraryImpl();
            }
            FSLogger.DebugC("[PERFORMANCE_TEST]: GetLibrary END");
            return library;
        }

        /// <summary>
        /// Always 0.
        /// </summary>
        public int WindowID()
        {
            return 0;
        }
    }
}
