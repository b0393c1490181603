using System;

using Tizen.TV.Service.CoBA.BPI;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;


using System.Threading;

using FSLogger = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// AppListManager
    /// </summary>
    public class AppListManager
    {

        /// <summary>
        /// Type
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// All
            /// </summary>
            All,
            /// <summary>
            /// App
            /// </summary>
            App, // except system
            /// <summary>
            /// System
            /// </summary>
            System
        }

        internal static readonly int MAX_TILE = 40;

        private static AppListManagerST st = null;
        private static int cnt = 0;
        private static readonly object autolock = new object();

        private AppListManagerST.ObjChangeApp obj = null;

        internal static LauncherManagerBase launcherManager = null;

        /// <summary>
        /// Creates instance of AppListManager.
        /// </summary>
        /// <param name="listener">Receives all events of AppListManager.</param>
        public AppListManager(IChangeApp listener = null)
        {
            // Reference count of AppListManager objects sharing one AppListManagerST. The first
            // construction creates the store; every instance, including the one made by
            // GetInstance, adds one to the count.
            lock (autolock)
            {
                cnt++;
                if (cnt == 1)
                {
                    try
                    {
                        FSPrivilegeUtil.PrivilegeChecker();
                    }
                    catch
                    {
                        cnt--;
                        GC.SuppressFinalize(this);
                        throw;
                    }

                    FSLogger.DebugC("new AppListManagerST");
                    st = new AppListManagerST();
                    // GetInstance constructs a second AppListManager while this thread still holds
                    // autolock. The lock is re-entrant, so that nested call only raises cnt to 2
                    // and does not create another store, because cnt is no longer 1.
                    GetInstance();
                }
                FSLogger.DebugC("AppListManager Constructor:%d1", cnt);

                // A listener belongs to this instance through obj, and only one is kept per
                // instance. SetAppChangeListener replaces it.
                if (listener != null)
                {
                    obj = st.AddAppChangeListener(listener);
                }
            }
        }

        /// <summary>
        /// The finalizer runs on the finalizer thread. It locks st, which other threads use as the
        /// lock for every call, so the listener is removed in step with those calls. The count is
        /// then lowered under autolock.
        /// </summary>
        ~AppListManager()
        {
            lock (st)
            {
                if (obj != null)
                {
                    st.RemoveAppChangeListener(obj);
                }
            }

            lock (autolock)
            {
                cnt--;
                FSLogger.DebugC("AppListManager Destructor:%d1", cnt);
                // Only the last instance clears the shared store. After that, any method that
                // locks st throws, because lock on a null reference raises ArgumentNullException.
                if (cnt == 0)
                {
                    st = null;
                }
            }
        }

        private static AppListManager instance = null;

        /// <summary>
        /// Gets instance of AppListManager
        /// </summary>
        /// <returns>The AppListManager Instance</returns>
        public static AppListManager GetInstance()
        {
            if (instance == null)
            {
                instance = new AppListManager(null);
            }
            return instance;
        }

        /// <summary>
        /// Asserts that the caller runs on the thread the BPI factory reports as the main thread.
        /// </summary>
        private void CheckMainThread()
        {
            FSLogger.Assert(Thread.CurrentThread.ManagedThreadId == BPIFactory.GetInstance().MainThreadID());
        }

        /// <summary>
        /// Set focus ID for initial app icon.
        /// </summary>
        /// <param name="CompID">Components' id.</param>
        public void SetInitialFocusID(string CompID)
        {
            lock (st)
            {
                FSLogger.ErrorC("SetInitiailFocusID :%s1", CompID);
                st.SetInitialFocusID(CompID);
            }
        }

        /// <summary>
        /// Add Components.
        /// </summary>
        /// <param name="id">Components' id.</param>
        /// <param name="move">Whether or not to Move.</param>
        /// <param name="userdata">Component's userdata.</param>
        public bool AddComponent(string id, bool move = true, Object userdata = null)
        {
            // Every call on the store is serialized by locking the shared st object. Callers that
            // lock st themselves share the same monitor.
            lock (st)
            {
                FSLogger.ErrorC("AddComponents id%s1, move%s2", id, move ? "T" : "F");
                bool ret = st.AddComponent(id, move, userdata);
                FSLogger.DebugC("AddComponents ret:%s1", ret ? "T" : "F");
                return ret;
            }
        }

        /// <summary>
        /// Inserts a Component.
        /// </summary>
        /// <param name="previous">The same type of Component as "id"</param>
        /// <param name="id">Components' id.</param>
        /// <param name="move">Whether or not to Move.</param>
        /// <param name="userdata">Component's userdata.</param>
        public Component InsertComponent(string previous, string id, bool move = true, Object userdata = null)
        {
            lock (st)
            {
                FSLogger.ErrorC("InsertComponent previons:%s1, id:%s2, move:%s3", previous, id, move ? "T" : "F");
                Component comp = st.InsertComponent(previous, id, move, userdata);
                FSLogger.DebugC("InsertComponent Comp.ID:%s1", comp?.ID);
                return comp;
            }
        }

        /// <summary>
        /// Deletes a Component.
        /// </summary>
        /// <param name="id">Component's id.</param>
        public void RemoveComponent(string id)
        {
            lock (st)
            {
                FSLogger.ErrorC("RemoveComponent:%s1", id);
                // Only in CoBA_2 is the id dropped from the AddToHome list. This happens before
                // the existence check, so it also runs for ids the store does not hold.
                if (CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.CoBA_2)
                {
                    Singleton<AddToHomeManager>.GetInstance().RemoveFromAddList(id);
                }
                // The store's RemoveComponent is called only for ids that CheckComponent confirms.
                // An unknown id is logged and otherwise ignored.
                if (st.CheckComponent(id) == true)
                {
                    st.RemoveComponent(id);
                }
                else
                {
                    FSLogger.ErrorC("Can't find %s1", id);
                }
            }
        }

        /// <summary>
        /// Renames a Component.
        /// </summary>
        /// <param name="oldname">Component's previous id</param>
        /// <param name="newname">Component's new id</param>
        public void RenameComponent(string oldname, string newname)
        {
            lock (st)
            {
                FSLogger.ErrorC("RenameComponent : %s1 / %s2", oldname, newname);
                st.RenameComponent(oldname, newname);
            }
        }

        /// <summary>
        /// Moves a Component.
        /// </summary>
        /// <param name="from">Component's previous index.</param>
        /// <param name="to">Component's new index.</param>
        public void MoveComponent(int from, int to)
        {
            lock (st)
            {
                FSLogger.ErrorC("MoveComponent from:%d1, to:%d2", from, to);
                st.MoveComponent(from, to);
            }
        }

        /// <summary>
        /// Check whether or not this Manager contains a Component.
        /// </summary>
        /// <param name="id">The Component's id.</param>
        /// <returns>A value indicating whether or not this Manager contains a Component.</returns>
        public bool CheckComponent(string id)
        {
            lock (st)
            {
                FSLogger.DebugC("CheckComponent");
                return st.CheckComponent(id);
            }
        }

        /// <summary>
        /// Gets all of the components.
        /// </summary>
        /// <returns>Component is List<string>.</returns>
        public List<string> Components()
        {
            lock (st)
            {
                FSLogger.DebugC("Components");
                return st.Components();
            }
        }

        /// <summary>
        /// Gets child component.
        /// </summary>
        /// <param name="id">Component's id.</param>
        /// <param name="list">Child components.</param>
        public bool GetComponents(string id, ref List<Component> list)
        {
            lock (st)
            {
                FSLogger.DebugC("GetComponents");
                // 9999 for both max and depth means no practical limit on count or nesting for
                // public callers. The internal overload lets the core pass tighter limits.
                return st.GetComponents(id, ref list, 9999, 9999);
            }
        }

        /// <summary>
        /// Gets child component.
        /// </summary>
        /// <param name="id">Component's id.</param>
        /// <param name="list">Child components.</param>
        /// <param name="max">Maximum number of component used.</param>
        /// <param name="depth">Depth of data to view.</param>
        internal bool GetComponents(string id, ref List<Component> list, int max, int depth)
        {
            lock (st)
            {
                FSLogger.DebugC("GetComponents");
                return st.GetComponents(id, ref list, max, depth);
            }
        }

        /// <summary>
        /// Reloads the list of components.
        /// </summary>
        public void UpdateAll() // Do not call update(). call only this method.
        {
            lock (st)
            {
                st.UpdateAll();
            }
        }

        /// <summary>
        /// Returns the number of visible child component. returns -1 if error.
        /// </summary>
        /// <param name="type">app type</param>
        /// <returns>the number of visible child component</returns>
        public int VisibleChildCount(Type type)
        {
            // Per the summary, the store returns -1 on error. This wrapper passes that value
            // through unchanged.
            lock (st)
            {
                return st.VisibleChildCount(type);
            }
        }

        /// <summary>
        /// Returns a new component instance.
        /// </summary>
        /// <param name="id">libraryID for componentID</param>
        /// <param name="parent">paremnt component</param>
        /// <returns>component instance</returns>
        public Component CreateInstance(string id, Component parent)
        {
            // parent is dereferenced before any check, so a null parent throws
            // NullReferenceException. A parent whose ID is not the app-layer CLASS_ID gets null
            // back. Neither ComponentManager nor the store is locked here.
            FSLogger.ErrorC("CreateInstance %s1, parent : %s2", id, parent.ID);
            if (parent.ID != ComponentAppLayerBase.CLASS_ID)
            {
                FSLogger.ErrorC("Invalid Parent : %s1", parent.ID);
                return null;
            }

            return Singleton<ComponentManager>.GetInstance().Instance(id, parent);
        }

        /// <summary>
        /// Sets component app layer.
        /// </summary>
        /// <param name="appLayer">app layer.</param>
        public void SetLauncherLayer(ComponentAppLayerBase appLayer)
        {
            // appLayer may be null. The log uses ?. and the store receives the null as given.
            FSLogger.ErrorC("Create Instance: %s1", appLayer?.ID);
            lock (st)
            {
                st.SetLauncherLayer(appLayer);
            }
        }

        /// <summary>
        /// Clean util Manager has nothing.
        /// </summary>
        public void Finish()
        {
            lock (st)
            {
                st.Finish();
            }
        }

        /// <summary>
        /// The old listener is removed before the new one is added, so this instance never has two
        /// registrations at once.
        /// </summary>
        internal void SetAppChangeListener(IChangeApp listener)
        {
            lock (st)
            {
                if (obj != null)
                {
                    st.RemoveAppChangeListener(obj);
                }
                obj = st.AddAppChangeListener(listener);
            }
        }

        /// <summary>
        /// preloading
        /// </summary>
        /// <param name="id">id of component to preload</param>
        public void Preloading(string id)
        {
            lock (st)
            {
                st.Preloading(id);
            }
        }

        /// <summary>
        /// loadDepth defaults to -1 and is passed to the store unchanged.
        /// </summary>
        internal void LoadApp(int loadDepth = -1)    // name sync.
        {
            lock (st)
            {
                st.LoadApp(loadDepth);
            }
        }

        internal void SetRootComponent(Component comp)
        {
            lock (st)
            {
                st.SetRootComponent(comp);
            }
        }

        /// <summary>
        /// Set the Focus, update tile changes
        /// </summary>
        public void SetFocusOnShow()
        {
            lock (st)
            {
                st.SetFocusOnShow();
            }
        }

        internal void NotifyComponent(LauncherChangedEventArgs arg)
        {
            lock (st)
            {
                st.NotifyComponent(arg);
            }
        }

        /// <summary>
        /// Sets LauncherManagerBase
        /// </summary>
        /// <param name="launcherManagerBase">launcherManagerBase.</param>
        public static void SetLauncherManager(LauncherManagerBase launcherManagerBase)
        {
            // A null is logged but still stored, so callers can clear launcherManager this way.
            if (launcherManagerBase == null)
            {
                FSLogger.ErrorC("LauncherManagerBase is null");
            }
            launcherManager = launcherManagerBase;
        }

        /// <summary>
        /// Reloads app change list
        /// </summary>
        /// <param name="list"> list of Applications </param>
        /// <param name="callerId"> Caller Id </param>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public void ReloadAppLayer(List<string> list, string callerId)
        {
            FSLogger.ErrorC("ReloadAppLayer by %s1", callerId);
            // callerId is required, and null, empty or whitespace throws before the store is
            // touched. The log line above has already recorded the call.
            if (string.IsNullOrWhiteSpace(callerId))
            {
                throw new Exception("callerId is null");
            }

            lock (st)
            {
                st.ReloadAppLayer(list);
            }
        }
    }
}
