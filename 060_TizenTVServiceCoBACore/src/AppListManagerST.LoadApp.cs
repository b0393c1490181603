/*
 * Rebuilds the component tree and sets the initial focus. LoadApp stops and empties the
 * ComponentThreadPool, then runs either the root screen or only the app layer while the pool is
 * enabled under its lock. It then waits for component threads and pending updates, picks a target
 * with DetermineFocus, focuses it, and reorders the pool around that target with PreloadPreview.
 * Restarting the pool and registering voice commands are queued through FSEventManager rather than
 * done inline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;

using Tizen.Applications;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class AppListManagerST
    {
        /// <summary>
        /// Joins every thread in the shared Component.listThread under its lock. It then polls
        /// Component.UpdateCount every 10 ms until the count reaches zero or 100 sleeps (about one
        /// second) have passed, and logs a timeout in the second case. UpdateItem then runs on each
        /// entry of listUpdateComponent whether or not the wait timed out. listThread is reset to
        /// null at the end, so another call does nothing until it is set again.
        /// </summary>
        private void WaitElementUpdate()
        {
            if (Component.listThread != null)
            {
                FSLogger.DebugC("Before WaitAll");
                lock (Component.listThread)
                {
                    Component.listThread.ForEach((action) => action.Join());
                }

                FSLogger.DebugC("Before UpdateItem all : %d1", Component.UpdateCount());
                int i = 100;
                while (Component.UpdateCount() != 0)
                {
                    FSLogger.DebugC(".");
                    if (i == 0)
                    {
                        FSLogger.ErrorC("TimeOut for waiting Update %d1", Component.UpdateCount());
                        break;
                    }
                    Thread.Sleep(10);
                    i--;
                }

                Component.listUpdateComponent.ForEach((comp) => { comp.UpdateItem(); });
            }
            Component.listThread = null;
        }
        
        
        /// <summary>
        /// Order of choice: a component found by initialFocusID, then the static
        /// Component.focusComponent, then the item with id s/source in comps, then comps[0]. A
        /// match for initialFocusID overwrites Component.focusComponent. initialFocusID is never
        /// cleared here, so it applies on every load.
        /// </summary>
        private Component DetermineFocus(List<Component> comps)
        {
            Component result;
            if (!string.IsNullOrEmpty(this.initialFocusID))
            {
                FSLogger.DebugC("initialFocusID : %s1", this.initialFocusID);
                List<Component> list = new List<Component>();
                this.GetComponents(this.initialFocusID, ref list, 9999, 9999);
                if (list != null && list.Count > 0)
                {
                    Component.focusComponent = list[0];
                }
                FSLogger.DebugC("focusComponent : %s1", Component.focusComponent?.ID);
            }
            result = Component.focusComponent;
            FSLogger.DebugC(".");
            if (result == null && comps != null && comps.Count > 0)
            {
                result = comps.Find((Component item) => item.ID == "s/source");
                if (result == null)
                {
                    result = comps[0];
                }
            }
            return result;
        }
        /// <summary>
        /// Gives the pool a new order that spreads out from sel: for offsets 1, 2 and so on, it
        /// adds the item after sel and then the item before it. Example: a pool of A,B,C,D,E with
        /// sel C gives D,B,E,A, and sel itself is left out. If sel is not in the pool, the current
        /// pool order is kept. A null sel sets an empty list.
        /// </summary>
        private void PreloadPreview(Component sel)
        {
            List<Component> list = new List<Component>();
            FSLogger.CheckTimeC("LoadApp - Prepare preview loading thread");
            if (sel != null)
            {
                List<Component> poolComponents = new List<Component>();
                Singleton<ComponentThreadPool>.GetInstance().GetComponents(poolComponents);
                foreach (var it in poolComponents)
                {
                    FSLogger.DebugC("OLDCOMP: %s1", it.ID);
                }
                int selectedIndex = poolComponents.FindIndex((Component item) => item == sel);
                if (selectedIndex < 0)
                {
                    Singleton<ComponentThreadPool>.GetInstance().GetComponents(list);
                }
                else
                {
                    // maxOffset starts at the pool count, which already reaches the farthest
                    // neighbour on either side. The bounds checks inside the loop skip indices
                    // past either end.
                    int maxOffset = poolComponents.Count;
                    if (maxOffset < poolComponents.Count - selectedIndex - 1)
                    {
                        maxOffset = poolComponents.Count - selectedIndex - 1;
                    }
                    FSLogger.DebugC("   SEL COMP:%s1", sel.ID);
                    for (int i = 1; i <= maxOffset; i++)
                    {
                        if (selectedIndex + i < poolComponents.Count)
                        {
                            list.Add(poolComponents[selectedIndex + i]);
                        }
                        if (selectedIndex - i >= 0)
                        {
                            list.Add(poolComponents[selectedIndex - i]);
                        }
                    }
                }
                foreach (var it in list)
                {
                    FSLogger.DebugC("NEWCOMP: %s1", it.ID);
                }
            }
            FSLogger.DebugC("-----");
            Singleton<ComponentThreadPool>.GetInstance().Set(list);
        }

        /// <summary>
        /// loadDepth only takes effect when no system layer exists yet; it is then applied to the
        /// root before a full STATIC_AUTOFILL run. Otherwise only the app layer is run again, with
        /// AUTOFILL.
        /// </summary>
        public void LoadApp(int loadDepth)
        {
            FSLogger.CheckTimeC("LoadApp - START : %d1", loadDepth);
            using (var checkTime = new CheckTime($"LoadApp : {loadDepth}"))
            {
                Singleton<ComponentThreadPool>.GetInstance().Stop();

                ComponentManager cmgr = Singleton<ComponentManager>.GetInstance();

                Singleton<ComponentThreadPool>.GetInstance().RemoveAll();

                // The pool is enabled only inside this locked section. It is disabled again before
                // its components are read below.
                lock (Singleton<ComponentThreadPool>.GetInstance().AutoLock())
                {
                    Singleton<ComponentThreadPool>.GetInstance().SetEnable(true);

                    FSLogger.CheckTimeC("LoadApp - RunFirstScreen");
                    FSLogger.DebugC("Process LoadApp, start componentSystemLayer !!! : %s1, loadDepth:%d1",
                                    (handler?.GetAppListComponent(AppListManager.Type.System) == null)? "null": "not null",
                                    loadDepth
                                    );
                     if (handler?.GetAppListComponent(AppListManager.Type.System) == null)
                    {
                        componentFirstScreen.LoadDepth = loadDepth;
                        componentFirstScreen.Run(((int)(Component.RUN_COMPONENT.STATIC_AUTOFILL)));
                    }
                    else
                    {
                        handler?.GetAppListComponent(AppListManager.Type.App)?.Run(((int)(Component.RUN_COMPONENT.AUTOFILL)));
                    }

                    FSLogger.DebugC("Process LoadApp, start componentAppLayer ");

                    if(handler != null)
                    {
                        // The root is handed to the handler on every load, and later layer lookups
                        // go through the handler.
                        handler.SetAppListComponent(componentFirstScreen);
                    }

                    Singleton<ComponentThreadPool>.GetInstance().SetEnable(false);
                }

                FSLogger.CheckTimeC("LoadApp - WantToFocus");
                List<Component> list;
                list = new List<Component>();
                // This snapshot is taken before WaitElementUpdate. DetermineFocus uses it as the
                // fallback candidate list.
                Singleton<ComponentThreadPool>.GetInstance().GetComponents(list);
                FSLogger.DebugC(" ThreadPool : %d1", list.Count);
                WaitElementUpdate();

                Component comp = DetermineFocus(list);

                FSLogger.CheckTimeC("LoadApp - SetFocus");
                if (comp != null)
                {
                    Singleton<ComponentThreadPool>.GetInstance().RunComponent(comp);
                    FSLogger.DebugC("SetFocus : %s1, ID:%s2", comp.Node?.ToString(), comp.ID);

                    // A failing BPI focus call is only logged. Preloading and the queued restart
                    // still happen.
                    try
                    {
                        BPIFactory.GetInstance().SetFocus(comp.Node);
                    }
                    catch(Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                }

                PreloadPreview(comp);

                // Re-enabling and starting the pool is queued as an event after PreloadPreview has
                // set the new order, not done inline.
                FSEventManager.Send(delegate (FSEventManager.Object o)
                {
                    Singleton<ComponentThreadPool>.GetInstance().SetEnable(true);
                    Singleton<ComponentThreadPool>.GetInstance().Start();
                });
                FSLogger.CheckTimeC("LoadApp - Register events");
                checkTime.Check();

                FSEventManager.Send(UpdateNoti);
            }
            FSLogger.CheckTimeC("LoadApp - END");
        }

        /// <summary>
        /// Registers CompSelect voice commands for the children of the system layer and then the
        /// app layer. Only the final flag differs between the two calls: false, then true.
        /// </summary>
        private void UpdateNoti(FSEventManager.Object obj)
        {
            VoiceManager voiceManager = Singleton<VoiceManager>.GetInstance();
            voiceManager.RegisterVoiceCommandList(handler?.GetAppListComponent(AppListManager.Type.System)?.ChildAll(), VCAction.CompSelect, false);
            voiceManager.RegisterVoiceCommandList(handler?.GetAppListComponent(AppListManager.Type.App)?.ChildAll(), VCAction.CompSelect, true);
        }
    }
}
