/*
 * Disables three named settings items for this package, or removes those restrictions, and records
 * the state in the vconf key memory/eden/home_setting_changed: 1 while disabled, 0 after enabling.
 */
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using Tizen.TV.Service.Settings;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal static class ManageSettings
    {
        private static readonly string VCONF_HOME_SETTING_CHANGED = "memory/eden/home_setting_changed";
        private static readonly string[] itemList =
        {
            "picturesize",
            "sm-zoom-to-fill",
            "expert-settings"
        };

        internal static void EnableItems()
        {
            FSParallelThread.Task(delegate (object o)
            {
                FSLogger.Info("Enable Settings");
                Settings.RemoveDisabledItemsByAppname(Globals.PACKAGE_ID);
                return null;
            });

            // Written on the calling thread right away, so the flag can change before the
            // background settings call finishes.
            Vconf.SetInt(VCONF_HOME_SETTING_CHANGED, 0);
        }

        internal static void DisableItems()
        {
            FSParallelThread.Task(delegate (object o)
            {
                FSLogger.Info("Disable Settings");
                Settings.DisableItemsByList(itemList, 3, Globals.PACKAGE_ID);
                return null;
            });

            Vconf.SetInt(VCONF_HOME_SETTING_CHANGED, 1);
        }
    }
}
