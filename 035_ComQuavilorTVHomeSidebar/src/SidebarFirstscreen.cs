/*
 * Sets up the sidebar first-screen component and keeps its children in step with category and
 * disclaimer changes. The constructor may set the quick-setting flag, then builds a cache-backed
 * control, a single element and a launcher vconf mapping. Run starts the base component, registers
 * for BPI, disclaimer, category-list and component-observer events, and creates the DemoChecker
 * singleton on a parallel task. Category changes and some disclaimer changes restart one shared
 * timer, and when it fires the component reloads its children, elements and item. OnExit stops
 * that timer, drops the cache and control, and removes every listener that Run added.
 */
using Tizen.TV.System;
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Com.Quavilor.TV.Home.Sidebar
{
    public class SidebarFirstscreen : Component, ITimer, CategoryListManager.ICategoryChanged, IDisclaimerChangedListener, OnBPIListener, IComponentListener
    {
        public static readonly string CLASS_ID = "s/firstscreen";

        private static readonly string QUICKSETTING_LOAD = "memory/home/quick_setting_load_done";
        private const string VCONF_MAINTENANCE_MODE = "db/menu/maintenance_mode";
        /// <summary>
        /// Delay passed to the library timer. Each change event inside this window restarts the
        /// count, so a burst of events produces one reload.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;
        /// <summary>
        /// Created lazily on the first change event, reused by later ones, and set back to null in
        /// OnExit.
        /// </summary>
        private CSTimer reloadTimer = null;
        /// <summary>
        /// Only Run notifications are subscribed, and the same mask is passed when unsubscribing.
        /// </summary>
        private readonly uint componentObserveMask = Tizen.TV.Service.CoBA.Core.Mask.NotifyType.Run;
        private SidebarCompFirstScreenCache compSidebarCache = null;

        public SidebarFirstscreen(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            /*Quick setting*/
            int maintenanceModeVal = -1;
            Tizen.TV.System.Vconf.GetInt(VCONF_MAINTENANCE_MODE, out maintenanceModeVal);
            // Only a maintenance value of exactly 1 forces the quick-setting flag to true. Any
            // other value leaves the flag as it is.
            if (maintenanceModeVal == 1)
            { /* maintenance_mode is 1 : Infinity boot mode
                 * exception case when reclaim happened while infinity boot mode is progressing */
                Tizen.TV.System.Vconf.SetBool(QUICKSETTING_LOAD, true);
                FSLogger.ErrorC("quick_setting_load_done is set as TRUE");
            }
            /*Quick setting ends*/

            compSidebarCache = new SidebarCompFirstScreenCache(this);
            // The control and the field share one cache instance, and OnExit clears both.
            m_control = new ComponentControl(this, compSidebarCache);
            Elements = new Element[] { new SidebarFirstScreenElement(this) };
            // With a single element, the current element is always that element at construction.
            CurrentElement = Elements[0];

            List<String> launcherList = new List<string>() { "db/eden/launcher/list" };
            // Registers the launcher list key against the media category.
            Singleton<LauncherVconfManager>.GetInstance().SetLauncherVconf("d/media.category", launcherList);
        }

        public override void Run(int syncCount = 0)
        {
            // While the database-ready file is missing, the base run uses a sync count of 1 inside
            // a BPI transaction, whatever the caller passed. TransactionEnd runs only if base.Run
            // returns normally.
            if (!File.Exists(HomeSidebarReady.dbReady))
            {
                BPIFactory.GetExtInstance()?.TransactionBegin();
                base.Run(1);
                BPIFactory.GetExtInstance()?.TransactionEnd();
            }
            else
            {
                base.Run(syncCount);
            }
            // Listeners are added only after the base run, so no change event is handled before
            // the component is running.
            RegisterEvent();
            // The singleton is created off the calling thread and timed under its label.
            // Exceptions are logged and not rethrown.
            FSParallelThread.Task(
                    (m) =>
                    {
                        try
                        {
                            using (CheckTime timeChecker = new CheckTime("AddUsbCB"))
                            {
                                Singleton<DemoChecker>.GetInstance();
                            }
                        }
                        catch (Exception e)
                        {
                            FSLogger.Exception(e);
                        }
                        return null;
                    }
            );
        }

        public override void OnExit()
        {
            base.OnExit();
            // The timer is stopped before the listeners are removed, and OnExit leaves no timer
            // behind for a later event.
            reloadTimer?.Stop();
            reloadTimer = null;
            compSidebarCache = null;
            m_control = null;
            UnregisterEvent();
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new SidebarFirstscreen(parent, instanceId);
        }
        public bool OnTimer()
        {
            // Children are reloaded first so that the element and item updates see the new
            // children.
            ReloadChild();
            UpdateElements();
            UpdateItem();
            return false;
        }

        public void OnCategoryChanged()
        {
            StartReloadChildTimer();
        }

        public void OnDisclaimerChanged(object arg)
        {
            FSLogger.DebugC("");
            // A disclaimer change reloads only when the agreement is not the default one.
            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
            {
                StartReloadChildTimer();
            }
        }
        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.InfoC("%s1", FSLogger.GetEnumName(e));
            switch (e)
            {
                // PAGE_CHANGED is the only event acted on; every other BPI event is only logged.
                case BPIEvent.PAGE_CHANGED:
                    // A pending VOD add request switches the page and adds the tile once the page
                    // has changed.
                    if (Singleton<AddToHomeManager>.GetInstance().HasAddInfo(AddToHomeManager.AddType.VOD))
                    {
                        FSLogger.InfoC("Request to change category to add tile");
                        Singleton<AddToHomeManager>.GetInstance().SwitchPageAndAddComponent(AddToHomeManager.AddType.VOD);
                    }
                    break;
            }
        }
        private void RegisterEvent()
        {
            BPIFactory.GetInstance().RegisterEvent(this);
            Singleton<Disclaimer>.GetInstance().RegisterEventHandler(this);
            Singleton<CategoryListManager>.GetInstance().RegisterCategoryChangedListener(this);
            Singleton<ComponentObserver>.GetInstance().SubscribeListener(this, componentObserveMask);
        }
        private void UnregisterEvent()
        {
            Singleton<CategoryListManager>.GetInstance().UnregisterCategoryListChangedListener(this);
            Singleton<Disclaimer>.GetInstance().UnregisterEventHandler(this);
            BPIFactory.GetInstance().UnregisterEvent(this);
            Singleton<ComponentObserver>.GetInstance().UnsubscribeListener(this, componentObserveMask);
        }

        private void StartReloadChildTimer()
        {
            try
            {
                // An invalid component never starts or restarts the timer.
                if (!Valid)
                {
                    FSLogger.ErrorC("%s1 exit", ID);
                    return;
                }

                if (reloadTimer == null)
                {
                    reloadTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                    reloadTimer.SetHandler(this);
                }
                else
                {
                    // A running timer is stopped and started again, which pushes the reload back
                    // by another full delay.
                    reloadTimer.Stop();
                }
                reloadTimer.Start();
            }
            catch (Exception e)
            {
                // Failures in creating or starting the timer are logged, not thrown, so the
                // caller's event handling carries on.
                FSLogger.Error(e);
            }
        }

        public bool OnCompPreCondition(CompEventType eventType, Object obj)
        {
            // Every component event is allowed to proceed.
            return true;
        }
        public void OnCompPostCondition(CompEventType eventType, Object obj)
        {
            return;
        }
        public void OnCompNotify(CompNotifyType notifyType, Object obj)
        {
            FSLogger.InfoC($"OnCompNotify notifyType: {notifyType}");

            // The null check must come before the cast below, so a null object ends the handling
            // at once.
            if (obj == null) /*Don't move this condition*/
                return;

            // An object that is not a Component gives a null class ID, which matches no case.
            string classID = ((obj as Component))?.ClassID;

            switch (notifyType)
            {
                case CompNotifyType.End:
                    switch (classID)
                    {
                        // When the edit layer component ends, quick settings are marked as loaded.
                        case "s/setting.layer.edit":
                            Tizen.TV.System.Vconf.SetBool(QUICKSETTING_LOAD, true);
                            FSLogger.ErrorC("quick_setting_load_done is set as TRUE");
                            break;
                    }
                    break;
            }
            return;
        }
    }
}
