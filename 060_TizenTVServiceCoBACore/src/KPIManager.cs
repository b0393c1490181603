/*
 * Builds KPI records (KPIData) from UI components and hands each one to the KPILogger singleton's
 * Send. Each Send* method sets a TcName and fills its own fields, often starting from
 * AllocDefaultData. The private helpers turn component trees into 1-based positions, counts and
 * pipe-joined lists. Most senders catch exceptions and only log the message, so a failure drops
 * the record instead of reaching the caller; SendBootingInfo and SendShowMedia have no such guard.
 * SendSelect sends nothing itself: it passes a callback to FSEventManager that calls
 * MenuKPIManager.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Holds no fields. Every sending method is static, so callers need no instance.
    /// </summary>
    public sealed class KPIManager
    {

        /// <summary>
        /// Carries the values for SendSelectPIG. Title and ChInfo default to the text "null", so if
        /// they are left unset that word is what lands in ContentType and ContentInfo of the second
        /// record.
        /// </summary>
        public class PIGInfo
        {
            public string SourceType
            {
                get;
                set;
            }
            public string SourceInfo
            {
                get;
                set;
            }
            public string ClickType
            {
                get;
                set;
            }
            public string Title
            {
                get;
                set;
            } = "null";
            public string ChInfo
            {
                get;
                set;
            } = "null";

            public int TimeFocus
            {
                get;
                set;
            }
            public string ActionInfo
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Records only components whose grandparent has ID "d/launcher"; any other component
        /// returns without sending. The 0-based position from PositionIndex is sent 1-based, so a
        /// first tile (0) is sent as 1.
        /// </summary>
        public static void SendSelectLauncher(Component comp)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                Common.FSLogger.DebugC(comp.ID);
                // The null checks run in this order so Parent.Parent is never read through a null
                // Parent.
                if (comp.Parent == null || comp.Parent.Parent == null || comp.Parent.Parent.ID != "d/launcher")
                {
                    return;
                }

                var data = AllocDefaultData(comp);
                data.TcName = KPIData.TcNameType.SELECT_LAUNCHER;
                int index;
                string positionId;
                int count;
                PositionIndex(comp, out index, out positionId, out count);
                data.PositionIndex = index + 1;
                KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }

        /// <summary>
        /// indexOnLauncher is stored as given, without the +1 that SendSelectLauncher and
        /// SendMoveLauncher apply, so the caller decides its base.
        /// </summary>
        public static void SendAddToHome(Component comp, int indexOnLauncher)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                var data = AllocDefaultData(comp);
                data.TcName = KPIData.TcNameType.SELECT_ADDTOHOME;
                data.PositionIndex = indexOnLauncher;

                KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }

        /// <summary>
        /// Both positions are sent 1-based: a fromPositionIndex of 2 is sent as 3. The new position
        /// is read from the component when this method is called.
        /// </summary>
        public static void SendMoveLauncher(Component comp, int fromPositionIndex)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                var data = AllocDefaultData(comp);
                data.TcName = KPIData.TcNameType.SELECT_MOVE;
                data.OrigianlPositionIndex = fromPositionIndex + 1;
                int index;
                string positionId;
                int count;
                PositionIndex(comp, out index, out positionId, out count);
                data.PositionIndex = index + 1;

                KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }

        /// <summary>
        /// Sends two records from one KPIData object: SELECT_PIG with click, source and focus data,
        /// then the same object retagged VW_SELECT_PIG with title and channel added. Because the
        /// object is reused, the second record also carries ClickType, SourceType, SourceInfo and
        /// TimeFocus.
        /// </summary>
        public static void SendSelectPIG(PIGInfo info)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            try
            {
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_PIG;
                data.ClickType = info.ClickType;
                data.SourceType = info.SourceType;
                data.SourceInfo = info.SourceInfo;
                data.TimeFocus = info.TimeFocus;

                KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);

                data.TcName = KPIData.TcNameType.VW_SELECT_PIG;
                data.ContentType = info.Title;
                data.ContentInfo = info.ChInfo;

                kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }

        /// <summary>
        /// Routes a selection by ancestry. If the parent's class is "d/menu.category" or
        /// "d/topmenu.layer", it goes to SendSelectIcon. If the great-grandparent's class is
        /// "d/menu.category", it goes to SendSelectShortcut. Anything else is dropped. Each route
        /// is passed to FSEventManager.Send as a callback rather than called directly.
        /// </summary>
        public static void SendSelect(Component comp)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // The ?. operators let missing ancestors log as null without throwing; comp itself
            // must not be null.
            Common.FSLogger.ErrorC("SendSelect %s1 %s2 %s3", comp.ID, comp.Parent?.ID, comp.Parent?.Parent?.Parent?.ClassID);
            using (var c = new Common.CheckTime("SendSelect:" + comp.ID, "SendSelect"))
            {
                if (comp.Parent == null)
                {
                    Common.FSLogger.ErrorC("Parent == null");
                    return;
                }

                c.Check();
                if (comp.Parent.ClassID == "d/menu.category" || comp.Parent.ClassID == "d/topmenu.layer")
                {
                    Common.FSEventManager.Send<Common.FSEventManager.Object>((o) =>
                    {
                        Common.Singleton<MenuKPIManager>.GetInstance().SendSelectIcon(comp);
                    });
                    return;
                }

                // Checks the depth before Parent.Parent.Parent is read on the next test.
                if (comp.Parent.Parent == null || comp.Parent.Parent.Parent == null)
                {
                    return;
                }

                c.Check();
                if (comp.Parent.Parent.Parent.ClassID == "d/menu.category")
                {
                    Common.FSEventManager.Send<Common.FSEventManager.Object>((o) =>
                    {
                        Common.Singleton<MenuKPIManager>.GetInstance().SendSelectShortcut(comp);
                    });
                    return;
                }
            }
        }

        /// <summary>
        /// Timing values copied unchanged into the BOOTING_HOME record. Unset fields are sent as 0
        /// and Extra as an empty string.
        /// </summary>
        public class BootingInfo
        {
            public int MainStart = 0;
            public int MainEnd = 0;
            public int CreateStart = 0;
            public int CreateEnd = 0;
            public int Ready = 0;
            public int Show = 0;
            public string Extra = "";
        }

        /// <summary>
        /// Has no try/catch, so an exception from the config adapter or the logger reaches the
        /// caller.
        /// </summary>
        public static void SendBootingInfo(BootingInfo info)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            Common.FSLogger.Debug("");
            KPIData data = new KPIData();
            // data.AutoStart can be passed as out only because it is a field of KPIData, not a
            // property.
            Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.IsAutoStart, out data.AutoStart);
            data.TcName = KPIData.TcNameType.BOOTING_HOME;
            data.MainStart = info.MainStart;
            data.MainEnd = info.MainEnd;
            data.CreateStart = info.CreateStart;
            data.CreateEnd = info.CreateEnd;
            data.Ready = info.Ready;
            data.Show = info.Show;
            data.Extra = info.Extra;

            KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
            kpi.Send(data);
        }

        /// <summary>
        /// None of the internal senders in this class call FSPrivilegeUtil.PrivilegeChecker; only
        /// the public ones do.
        /// </summary>
        internal static void SendMaxPopup()
        {
            try
            {
                var data = new KPIData();
                data.TcName = KPIData.TcNameType.SELECT_MAXPOP;

                KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }
        /// <summary>
        /// Wraps the component's ref-based call as out parameters that start at 0, "" and 0. If the
        /// component leaves them unchanged, callers read index 0 and send position 1. Callers use
        /// only the index.
        /// </summary>
        private static void PositionIndex(Component comp, out int positionIndex, out string positionId, out int count)
        {
            positionIndex = 0;
            positionId = "";
            count = 0;
            comp.PositionIndex(ref positionIndex, ref positionId, ref count);
        }

        /// <summary>
        /// Builds the same record shape as SendSelectLauncher, but without the "d/launcher"
        /// grandparent check.
        /// </summary>
        internal static void SendDeleteLauncher(Component comp)
        {
            try
            {
                var data = AllocDefaultData(comp);
                data.TcName = KPIData.TcNameType.DEL_LAUNCHER;
                int index;
                string positionId;
                int count;
                PositionIndex(comp, out index, out positionId, out count);
                data.PositionIndex = index + 1;

                KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }

        internal static void SendShowMedia()
        {
            var data = new KPIData();
            data.TcName = KPIData.TcNameType.IMPRESSION_MEDIA;

            KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
            kpi.Send(data);
        }

        /// <summary>
        /// Sends one LANDING_MEDIA record per tab from TabKPIManager and skips tabs whose ID
        /// contains "apps". Each tab gets a new KPIData, so no field carries over between tabs.
        /// When UG is supported, the first tab that is not skipped sends with empty row data, and
        /// the return ends the whole method, so at most one record goes out.
        /// </summary>
        internal static void SendHideMedia(int duration, string hideReason, Component selectedComp)
        {
            try
            {
                List<string> tabList = Common.Singleton<TabKPIManager>.GetInstance().GetTabList();
                foreach (string tabId in tabList)
                {
                    // Tabs whose ID contains "apps" are skipped, so no record is sent for them.
                    if (tabId.Contains("apps"))
                    {
                        continue;
                    }
                    // Uses the selected component's default fields when there is one; otherwise
                    // the record starts empty apart from what is set below.
                    KPIData data = null;
                    if (selectedComp != null)
                    {
                        data = AllocDefaultData(selectedComp);
                    }
                    else
                    {
                        data = new KPIData();
                    }

                    data.tabName = Common.Singleton<TabKPIManager>.GetInstance().GetTabName(tabId);

                    string cTypeList;
                    string cInfoList;
                    string cIDList;
                    // The launcher lists do not depend on tabId, so every tab's record gets the
                    // same three strings.
                    GetLauncherInfo(out cTypeList, out cInfoList, out cIDList);
                    data.TcName = KPIData.TcNameType.LANDING_MEDIA;
                    data.Duration = duration;
                    Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.IsAutoStart, out data.AutoStart);
                    Common.FSConfigAdapter.GetInstance().GetConfigInt(Common.FSConfigAdapter.IntKey.IsAppBooting, out data.AppBooting);
                    data.HideReason = hideReason;
                    data.TypeList = cTypeList;
                    data.InfoList = cInfoList;
                    data.IDList = cIDList;
                    if (Common.Singleton<ContentKPIManager>.GetInstance().IsUGSupported())
                    {
                        data.RowNum = 0;
                        data.RowTitles = "";
                        data.RowIDs = "";
                        KPILogger kpiUgTv = Common.Singleton<KPILogger>.GetInstance();
                        kpiUgTv.Send(data);
                        return;
                    }
                    // RowTitles and RowIDs are fields, so GetRowInfo can fill them directly as out
                    // arguments.
                    data.RowNum = GetRowInfo(tabId, out data.RowTitles, out data.RowIDs);
                    KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                    kpi.Send(data);
                }
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }

        /// <summary>
        /// Skips AllocDefaultData, so only TcName and PositionIndex are set. Exceptions are logged
        /// with FSLogger.Error(e) rather than DebugC.
        /// </summary>
        internal static void SendDisableTVPlus(Component comp)
        {
            try
            {
                var data = new KPIData();
                data.TcName = KPIData.TcNameType.DISABLE_TVPLUS;
                int index;
                string positionId;
                int count;
                PositionIndex(comp, out index, out positionId, out count);
                data.PositionIndex = index + 1;

                KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);
            }
            catch (Exception e)
            {
                Common.FSLogger.Error(e);
            }
        }
        /// <summary>
        /// With no selected component, the passed barHideReason is replaced: "Instant off" when the
        /// power state is Standby, otherwise "return". TileID becomes "null", and selectId stays
        /// "", so GetSideBarInfo finds no match and reports position 0. With a selection, its ID is
        /// used both as TileID and as the lookup key.
        /// </summary>
        internal static void SendHideSideBar(string barReference, string barHideReason, Component selectedComp)
        {
            KPIData data = null;
            string selectId = "";
            try
            {
                if (selectedComp == null)
                {
                    Common.FSPowerManager power = new Common.FSPowerManager();
                    if (power.PowerState() == Common.FSPowerManager.State.Standby)
                    {
                        barHideReason = "Instant off";
                    }
                    else
                    {
                        barHideReason = "return";
                    }
                    data = new KPIData();
                    data.TileID = "null";
                }
                else
                {
                    data = AllocDefaultData(selectedComp);
                    data.TileID = selectedComp.ID;
                    selectId = selectedComp.ID;
                }
                data.TcName = KPIData.TcNameType.LANDING_SIDEBAR;
                data.BarReference = barReference;
                data.BarHideReason = barHideReason;

                int selectIndex = 0;
                // Overwrites the TileCount set by AllocDefaultData with the number of visible
                // sidebar entries, and puts the sidebar IDs into IDList.
                data.TileCount = KPIManager.GetSideBarInfo(selectId, out data.IDList, out selectIndex);
                data.PositionIndex = selectIndex;

                KPILogger kpi = Common.Singleton<KPILogger>.GetInstance();
                kpi.Send(data);
            }
            catch (Exception e)
            {
                Common.FSLogger.DebugC("Exception:%s1", e.Message);
            }
        }

        /// <summary>
        /// Fills the fields shared by component-based records. TileCount is the visible child count
        /// across all app lists, not a count for this component. Callers then set TcName and may
        /// overwrite any of these fields.
        /// </summary>
        private static KPIData AllocDefaultData(Component comp)
        {
            KPIData data = new KPIData();
            data.TileCount = AppListManager.GetInstance().VisibleChildCount(Core.AppListManager.Type.All);
            data.ContentType = comp.ContentType();
            data.ContentInfo = comp.ContentInfo();
            data.TileID = comp.ID;
            data.CurrentRemoteType = BPI.BPIFactory.GetInstance().RemoteType();

            return data;
        }

        /// <summary>
        /// Joins every child of each "d/launcher.layer" component into three parallel
        /// pipe-separated strings in the same order. For example, children A (t1, i1) and B (t2,
        /// i2) give "t1|t2", "i1|i2" and "A|B". A separator is added only once cTypeList is
        /// non-empty.
        /// </summary>
        private static void GetLauncherInfo(out string cTypeList, out string cInfoList, out string cIDList)
        {
            cTypeList = "";
            cInfoList = "";
            cIDList = "";
            string[] type = { "d/launcher.layer" };
            AppListManager app = new AppListManager(null);
            foreach (string id in type)
            {
                List<Component> launcherList = new List<Component>();
                app.GetComponents(id, ref launcherList);
                if (launcherList.Count == 0)
                {
                    // With no launcher layer, it returns with all three lists empty and skips the
                    // debug logging.
                    return;
                }
                List<Component> dataList = new List<Component>(launcherList[0].ChildAll());
                foreach (Component topGroup in launcherList)
                {
                    foreach (Component group in topGroup.ChildAll())
                    {
                        if (cTypeList.Length != 0)
                        {
                            cTypeList += "|";
                            cInfoList += "|";
                            cIDList += "|";
                        }
                        cTypeList += group.ContentType();
                        cInfoList += group.ContentInfo();
                        cIDList += group.ID;
                    }
                }
            }
            Common.FSLogger.DebugC("ContentTypeList %s1", cTypeList);
            Common.FSLogger.DebugC("ContentInfoList %s1", cInfoList);
            Common.FSLogger.DebugC("ContentIDList %s1", cIDList);
        }

        /// <summary>
        /// Uses the first component matching tabId and walks its listComponent. Each visible row
        /// adds its title and row_identifier when they are non-empty; a row whose InstanceID
        /// contains "OnNow" gets the title "OnNow" without a lookup. The returned count includes
        /// hidden rows. For example, three rows with one hidden give 3 but at most two titles, such
        /// as "A|B". Because empty values are skipped, the titles and the IDs need not line up.
        /// </summary>
        private static int GetRowInfo(string tabId, out string titleList, out string rowIds)
        {
            int rowNum = 0;
            titleList = "";
            rowIds = "";
            List<Component> rowList = new List<Component>();
            AppListManager.GetInstance().GetComponents(tabId, ref rowList);
            if (rowList.Count != 0)
            {
                foreach (Component rowComp in rowList[0].m_control.listComponent)
                {
                    if (!rowComp.Visible)
                    {
                        continue;
                    }
                    string title = "";
                    string identifier = "";
                    if (rowComp.InstanceID.Contains("OnNow"))
                    {
                        title = "OnNow";
                    }
                    else
                    {
                        PreviewManager.GetInstance().Get(rowComp.InstanceID, "title", ref title);
                    }
                    PreviewManager.GetInstance().Get(rowComp.InstanceID, "row_identifier", ref identifier);

                    if (!string.IsNullOrEmpty(title))
                    {
                        titleList += (title + "|");
                    }
                    if (!string.IsNullOrEmpty(identifier))
                    {
                        rowIds += (identifier + "|");
                    }
                }
                // Counts every entry in listComponent, including the rows skipped above as not
                // visible.
                rowNum = rowList[0].m_control.listComponent.Count;
            }
            if (!string.IsNullOrEmpty(titleList))
            {
                titleList = titleList.Substring(0, titleList.LastIndexOf('|')); // remove last | symbol
            }
            if (!string.IsNullOrEmpty(rowIds))
            {
                rowIds = rowIds.Substring(0, rowIds.LastIndexOf('|')); // remove last | symbol
            }
            return rowNum;
        }

        /// <summary>
        /// Walks the visible children of the first "s/firstscreen" component. It returns their
        /// count, including entries with empty IDs, and outputs a pipe-joined list of the non-empty
        /// IDs. index is the 1-based position of the match among the non-empty IDs, or 0 if nothing
        /// matches. For example, visible IDs X, d/menu.category and Y with id "s/setting" give
        /// count 3, index 2 and list "X|d/menu.category|Y".
        /// </summary>
        private static int GetSideBarInfo(string id, out string list, out int index)
        {
            int count = 0;
            index = 0;
            bool bFind = false;
            list = "";
            string selectId = id;
            // "s/source" and "s/setting" have no sidebar entry of their own; they are reported at
            // the position of the "d/menu.category" entry.
            if (id == "s/source" || id == "s/setting")
            {
                id = "d/menu.category";
            }
            List<Component> rowList = new List<Component>();
            AppListManager.GetInstance().GetComponents("s/firstscreen", ref rowList);
            if (rowList.Count != 0)
            {
                foreach (Component rowComp in rowList[0].m_control.listComponent)
                {
                    if (!rowComp.Visible)
                    {
                        continue;
                    }
                    ++count;
                    if (!string.IsNullOrEmpty(rowComp.ID))
                    {
                        list += (rowComp.ID + "|");
                        // index keeps increasing until the match is found, then stays fixed, so it
                        // ends on the match's 1-based position.
                        if (bFind == false)
                        {
                            if (String.Equals(rowComp.ID, id))
                            {
                                bFind = true;
                            }
                            index++;
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(list))
            {
                list = list.Substring(0, list.LastIndexOf('|')); // remove last | symbol
            }
            // Without a match, index would equal the number of non-empty IDs, so it is reset to 0
            // to show that nothing was found.
            if (bFind == false)
            {
                index = 0;
            }
            FSLogger.DebugC("%s1 %d1 %d2", count, index, list);
            return count;
        }

        /// <summary>
        /// Only logs an error with the menu ID; no KPI record is sent.
        /// </summary>
        [Obsolete("SendMenuSelect is deprecated")]
        public static void SendMenuSelect(BPI.MenuItem menu, BPI.Element element)
        {
            Common.FSLogger.ErrorC("SendMenuSelect is deprecated %s1", menu.ID);
        }

    }
}
