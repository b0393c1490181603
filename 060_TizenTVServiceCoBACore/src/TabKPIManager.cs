/*
 * Tracks which home tab is shown and for how long, and sends the visited sequence as one
 * LANDING_TAB KPI record. Only for one fixed package does the constructor subscribe to the
 * current-tab vconf key and to HOME_V2_TABLIST, and build tabTable, which maps tab ids to
 * lowercased names. Each current-tab change appends the previous tab and its duration to history.
 * SetCurrentInfo starts a visit from the current config value; SendLandTab closes that visit,
 * sends the whole history, then empties it and clears currentTab. The history and table
 * replacement share autolock.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class TabKPIManager : Singleton<TabKPIManager>, IAdditionalConfigStrListener, IConfigStrListener
    {
        private static string currentTabVconf = "memory/eden/current_tab";
        private static readonly int productYear = 2000 + Int32.Parse(FSSystemProperty.TizenYear, NumberStyles.Any, CultureInfo.InvariantCulture) - 1;
        /// <summary>
        /// Finished visits waiting for SendLandTab; they are read and written under autolock.
        /// </summary>
        private List<TabInfo> history = new();
        /// <summary>
        /// Tab id to lowercase tab name, rebuilt by SetMappingTable.
        /// </summary>
        private Dictionary<string, string> tabTable = new();
        private object autolock = new();
        /// <summary>
        /// Holds a tab name from tabTable, not an id; it is "" when the id is unknown or after
        /// SendLandTab.
        /// </summary>
        private string currentTab = "";
        private DateTime enterTime = DateTime.Now;

        private TabKPIManager()
        {
            // Any other package registers nothing and leaves tabTable empty.
            if (DB.PACKAGE_NAME != "com.quavilor.tv.home.media")
            {
                return;
            }
            // Register callback
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(currentTabVconf, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.HOME_V2_TABLIST, this);
            SetMappingTable();
        }

        internal string GetCurrentTabName()
        {
            return currentTab;
        }

        internal string GetTabName(string id)
        {
            // Unknown ids map to "".
            return tabTable.ContainsKey(id) ? tabTable[id] : "";
        }

        internal List<string> GetTabList()
        {
            // Returns the ids (the keys), not the names.
            if (tabTable == null || tabTable.Count <= 0)
            {
                return new List<string>();
            }
            return new List<string>(tabTable.Keys);
        }

        public void OnChange(string key, string changedValue)
        {
            FSLogger.DebugC("vconf : %s1, value: %s2, current:%s3", key, changedValue, this.currentTab);
            // Only the current-tab key is handled here; tab list changes go through the StrKey
            // overload.
            if (key.Equals(currentTabVconf) == false)
            {
                return;
            }
            try
            {
                string oldTab = this.currentTab;
                this.currentTab = GetTabName(changedValue);
                // A visit is recorded only if a tab was already set and its name differs from the
                // new one. Ids that map to the same name count as one visit.
                if (!string.IsNullOrWhiteSpace(oldTab) && oldTab != this.currentTab)
                {
                    double duration = (this.enterTime.Year >= productYear) ? DateTime.Now.Subtract(this.enterTime).TotalSeconds : 0.0;
                    TabKPIManager.TabInfo info = new TabKPIManager.TabInfo();
                    info.id = oldTab;
                    info.duration = (int)duration;
                    // The next visit is timed from the moment of the switch.
                    this.enterTime = DateTime.Now;
                    lock (autolock)
                    {
                        this.history.Add(info);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(e.Message);
            }
        }

        public void SetCurrentInfo()
        {
            // Begins a new visit now, using whatever tab the config reports.
            this.enterTime = DateTime.Now;
            FSConfigAdapter.GetInstance().GetConfigStr(currentTabVconf, out string current);
            this.currentTab = GetTabName(current);
        }

        /// <summary>
        /// Records the current tab as the final visit, then takes a snapshot of history and clears
        /// it under the lock, so later changes start a fresh list. For example, history ("live",12)
        /// plus the current "apps" after 30 s gives MoveTab "live,apps" and TabDu
        /// "live-12,apps-30".
        /// </summary>
        public void SendLandTab()
        {
            try
            {
                FSLogger.DebugC("[SendLandTab] currentTab %s1", currentTab);
                double duration = (this.enterTime.Year >= productYear) ? DateTime.Now.Subtract(this.enterTime).TotalSeconds : 0.0;
                TabInfo info = new TabInfo();
                info.id = currentTab;
                info.duration = (int)duration;
                List<TabInfo> historyList = null;
                lock (autolock)
                {
                    this.history.Add(info);
                    historyList = new List<TabInfo>(this.history);
                    this.history.Clear();
                    this.currentTab = "";
                }
                KPIData data = new KPIData();
                data.TcName = KPIData.TcNameType.LANDING_TAB;
                foreach (TabInfo historyInfo in historyList)
                {
                    if (string.IsNullOrWhiteSpace(data.MoveTab))
                    {
                        data.MoveTab += historyInfo.id;
                    }
                    else
                    {
                        data.MoveTab += ",";
                        data.MoveTab += historyInfo.id;
                    }

                    if (string.IsNullOrWhiteSpace(data.TabDu))
                    {
                        data.TabDu += historyInfo.id;
                        data.TabDu += "-";
                        data.TabDu += historyInfo.duration.ToString();
                    }
                    else
                    {
                        data.TabDu += ",";
                        data.TabDu += historyInfo.id;
                        data.TabDu += "-";
                        data.TabDu += historyInfo.duration.ToString();
                    }
                }
                Singleton<KPILogger>.GetInstance().Send(data);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(e.Message);
            }
        }


        #region Interface IConfigStrListener
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.DebugC("vconf : %s1, value: %s2", FSLogger.GetEnumName(key), changedValue);
            switch (key)
            {
                case FSConfigAdapter.StrKey.HOME_V2_TABLIST:
                    SetMappingTable(changedValue);
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// An empty argument makes it read the list from config. The JSON is parsed as id-to-name
        /// pairs and the names are lowercased. A parse failure leaves an empty table, so every
        /// lookup returns "".
        /// </summary>
        private void SetMappingTable(string tabList = "")
        {
            if (string.IsNullOrEmpty(tabList))
            {
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.HOME_V2_TABLIST, out tabList);
            }

            lock (autolock)
            {
                try
                {
                    tabTable = JsonMap.Deserialize<Dictionary<string, string>>(tabList);
                    foreach (var pair in tabTable)
                    {
                        tabTable[pair.Key] = pair.Value.ToLowerInvariant();
                        FSLogger.DebugC("%s1, %s2", pair.Key, pair.Value);
                    }
                }
                catch (Exception)
                {
                    tabTable = new Dictionary<string, string>();
                }
            }
            // Once names are available, fills in the current tab if none has been resolved yet.
            if (string.IsNullOrWhiteSpace(currentTab))
            {
                FSConfigAdapter.GetInstance().GetConfigStr(currentTabVconf, out string current);
                currentTab = GetTabName(current);
            }
        }

        /// <summary>
        /// One visit: the tab name and its length in whole seconds.
        /// </summary>
        internal class TabInfo
        {
            public string id = "";
            public int duration = 0;
        }
    }
}
