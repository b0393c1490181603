using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static partial class CompSourceCommon
    {
        /// <summary>The words of a launcher list that are no app (060's LauncherVconfManager writes them).</summary>
        private static readonly string[] launcherListWords = { "PreloadingCount", "MAX", "BEGIN", "END" };

        /// <summary>
        /// Fills the app list of a launcher key from its value, "appid;flag|appid;flag|..." as 060's launcher lists
        /// are written (with their "PreloadingCount;N", "MAX;N", "BEGIN;" and "END;N" entries, which are no app).
        /// </summary>
        private static void ParseVconf(string key, string value)
        {
            List<string> list = isMediaAppList(key) ? mediaAppList[key] : otherAppList[key];
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            foreach (string entry in value.Split('|'))
            {
                string appId = entry.Split(';')[0];
                if (!string.IsNullOrEmpty(appId) && global::System.Array.IndexOf(launcherListWords, appId) < 0)
                {
                    list.Add(appId);
                }
            }
        }

        /// <summary>Brings up the TV viewer on the current channel, which shows its channel banner.</summary>
        internal static void ShowChannelBanner()
        {
            FSLogger.InfoC("ShowChannelBanner");
            AppLauncher.LaunchApp("org.tizen.tv-viewer", new Dictionary<string, string>());
        }
    }
}
