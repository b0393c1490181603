/*
 * Static helpers for the Auracast settings. Bool and int reads, a bool write and change
 * subscriptions all go through one shared CDatamgr instance, using the three key constants. A
 * further check reads the denied state through Vconf and shows a toast when Auracast cannot be
 * used.
 */
using Tizen.TV.Connectivity.Datamgr;

using Tizen.TV.System;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

using config = Tizen.TV.System.Config.system_info;

using SC = Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Setting
{

    public sealed class AuraCastCommon
    {
        /// <summary>
        /// Created once for the class and shared by every helper below.
        /// </summary>
        private static CDatamgr connectivityDataManager = new CDatamgr();
        public const string BROADCAST_STATUS = "db/vd-connectivity-data-mgr/BroadcastStatus";
        public const string AURACAST_DENIED = "memory/vd-connectivity-data-mgr/AuracastDenied";
        public const string AURACAST_FIRSTENABLE = "db/ug-bms-settings-tv/UIFirstRun";

        public static bool GetDataBool(string key)
        {
            bool value = false;
            connectivityDataManager.Get(key, ref value);
            return value;
        }

        public static int GetDataInt(string key)
        {
            int value = 0;
            connectivityDataManager.Get(key, ref value);
            return value;
        }

        public static void SetData(string key, bool value)
        {
            connectivityDataManager.Set(key, value);
        }

        public static void RegisterBoolDataChangedNofication(string key, CDatamgr.OnBoolChanged callback)
        {
            connectivityDataManager.RegisterDataChangedNofication(key, callback);
        }

        public static void DeregisterBoolDataChangedNofication(string key, CDatamgr.OnBoolChanged callback)
        {
            connectivityDataManager.DeregisterDataChangedNofication(key, callback);
        }

        /// <summary>
        /// Returns false only when the denied value is 0. Value 1 shows the BTConnectionEstablished
        /// text, and any other nonzero value shows the warning title with a second message on a new
        /// line. Both of these return true so the caller stops its action.
        /// </summary>
        public static bool ShowDisableInformation()
        {
            Vconf.GetInt(AURACAST_DENIED, out int state);

            if (state == 0)
            {
                return false;
            }
            else
            {
                if (state == 1)
                {
                    CompSettingCommon.ShowToastPopup(ResourceAuraCast.Text(ResourceAuraCast.TextType.BTConnectionEstablished));
                }
                else
                {
                    CompSettingCommon.ShowToastPopup(ResourceAuraCast.Text(ResourceAuraCast.TextType.POPUP_TITLE_WARNING) + "\n" +
                        ResourceAuraCast.Text(ResourceAuraCast.TextType.NOTIFY_MIRACAST_CONNECTED));
                }
                return true;
            }

        }
    }
}
