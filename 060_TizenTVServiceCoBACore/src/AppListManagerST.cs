/*
 * Holds the root component and the app list handler, and exposes component management to the rest
 * of the service. Add, insert, remove, rename, move, reset and reload operations delegate to the
 * IAppListHandler and then call InvokeListener. InvokeListener refreshes the launcher vconf and
 * queues a callback for each live registered listener through FSEventManager. Listeners are held
 * through weak references and removed lazily. The constructor sets the root component for CoBA_1
 * and registers for disclaimer changes and the TriggerSmartHubReset Vdb key on a parallel task;
 * either event can end in LauncherReset.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Loader;
using System.Diagnostics;
using System.IO;

using Tizen.Network.Connection;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class AppListManagerST : FSLogger.IExceptionLog, IChangeValue, IDisclaimerChangedListener
    {
        #region ------------------ Constructor / Destructor -------------------------------

        /// <summary>
        /// The handler is created first. For CoBA_1 the root comes from ComponentManager, and any
        /// failure is rethrown as an exception saying AllocInstance must be called first; the
        /// thread pool singleton is also created here. Listener registration runs on a parallel
        /// task, and its exceptions are only logged.
        /// </summary>
        public AppListManagerST()
        {
            using (var checkTime = new CheckTime("AppListManagerST:Constructor"))
            {
                SetAppListHandler();
                
                checkTime.Check();
                if (CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.CoBA_1)
                {
                    try
                    {
                        SetRootComponent(Singleton<ComponentManager>.GetInstance().Instance(ComponentFirstScreen.CLASS_ID));
                        FSLogger.DebugC("ComponentFirstScreen:%s1", ((componentFirstScreen == null) ? "null" : "not null"));
                    }
                    catch (Exception e)
                    {
                        FSLogger.DebugC("ComponentManager::AllocInstance function shall be invoked.");
                        FSLogger.Exception(e);
                        throw new Exception("Should invoke ComponentManager::AllocInstance");
                    }

                    checkTime.Check();

                    //Initialze ComponentThreadPool
                    Singleton<ComponentThreadPool>.GetInstance();
                }

                FSLogger.RegisterException(this);

                FSParallelThread.Task(delegate (object o)
                {
                    try
                    {
                        Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
                        Singleton<Vdb>.GetInstance().RegisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                    return null;
                }, null, false);
            }
        }

        /// <summary>
        /// Undoes the registrations made by the constructor.
        /// </summary>
        ~AppListManagerST()
        {
            FSLogger.UnregisterException(this);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
            Singleton<Vdb>.GetInstance().UnregisterListener(Vdb.IntegerKey.TriggerSmartHubReset, this);
        }

        public void Finish()
        {
            FSLogger.DebugC("Finish");
            FSLogger.DebugC("Finish");
        }


        #endregion


        /// <summary>
        /// Holds the system and app layers; most component operations below are forwarded to it.
        /// </summary>
        internal IAppListHandler handler = null;


        void SetAppListHandler()
        {
            handler = new AppLayerHandler();
        }


        #region--------------------- Components -------------------------------------


        /// <summary>
        /// Root of the component tree. GetComponents returns false while it is null, and UpdateAll
        /// needs it to be set.
        /// </summary>
        internal Component componentFirstScreen = null;






        /// <summary>
        /// The list is cleared first, so on return it holds only this search's matches. max and
        /// depth are passed straight to the root's own search.
        /// </summary>
        public bool GetComponents(string id, ref List<Component> list, int max = 9999, int depth = 9999)
        {
            using (new CheckTime($"GetComponents:{id}"))
            {
                list.Clear();

                if (componentFirstScreen == null)
                {
                    return false;
                }
                else
                {
                    bool result;
                    result = componentFirstScreen.GetComponents(id, list, max, depth);
                    FSLogger.DebugC("Count: %d1", list.Count);
                    return result;
                }
            }
        }
        
        public void UpdateAll()
        {
            using (new CheckTime("UpdateAll"))
            {
                componentFirstScreen.UpdateAll();
            }
        }
        /// <summary>
        /// Raises the thread pool priority of the component with this id.
        /// </summary>
        public void Preloading(string id)
        {
            Singleton<ComponentThreadPool>.GetInstance().PriorityUp(id);
        }


        #endregion


        #region-------------------- AddComponent / InsertComponent / RemoveComponent -----------------------------------


        /// <summary>
        /// Listeners get an Add event whatever the handler returns. A move also sets ChangeAppLayer
        /// to 1 in Vdb.
        /// </summary>
        public bool AddComponent(string id, bool move, object userdata = null)
        {
            bool result = handler.AddComponent(id, move, userdata);

            InvokeListener(new LauncherChangedEventArgs(ChangeType.Add, id, move, ""));

            if (move)
            {
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.ChangeAppLayer, 1);
            }

            return result;
        }



        /// <summary>
        /// Reported to listeners as Add, not Insert. Either way, non-ILauncherChange listeners take
        /// the OnAddApp path.
        /// </summary>
        public Component InsertComponent(string previous, string id, bool move, object userdata)
        {
            var result = handler.InsertComponent(previous, id, move, userdata);

            InvokeListener(new LauncherChangedEventArgs(ChangeType.Add, id, move, ""));

            if (move)
            {
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.ChangeAppLayer, 1);
            }

            return result;
        }



        public void RemoveComponent(string id)
        {
            FSLogger.DebugC("RemoveComponent:%s1", id);
            handler.RemoveComponent(id);

            InvokeListener(new LauncherChangedEventArgs(ChangeType.Remove, id, false, ""));
        }



        public void RenameComponent(string oldname, string newname)
        {
            handler.RenameComponent(oldname, newname);

            InvokeListener(new LauncherChangedEventArgs(ChangeType.Rename, oldname, false, newname));
        }



        /// <summary>
        /// Listeners receive the id the handler returns for the moved entry. ChangeAppLayer is set
        /// unconditionally here, unlike in add and insert.
        /// </summary>
        public void MoveComponent(int from, int to)
        {
            string id = handler.MoveComponent(from, to);

            InvokeListener(new LauncherChangedEventArgs(ChangeType.Move, id, false, ""));
            Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.ChangeAppLayer, 1);
        }




        public bool CheckComponent(string id)
        {
            return handler.CheckComponent(id);
        }

        public List<string> Components()
        {
            return handler.Components();
        }

        public int VisibleChildCount(AppListManager.Type type)
        {
            return handler.VisibleChildCount(type);
        }


        /// <summary>
        /// Read by DetermineFocus during LoadApp and kept until replaced.
        /// </summary>
        internal string initialFocusID = null;

        public void SetInitialFocusID(string CompID)
        {
            initialFocusID = CompID;
        }
        public void SetLauncherLayer(ComponentAppLayerBase appLayer)
        {
            handler?.SetLauncherLayer(appLayer);
        }


        /// <summary>
        /// Does nothing during an OS upgrade. Otherwise the handler resets and listeners get an
        /// Init event, which only ILauncherChange listeners act on.
        /// </summary>
        internal void LauncherReset()
        {
            if (Singleton<OSUpgradeUtil>.GetInstance().IsOSUpgrade() == true)
            {
                FSLogger.DebugC("OSU, return");
                return;
            }

            handler.LauncherReset();
            InvokeListener(new LauncherChangedEventArgs(ChangeType.Init, "", false, ""));
        }


        internal void ReloadAppLayer(List<string> list)
        {
            handler.ReloadAppLayer(list);
            InvokeListener(new LauncherChangedEventArgs(ChangeType.Init, "", false, ""));
        }

        internal void SetRootComponent(Component comp)
        {
            componentFirstScreen = comp;
        }



        /// <summary>
        /// Event callback that runs UpdateAll on the Component passed as userdata; any other
        /// userdata is ignored.
        /// </summary>
        private static void CbUpdate(FSEventManager.Object obj)
        {
            using (new CheckTime())
            {
                var comp = obj.userdata as Component;
                if (comp != null)
                {
                    FSLogger.DebugC("ID:%s1", comp.ID);
                    comp.UpdateAll();
                }
            }
        }

        #endregion

        #region--------------------- OnChangeValue, OnDisclaimerChanged -------------------------------------


        public void OnChangeValue(string key, object value)
        {
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
        }


        /// <summary>
        /// Only TriggerSmartHubReset is handled; other integer keys are ignored.
        /// </summary>
        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
            switch (key)
            {
                case Vdb.IntegerKey.TriggerSmartHubReset:
                    OnTriggerSmartHubReset(key, value);
                    break;
            }
        }



        /// <summary>
        /// Resets the launcher only when the default disclaimer agreement reports false.
        /// </summary>
        public void OnDisclaimerChanged(Object arg)
        {
            var isDefaultDisclaimerAgree = Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault();

            using (new CheckTime($"DefaultDisclaimerAgree: {isDefaultDisclaimerAgree}"))
            {
                if (isDefaultDisclaimerAgree == false)
                {
                    LauncherReset();
                }
            }
        }



        /// <summary>
        /// Only the value 1 triggers a reset; other values are ignored.
        /// </summary>
        void OnTriggerSmartHubReset(Vdb.IntegerKey key, int value)
        {
            if (value == 1)
            {
                using (new CheckTime($"OnTriggerSmartHubReset value: {value}"))
                {
                    LauncherReset();
                }
            }
        }


        #endregion


        #region--------------------- IChangeApp List -------------------------------------

        /// <summary>
        /// Registration record for one listener. The weak reference lets the listener be collected
        /// without unregistering. The delete flag marks the entry for removal, which InvokeListener
        /// carries out later.
        /// </summary>
        public class ObjChangeApp
        {
            public WeakReference<IChangeApp> handler;
            public bool delete = false;

            public ObjChangeApp(WeakReference<IChangeApp> handler)
            {
                this.handler = handler;
            }
        }


        /// <summary>
        /// Guards listHandler. The delete flag on each entry is written without this lock.
        /// </summary>
        internal object listHandlerLock = new object();
        internal List<ObjChangeApp> listHandler = new List<ObjChangeApp>();


        public ObjChangeApp AddAppChangeListener(IChangeApp listener)
        {
            FSLogger.DebugC("AddAppChangeListener");
            var ret = new ObjChangeApp(new WeakReference<IChangeApp>(listener));
            lock(listHandlerLock)
            {
                listHandler.Add(ret);
            }
            return ret;
        }



        /// <summary>
        /// Only flags the entry. It stays in listHandler until the next InvokeListener prunes it,
        /// so a callback that is already queued may still run.
        /// </summary>
        public void RemoveAppChangeListener(ObjChangeApp obj)
        {
            FSLogger.DebugC("RemoveAppChangeList");
            obj.delete = true;
        }



        internal void NotifyComponent(LauncherChangedEventArgs arg)
        {
            InvokeListener(arg);
        }



        /// <summary>
        /// Refreshes the launcher vconf, then copies the live listener targets under the lock and
        /// queues one FSEventManager callback per listener outside it. ILauncherChange listeners
        /// receive the whole event. Other listeners map Add and Insert to OnAddApp, Remove to
        /// OnRemoveApp and Move to OnMoveApp, and ignore Init and Rename. Flagged entries are
        /// pruned before and after dispatch; entries whose target was collected remain but are
        /// skipped.
        /// </summary>
        internal void InvokeListener(LauncherChangedEventArgs arg)
        {
            Singleton<LauncherVconfManager>.GetInstance().UpdateLauncherVconf();

            List<IChangeApp> list = new List<IChangeApp>();

            lock (listHandlerLock)
            {
                listHandler.RemoveAll(it => (it != null) ? it.delete : false);

                foreach (var obj in listHandler)
                {
                    IChangeApp it;
                    obj.handler.TryGetTarget(out it);
                    if (it != null)
                    {
                        list.Add(it);
                    }
                }
            }
            // type and id are copied into locals, so the queued closures read fixed values.
            var type = arg.type;
            var id = arg.id;
            foreach (var item in list)
            {
                FSEventManager.Send(delegate (FSEventManager.Object o)
                {
                    if (item is ILauncherChange)
                    {
                        (item as ILauncherChange)?.OnLauncherChanged(arg);
                        return;
                    }
                    switch (type)
                    {
                        case ChangeType.Insert:
                        case ChangeType.Add:
                            item.OnAddApp(id);
                            break;
                        case ChangeType.Remove:
                            item.OnRemoveApp(id);
                            break;
                        case ChangeType.Move:
                            item.OnMoveApp(id);
                            break;
                    }
                });
            }
            lock (listHandlerLock)
            {
                listHandler.RemoveAll(it => (it != null) ? it.delete : false);
            }
        }





        #endregion



        #region--------------------- Debug Info -------------------------------------



        public string MakeComponentInfo(int depth, Component cs)
        {
            string ret = "";
            ret += (cs.DebugInfo(depth));
            return ret;
        }


        /// <summary>
        /// Builds a text dump: a begin marker, a SystemLayer header, then each system layer child's
        /// id followed by its debug info at depth 1. The app layer follows in the same way under
        /// its own header, then an end marker.
        /// </summary>
        public string DebugInfo(ref StreamWriter writer)
        {
            string ret = "";
            ret += "# BEGIN----------" + "\n";
            ret += "# SystemLayer\n";
            foreach (var item in handler?.GetAppListComponent(AppListManager.Type.System)?.ChildAll())
            {
                ret += item.ID + "\n";
                ret += MakeComponentInfo(1, item);
            }
            ret += "# AppLayer\n";
            foreach (var item in handler?.GetAppListComponent(AppListManager.Type.App)?.ChildAll())
            {
                ret += item.ID + "\n";
                ret += MakeComponentInfo(1, item);
            }
            ret += "# END  ----------" + "\n";
            return ret;
        }







        #endregion
    }
}
