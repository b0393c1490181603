/*
 * Tracks the app's lifecycle and visibility in static properties, and mirrors whether the window
 * is shown into a vconf integer key (1 shown, 0 hidden) that isShowStatus reads back. OnAppHide
 * sets IconifyFlag. OnAppShow brings the window back only when that flag is set and the launch
 * mode is not "init".
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.System;
using Log = Tizen.TV.Logger.Log;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal class AppStates
    {  
        private static readonly string VconfShowStatus = "memory/quick_setting_app/show_status";
        public static bool IconifyFlag{ get; set; }

        public enum APPSTATE
        {
            NONE = 0,
            INIT,
            FIRST_LAUNCH,
            NORMAL,
            SWITCH_VIEW
        };

        public static APPSTATE AppState { get; set; } = APPSTATE.NONE;
        public static bool IsHideSelf { get; set; } = false;
        
        public static void OnAppShow()
        {
            CommLogger.Error($"IconifyFlag {IconifyFlag} launch_mode {EntryParameters.launch_mode}");
            // IconifyFlag is set by OnAppHide and not cleared here, so every show after a first
            // hide re-activates and shows the window unless the launch mode is "init".
            if (IconifyFlag && EntryParameters.launch_mode != "init")
            {
                CommLogger.Error("OnAppShow");
                Tizen.NUI.Window.Instance.Activate();
                Tizen.NUI.Window.Instance.Show();
            }
            MarkAppShowStatus(true);
            IsHideSelf = false;
        }

        public static void OnAppHide(NUIApp App)
        {
            CommLogger.Error($"{IconifyFlag}");
            IconifyFlag = true;
            IsHideSelf = true;
            Tizen.NUI.Window.Instance.Hide();
            Tizen.NUI.Window.Instance.Lower();
            MarkAppShowStatus(false);
            // Besides hiding and lowering the window, hiding also stores false in the
            // pad.show.state preference and raises a KPI REMOVE event.
            PreferenceLoc.Set("pad.show.state", false);
            EventMgr.Instance.OnKpiProcessEvent(TypeDef.KPIEvents.REMOVE, "", null);
        }

        public static void MarkAppShowStatus(bool isShow)
        {
            Vconf.SetIntAsync(VconfShowStatus, isShow ? 1 : 0);
        }

        public static bool isShowStatus()
        {
            int showStatus = 0;
            Vconf.GetInt(VconfShowStatus, out showStatus);
            // Only an exact 1 counts as shown.
            return showStatus == 1;
        }
    }
}
