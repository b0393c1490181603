/*
 * Static checks that decide whether the keypad carries on: true means continue, false means stop,
 * and most false paths also raise an exit through EventMgr. The class also holds the shared app
 * instance and the landscape flag, which KeyPadBase updates on rotation.
 */
using Tizen.TV.Logger;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// Check some state
    /// </summary>
    internal class KeyPadCheck
    {
        /// <summary>
        /// Get Subclass of NUIApp
        /// </summary>
        public static NUIApp NuiApp { get; set; } = null;

        public static bool IsLandScapeMode { get; set; } = false;

        /// <summary>
        /// Check force exit flag.
        /// </summary>
        /// <param name="force_exit">Get force exit flag.</param>
        /// <returns>Check result.</returns>
        public static bool CheckForceExit(string force_exit)
        {
            // Only the exact lowercase string "true" stops; null or any other value returns true,
            // and no exit event is raised either way.
            if (force_exit == "true")
            {
                CommLogger.Error("force exit, hide other app function-osd!");
                return false;
            }

            return true;
        }

        public static bool CheckCmd(string cmd)
        {
            // "hide" hides the app, sets the pad-show value to 0, raises exit and removes the
            // stored setting keys, unless launch_mode is "menu_exit" with a non-empty type, which
            // returns true untouched.
            if (cmd == "hide")
            {
                if (EntryParameters.launch_mode == "menu_exit")
                {
                    if (!string.IsNullOrEmpty(EntryParameters.type))
                    {
                        CommLogger.Error("launch mode is menu_exit. don't exit!");
                        return true;
                    }
                }
                CommLogger.Error("hide self");
                AppStates.OnAppHide(AppEntry.Instance.App);
                CheckApi.SetPadShowVconf(0);
                EventMgr.Instance.OnExitEvent(true, true);
                KeyMemory.Remove(CheckApi.GetFileType(ViewTypes.ViewType.E_VIEW_SETTING), true);

                return false;
            }
            else if (cmd == null || cmd == "show")
            {
                // A missing command counts as "show"; any other string raises exit and returns
                // false.
                return true;
            }
            else
            {
                CommLogger.Error("invalid cmd");
                EventMgr.Instance.OnExitEvent(true, false);
                return false;
            }
        }

        /// <summary>
        /// Check touch control while TVProduct is support Touch.
        /// </summary>
        public static bool CheckTouchControl()
        {
            // LFD products, and IWB products other than PenSee, exit when touch is disabled; all
            // other products return true.
            if (TVProductCheck.IsSupportLFDProduct())
            {
                if (!TVProductCheck.IsTouchEnabled())
                {
                    CommLogger.Error("Touch Control is Off, LFD don't support Numberpad.");
                    EventMgr.Instance.OnExitEvent(false, false);
                    return false;
                }
            }
            else if (TVProductCheck.IsSupportIWB())
            {
                // When touch is off, pensee does not make the window disappear
                // So we do not return here.
                if (!TVProductCheck.IsPenSeeProduct())
                {
                    bool touchEnable = TVProductCheck.IsTouchEnabled();
                    CommLogger.Debug($"touchEnable : {touchEnable}");

                    if (!touchEnable)
                    {
                        CommLogger.Error("Touch Control is Off, LFD don't support Numberpad.");
                        EventMgr.Instance.OnExitEvent(false, false);
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool GetLandScapeMode()
        {
	    // Caches the environment's value in IsLandScapeMode, which KeyPadBase's WindowResized
	    // later keeps current.
	    IsLandScapeMode = EnviromentCheck.IsLandScapeMode();
            CommLogger.Error($"=======> {IsLandScapeMode}");
            return IsLandScapeMode;
        }
    }
}
