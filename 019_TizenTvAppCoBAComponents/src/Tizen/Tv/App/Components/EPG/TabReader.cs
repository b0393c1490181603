/*
 * Tracks which home tab is current and which was previous, for the KPI events. The singleton reads
 * the tab list from an FS config string and the tab key from vconf when it is built. It then
 * re-reads the list when the config changes and recomputes the tab names on every vconf
 * notification. The finalizer removes both registrations.
 */
using System;
using System.Text;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.Components.EPG
{
    class TabReader : IConfigStrListener
    {
        static private TabReader instance;
        static internal TabReader Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TabReader();
                }
                return instance;
            }
        }

        /// <summary>
        /// Starts empty, so before any config is read no tab names are set.
        /// </summary>
        private string[] TabArray { get; set; } = new string[0];
        public string CurrentTab { get; set; }
        public string PreviousTab { get; set; }

        private string VCONF_CURRENT_TAB = "memory/eden/current_tab";

        private TabReader()
        {
            // The list must be read before the names, because GetTabName looks the vconf value up
            // in TabArray.
            GetTabArray();
            GetTabName();

            Vconf.NotifyKeyChanged(VCONF_CURRENT_TAB, OnVconfCallback);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.S3_EDEN_TAB_ARRAY, this);
        }

        ~TabReader()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.S3_EDEN_TAB_ARRAY, this);
            Vconf.IgnoreKeyChanged(VCONF_CURRENT_TAB, OnVconfCallback);
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            if(key == FSConfigAdapter.StrKey.S3_EDEN_TAB_ARRAY)
            {
                GetTabArray();
            }
        }

        private void OnVconfCallback(IntPtr node, IntPtr userData)
        {
            GetTabName();
        }

        private void GetTabArray()
        {
            if (FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.S3_EDEN_TAB_ARRAY, out string tabArray))
            {
                char[] delimiterChars = { '\"', ':', ',', '{', '}' };
                // Keys and values both become entries: for example '{"1":"live","2":"apps"}'
                // splits into ["1","live","2","apps"].
                TabArray = tabArray.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        private void GetTabName()
        {
            string tab = Vconf.GetString(VCONF_CURRENT_TAB);
            // IndexOf returns -1 when the value is absent, so with a non-empty array CurrentTab
            // becomes TabArray[0].
            int thisIndex = Array.IndexOf(TabArray, tab);

            // CurrentTab is the entry after the vconf value: with ["1","live","2","apps"] and
            // vconf "2", the index is 2 and CurrentTab is "apps". If the value is the last entry
            // or the array is empty, nothing changes.
            if (thisIndex + 1 < TabArray.Length)
            {
                // On the first lookup, PreviousTab takes the entry before the matched one ("live"
                // in the example); after that, it takes the old CurrentTab.
                if (string.IsNullOrEmpty(PreviousTab) && thisIndex > 0)
                {
                    PreviousTab = TabArray[thisIndex - 1];
                }
                else
                {
                    PreviousTab = CurrentTab;
                }
                CurrentTab = TabArray[thisIndex + 1];
            }

            FSLogger.DebugC("PreviousTab=%s1 CurrentTab=%s2", PreviousTab, CurrentTab);
        }
    }
}
