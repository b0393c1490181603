/*
 * Starts the home app and a media app through AppLauncher, reading the home app id from config on
 * each call. LaunchSwitchPage puts the page name under "switch_page" and, unless noRaise is false,
 * adds a no-raise-window entry before passing the payload to LaunchHome.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Com.Quavilor.TV.Home.Sidebar
{
    class LaunchUtil
    {
        #region LAUNCH
        internal static void LaunchSwitchPage(string switchPage, bool noRaise = true)
        {
            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload = new Dictionary<string, string>();
            payload.Add("switch_page", switchPage);

            if (noRaise)
            {
                payload.Add("__NO_RAISE_WINDOW", "enable");
            }
            LaunchHome(payload);
        }

        /// <summary>
        /// A null payload launches home with no extra data; the id is read from config each time,
        /// so a changed value takes effect on the next call.
        /// </summary>
        internal static void LaunchHome(Dictionary<string, string> payload = null)
        {
            FSLogger.DebugC("");
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.HomeAppServiceID, out string Id);
            if (null == payload)
            {
                AppLauncher.LaunchApp(Id, null, false);
            }
            else
            {
                AppLauncher.LaunchApp(Id, payload, false);
            }
        }

        internal static void LaunchMedia(Dictionary<string, string> payload)
        {
            FSLogger.DebugC("");
            AppLauncher.LaunchApp("com.quavilor.tv.home.media", payload, false);
        }
        #endregion
    }
}
