/*
 * Records menu usage KPIs: a log when a menu icon or shortcut is selected, and a menu-hide log
 * with the visible icon lists, the shortcut lists, the hide reason and how long the menu was
 * shown. On the Eden profile the constructor subscribes to BPI key and system events and to
 * MENU_STATUS config changes. BPI events only update the stored hide reason. A MENU_STATUS move
 * from "full" to "partial" stamps the show time, and a move from "partial" to "full" runs HideMenu
 * through FSEventManager. HideMenu works on the component last stored by SetCurFocusedComp, so
 * focus handling must call it beforehand.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using System.Web;

namespace Tizen.TV.Service.CoBA.Core
{
    internal sealed class MenuKPIManager : Singleton<MenuKPIManager>, OnBPIListener, IConfigStrListener
    {

        /// <summary>
        /// Service tag passed to KPILogger with every record; with TizenYear "24" it would be
        /// "24_menu".
        /// </summary>
        private static string serviceName = FSSystemProperty.TizenYear + "_menu";
        private const string separator = "|";
        private string currentState = "";
        private Component lastFocusedLauncherComp = null;
        /// <summary>
        /// Hide reason reported by HideMenu; key events, clicks and external updates overwrite it,
        /// and it starts as "hotkey".
        /// </summary>
        private string reason = "hotkey";
        /// <summary>
        /// Starts as construction time; afterwards it is reset only when MENU_STATUS goes from
        /// "full" to "partial".
        /// </summary>
        private DateTime lastShowTime = DateTime.Now;
        /// <summary>
        /// One year before the platform year: "24" gives 2000 + 24 - 1 = 2023. Timestamps from an
        /// earlier year produce a duration of 0. A non-numeric TizenYear makes the type initializer
        /// throw.
        /// </summary>
        private static readonly int productYear = 2000 + Int32.Parse(FSSystemProperty.TizenYear, NumberStyles.Any, CultureInfo.InvariantCulture) - 1;

        private MenuKPIManager()
        {
            // Outside the Eden profile nothing is registered, so no events arrive and currentState
            // stays "".
            if (!FSSystemProperty.IsEdenProfile)
            {
                return;
            }
            // Register BPI event
            BPIFactory.GetInstance().RegisterEvent(this);
            // Register Config changed
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.MENU_STATUS, this);
        }

        ~MenuKPIManager()
        {
            // Mirrors the constructor, so listeners are removed only where they were added.
            if (!FSSystemProperty.IsEdenProfile)
            {
                return;
            }
            BPIFactory.GetInstance().UnregisterEvent(this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.MENU_STATUS, this);
        }

        public void SendSelectIcon(Component comp)
        {
            try
            {
                FSLogger.DebugC(comp.ID);
                // A click marks the coming hide as caused by the click; exceptions, including a
                // null comp, are logged and not rethrown.
                reason = "click";
                KPIData data = new KPIData();
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = BPIFactory.GetInstance().RemoteType();
                data.TcName = KPIData.TcNameType.SELECT_ICON;
                Singleton<KPILogger>.GetInstance().Send(data, serviceName);
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }

        public void SendSelectShortcut(Component comp)
        {
            try
            {
                FSLogger.DebugC(comp.ID);
                reason = "click";
                KPIData data = new KPIData();
                data.ContentInfo = comp.ContentInfo();
                // The accelerator count comes from the component's grandparent, so comp needs two
                // levels of parents.
                comp.Parent.Parent.AcceleratorTileCount(out data.AccCount);
                comp.GetAcceleratorTilePositionIndex(out int accIdx);
                // For example, accIdx 0 is reported as position 1.
                data.AccPos = accIdx + 1; // PosIdx starts with 1
                data.AccSecInfo = comp.AcceleratorSectionInfo();
                data.AccType = comp.AcceleratorType();
                // URL-encoded in the same way as the '|'-joined lists built further down.
                data.AccInfo = HttpUtility.UrlEncode(comp.AcceleratorInfo());
                data.CurrentRemoteType = BPIFactory.GetInstance().RemoteType();
                data.TcName = KPIData.TcNameType.SELECT_SHORTCUT;
                Singleton<KPILogger>.GetInstance().Send(data, serviceName);
                // The same data object is sent a second time with only TcName changed, giving one
                // SELECT_SHORTCUT record and one VW_SELECT_SHORTCUT record.
                data.TcName = KPIData.TcNameType.VW_SELECT_SHORTCUT;
                Singleton<KPILogger>.GetInstance().Send(data, serviceName);
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Exception:%s1", e.Message);
            }

        }

        internal void SetCurFocusedComp(Component comp)
        {
            // A null component or one without a parent leaves the previously stored component in
            // place.
            if (comp == null || comp.Parent == null)
            {
                FSLogger.ErrorC("Parent == null");
                return;
            }

            // Only direct children of the menu category or the top menu layer are stored for
            // HideMenu; focus anywhere else is ignored.
            if (comp.Parent.ClassID == "d/menu.category" || comp.Parent.ClassID == "d/topmenu.layer")
            {
                FSLogger.DebugC("Set current Component: %s1", comp.ID);
                this.lastFocusedLauncherComp = comp;
            }
        }

        private void HideMenu(Component comp)
        {
            // Reached when nothing has been focused yet, so no hide record is sent.
            if (comp == null)
            {
                FSLogger.DebugC("lastFocusedLauncherComp is not valid");
                return;
            }

            FSLogger.DebugC(comp.ID);
            try
            {
                KPIData data = new KPIData();
                // TileCount is the number of visible icons minus one, computed by GetMenuIconInfo.
                data.TileCount = GetMenuIconInfo(out data.TypeList, out data.InfoList);
                data.ContentInfo = comp.ContentInfo();
                data.CurrentRemoteType = BPIFactory.GetInstance().RemoteType();
                // Shortcuts are read from the grandchildren of the focused component.
                GetAcceInfo(comp, out data.AccTypeList, out data.AccInfoList);
                data.HideReason = this.reason;
                // For example, shown at 10:00:00 and hidden at 10:00:42.7 gives 42.7, which the
                // int cast truncates to 42.
                double duration = (lastShowTime.Year >= productYear) ? DateTime.Now.Subtract(lastShowTime).TotalSeconds : 0.0;
                data.Duration = (int)duration;
                data.TcName = KPIData.TcNameType.MENU;
                Singleton<KPILogger>.GetInstance().SendMenuHide(data, serviceName);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        #region Interface OnBPIEvent
        /// <summary>
        /// Converts key and system events into the hide reason. Only UPDATE_POWER_ON sends a record
        /// itself.
        /// </summary>
        void OnBPIListener.OnBPIEvent(BPIEvent e)
        {
            switch (e)
            {
                case BPIEvent.HOTKEY_MENU:
                    // MENU resets the reason only while the menu is partial; BACK and HOME
                    // overwrite it in any state.
                    if (this.currentState == "partial")
                    {
                        this.reason = "hotkey";
                    }
                    break;

                case BPIEvent.HOTKEY_BACK:
                    {
                        this.reason = "return";
                        break;
                    }

                case BPIEvent.HOTKEY_HOME:
                    this.reason = "exit";
                    break;

                case BPIEvent.UPDATE_POWER_ON:
                    // This case is valid:
                    // 1. Power_off with menu partial display
                    // 2. Power_on (PartialLaunch) after Power_off
                    if (this.currentState == "partial")
                    {
                        // The lambda reads lastFocusedLauncherComp when FSEventManager runs it,
                        // not when it is queued.
                        FSEventManager.Send((FSEventManager.Object o) => this.HideMenu(this.lastFocusedLauncherComp));
                    }
                    break;

                case BPIEvent.UPDATE_EXTERNAL:
                    if (this.currentState == "partial")
                    {
                        this.reason = "External";
                        // Also passed to KPILogger so its own hide reason matches.
                        Singleton<KPILogger>.GetInstance().SetHideReason("External");
                    }
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region Interface IConfigStrListener
        void IConfigStrListener.OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.MENU_STATUS:
                    FSLogger.DebugC("%s1, %s2", currentState, changedValue);
                    // Partial to full counts as the menu hiding; once it is recorded, the reason
                    // goes back to hotkey.
                    if (this.currentState == "partial" && changedValue == "full")
                    {
                        FSEventManager.Send((FSEventManager.Object o) => { this.HideMenu(this.lastFocusedLauncherComp); this.reason = "hotkey"; });
                    }
                    else if (this.currentState == "full" && changedValue == "partial")
                    {
                        // Marks the start of a partial display; HideMenu measures the duration
                        // from this time.
                        lastShowTime = DateTime.Now;
                    }

                    // Stored for every value, including ones other than "full" and "partial", and
                    // the next transition is judged against it.
                    currentState = changedValue;
                    break;

                default:
                    break;
            }
        }
        #endregion

        private int launcherPos(Component comp)
        {
            FSLogger.DebugC("%s1, %s2", comp.ID, comp.Parent.ID);
            if (comp.Parent.m_control?.listComponent == null)
            {
                return -1;
            }
            int found = 0, pos = 0;
            foreach (Component appComp in comp.Parent.m_control.listComponent)
            {
                if (appComp == comp)
                {
                    found = 1;
                }
                if (appComp.Visible)
                {
                    if (found == 0)
                    {
                        pos++;
                    }
                }
            }
            int addCnt = 1; // add "Setting" as 1
            if (comp.Parent.ClassID == "d/menu.category") // add "Setting" and "Topmenu" as 2
            {
                addCnt = 2;
            }
            return pos + addCnt;
        }

        /// <summary>
        /// Walks the components of both layers and their children. Invisible children and
        /// "d/topmenu" are skipped, and each remaining child adds a content type and a URL-encoded
        /// content info, joined by '|'. For example, visible children A, B and C give "tA|tB|tC"
        /// and a return value of 2.
        /// </summary>
        private int GetMenuIconInfo(out string cTypeList, out string cInfoList)
        {
            int iconCount = 0;
            cTypeList = "";
            cInfoList = "";
            string[] layers = new string[] { "d/topmenu.layer", "d/menu.category" };
            AppListManager appListMgr = new AppListManager();
            foreach (string layer in layers)
            {
                List<Component> comps = new List<Component>();
                appListMgr.GetComponents(layer, ref comps);
                foreach (var comp in comps)
                {
                    foreach (var ch in comp.ChildAll())
                    {
                        if (!ch.Visible || ch.ID == "d/topmenu")
                        {
                            continue;
                        }
                        if (cTypeList.Length != 0)
                        {
                            cTypeList += separator;
                            cInfoList += separator;
                        }
                        cTypeList += ch.ContentType();
                        cInfoList += HttpUtility.UrlEncode(ch.ContentInfo());
                        iconCount++;
                    }
                }
            }
            // With no visible icons this returns -1.
            return iconCount - 1; // Minus 1 for "Setting"
        }

        /// <summary>
        /// Joins the accelerator type and URL-encoded info of each visible grandchild of parent
        /// with '|'; null child lists are skipped. No count is returned.
        /// </summary>
        private void GetAcceInfo(Component parent, out string aTypeList, out string aInfoList)
        {
            aTypeList = "";
            aInfoList = "";
            var tempList = parent.ChildAll();
            if (tempList == null)
            {
                return;
            }
            foreach (var comp in tempList)
            {
                var acceComps = comp.ChildAll();
                if (acceComps == null)
                {
                    continue;
                }
                foreach (var acceComp in acceComps)
                {
                    if (!acceComp.Visible)
                    {
                        continue;
                    }
                    if (aTypeList.Length != 0)
                    {
                        aTypeList += separator;
                        aInfoList += separator;
                    }
                    aTypeList += acceComp.AcceleratorType();
                    aInfoList += HttpUtility.UrlEncode(acceComp.AcceleratorInfo());
                }
            }
            FSLogger.DebugC("AcceleratorTypeList %s1", aTypeList);
            FSLogger.DebugC("AcceleratorInfoList %s1", aInfoList);
        }
    }
}
