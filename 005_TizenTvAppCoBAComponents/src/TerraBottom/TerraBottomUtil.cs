/*
 * Provides static helpers for launching the settings menu and reading device state.
 * LaunchSettingApp opens the settings app at a given menu item. GetChannelLockMenuItemId picks
 * that menu item from the configured country code. CheckMenuItemEnable asks the settings service
 * whether a menu path is enabled, and IsMultiviewRunning reads the multiview status JSON from
 * configuration.
 */
using System;
using Tizen.TV.System.Config;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using System.Collections.Generic;
using Tizen.TV.Service.Settings;
namespace Tizen.Tv.App.CoBA.Components.TerraBottom
{
    public static class TerraBottomUtil
    {
        #region Method
        public static void LaunchSettingApp(string menuId)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            // The menu ID is passed under the "menuitem" key; an ID from GetChannelLockMenuItemId
            // can be passed straight in.
            param.Add("menuitem", menuId);
            AppLauncher.LaunchApp("org.tizen.menu", param, false);
        }

        public static string GetChannelLockMenuItemId()
        {
            string menuId = "";
            int country = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.COUNTRY_CODE, out country);
            // The raw integer from configuration is cast directly to the country enum before
            // comparison.
            SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)country;
            FSLogger.DebugC("country: %d1, systemInfoCountry: %s1", country, FSLogger.GetEnumName(systemInfoCountry));
            // USA and Canada map to the ATSC rating lock and Mexico maps to "channel-lock". Every
            // other country, including any value outside these three, falls back to the DVB rating
            // lock.
            if (systemInfoCountry == SystemInfoCountryE.USA || systemInfoCountry == SystemInfoCountryE.CANADA)
            {
                menuId = "program-rating-lock-atsc";
            }
            else if (systemInfoCountry == SystemInfoCountryE.MEXICO)
            {
                menuId = "channel-lock";
            }
            else
            {
                menuId = "program-rating-lock-dvb";
            }
            return menuId;
        }

        /// <summary>
        /// The return value reports whether the query ran: false when the service is not ready or
        /// the query throws. Callers should read enable only when it returns true, and it starts as
        /// false.
        /// </summary>
        public static bool CheckMenuItemEnable(string menuId, out bool enable)
        {
            enable = false;
            try
            {
                if (!Settings.FlagServiceReady())
                {
                    FSLogger.ErrorC("Settings is not ready...!");
                    return false;
                }
                // The query runs inside a CheckDeadlock scope labelled with the menu ID, and the
                // scope ends as soon as the result is copied.
                using (var check = new CheckDeadlock("GetItemPathEnable:" + menuId))
                {
                    bool settingsEnable;
                    Settings.GetItemPathEnable(menuId, out settingsEnable);
                    enable = settingsEnable;
                }
                FSLogger.DebugC("[%s1] GetItemPathEnable: %s2", menuId, (enable) ? "T" : "F");
            }
            catch(Exception e) 
            {
                FSLogger.Exception(e);
                return false;
            }
            return true;
        }
        public static bool IsMultiviewRunning()
        {
            string status;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MULTIVIEW_STATUS, out status);
            // A null or empty status counts as not running, without any parsing.
            if(!string.IsNullOrEmpty(status)) {
                using (JsonMap node = new JsonMap()) {
                    node.Parse(status);
                    // Returns true only when the "mode" node holds the string "on"; any other
                    // value or layout gives false.
                    if(node.CheckValueStr(node.GetNode("mode"),"on")) {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
