/*
 * Keeps the user's order of setting component IDs, loaded once from a vconf string and written
 * back after each move. GetCurrentList reads and parses the stored string on its first call.
 * UpdateCurrentList moves one entry, saves the list, passes it to the context-aware manager and
 * notifies registered listeners. SaveCurrentList writes VERSION followed by the comma-separated
 * IDs. SetDefaultList supplies the order used when nothing has been loaded, and all of this state
 * is shared through the singleton's fields.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Manager for MyOrder function. 
    /// User can change listview order and the order will be stored in VCONF. 
    /// Moving items also followed by context aware. 
    /// QSetting Layer / SettingX Layer will follow this manager's order list. Needs to update by Move Up/DOWN
    /// Let's save / manage vconf from here. Layer must ask for list if needs.
    /// </summary>
    public class CompSettingListManager : Singleton<CompSettingListManager>
    {
        public void RegisterListener(ILayerChanged listener)
        {
            listenerList.Add(listener);
        }

        public void UnregisterListener(ILayerChanged listener)
        {
            listenerList.Remove(listener);
        }

        /// <summary>
        /// Returns null when the regional config turns ordering off; otherwise it returns a copy,
        /// so callers cannot change the stored order.
        /// </summary>
        public List<string> GetCurrentList()
        {
            bool disable = false;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.REGIONAL_BOOL_NOT_SUPPORT_MYORDER, out disable);
            if (disable)
            {
                return null;
            }

            try
            {
                // init is cleared before the read, so a failing read is logged and not retried,
                // and later calls return the cached list.
                if (init)
                {
                    init = false;
                    currentVconf = Vconf.GetString(VCONF_SETTING_LIST);
                    ParseVconf(currentVconf);
                }
            }
            catch (Exception exception)
            {
                FSLogger.Error(exception);
            }

            return new List<string>(currentList);
        }

        public void SaveCurrentList()
        {
            Vconf.GetInt(VCONF_MAINTENANCE_MODE, out int settingValue);
            if (settingValue == MAINTENANCE_MODE_ON)
            {
                FSLogger.Debug("Do not save list on maintenance mode");
                return;
            }

            // For the list [a, b] and VERSION "0" the output is "0,a,b"; an empty list gives just
            // "0".
            string output = VERSION;
            foreach (string compID in currentList)
            {
                output = output + "," + compID;
            }

            FSLogger.DebugP("currentVconf %s1", currentVconf);
            FSLogger.DebugP("list %s1", output);

            // Comparing with the cached string skips the vconf write when the order has not
            // changed.
            if (currentVconf.Equals(output))
            {
                return;
            }
            else
            {
                currentVconf = output;
                try
                {
                    Vconf.SetString(VCONF_SETTING_LIST, output);
                }
                catch (Exception exception)
                {
                    FSLogger.Error(exception);
                }
            }
        }

        public void SetDefaultList(List<string> IDs)
        {
            defaultList = new List<string>(IDs);
        }

        public void UpdateCurrentList(int from, int to)
        {
            // When nothing is loaded, the default list is copied in first, so the indices refer to
            // the default order.
            if (!(currentList.Count > 0))
            {
                currentList = new List<string>(defaultList);
            }

            string id = null;
            try
            {
                // A source index past the end leaves the list untouched.
                if (from >= currentList.Count)
                {
                    return;
                }

                id = currentList[from];
                FSLogger.DebugP("MoveComponent from:%d1, to:%d2, id:%s1", from, to, id);
                // The item is removed before it is inserted, so to is an index into the shortened
                // list: moving from 0 to 2 in [a,b,c] gives [b,c,a].
                currentList.RemoveAt(from);
                currentList.Insert(to, id);
                SaveCurrentList();
                Singleton<CompSettingContextAwareManager>.GetInstance().UpdateList(currentList);
                LayerChangeNotify();
            }
            catch (Exception exception)
            {
                FSLogger.Exception(exception);
            }
        }

        private void ParseVconf(string value)
        {
            // The default marker leaves the current list as it is.
            if (value.Equals(VCONF_VALUE_DEFAULT))
            {
            }
            else
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                currentList.Clear();
                currentVconf = value;

                string[] result = value.Split(',');
                foreach (string id in result)
                {
                    currentList.Add(id);
                }

                // Drops the leading version token unless it contains the layer class ID, so
                // "0,a,b" becomes [a,b].
                if (!currentList[0].Contains(CompSettingLayer.CLASS_ID))
                {
                    currentList.RemoveAt(0);
                }

                // On a version mismatch, any IDs from GetNewList that are not yet present are
                // appended, and saving rewrites the stored string with the current VERSION.
                if (!VERSION.Equals(result[0]))
                {
                    FSLogger.ErrorP("Version mismatch " + VERSION + " vs " + result[0]);

                    foreach (string compID in GetNewList())
                    {
                        FSLogger.DebugP(compID ?? "");
                        if (!currentList.Contains(compID))
                        {
                            currentList.Add(compID);
                        }
                    }
                    SaveCurrentList();
                }
            }

        }

        private List<string> GetNewList()
        {
            return new List<string>();
        }

        /// <summary>
        /// Listeners are called synchronously, in registration order.
        /// </summary>
        private void LayerChangeNotify()
        {
            FSLogger.Error("");
            foreach (ILayerChanged listener in listenerList)
            {
                listener.OnOrderChanged();
            }
        }

        /// <summary>
        /// True until the first GetCurrentList call has read vconf.
        /// </summary>
        private bool init = true;
        private List<string> currentList = new List<string>();
        private List<string> defaultList = null;
        private List<ILayerChanged> listenerList = new List<ILayerChanged>();
        /// <summary>
        /// Holds the last string read from or written to vconf; SaveCurrentList compares against it
        /// to skip writes that change nothing.
        /// </summary>
        private string currentVconf = "";
        private const string VCONF_MAINTENANCE_MODE = "db/menu/maintenance_mode";
        private const int MAINTENANCE_MODE_ON = 1;
        public static readonly string VCONF_SETTING_LIST = "db/quicksetting/list";
        public static string VERSION = "0";
        public static readonly string VCONF_VALUE_DEFAULT = "none";
    }
}
