/*
 * Static helpers that decide whether the multiview item can be used. They provide a cached feature
 * check for multi-control support, the current multi-control state and the kids-mode value, both
 * read from vconf. They also show a toast explaining why the item is unavailable. CompSettingMV
 * combines these checks in UpdateEnable and calls ShowDisableMessage when the item is selected.
 */
using Config = Tizen.TV.System.Config;
using System;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /*********************************************
     * MultiView Util
     *********************************************/
    public sealed class MultiViewCommon
    {
        /// <summary>
        /// Stays null until the first successful read. A lookup that throws leaves it null, so the
        /// next get retries the lookup and returns false meanwhile.
        /// </summary>
        private static bool? isSupportMultiControl = null;
        public static bool IsSupportMultiControl
        {
            get
            {
                try
                {
                    if (isSupportMultiControl == null)
                    {
                        isSupportMultiControl = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/multi_control.support");
                    }
                    FSLogger.DebugC("isSupportMultiControl: %s1",
                                isSupportMultiControl == true ? "T" : "F");
                    return (bool)isSupportMultiControl;
                }
                catch (Exception ex)
                {
                    FSLogger.Error(ex);
                }

                return false;
            }
        }

        public static bool IsMultiControlRunning()
        {
            int multiControlState;

            // A non-zero return means the key could not be read, which counts as not running.
            if (Vconf.GetInt("memory/mcf/multicontrol_state", out multiControlState) != 0)
            {
                return false;
            }

            FSLogger.DebugC("multicontrol state: %d1", multiControlState);
            // Only states 1 and 2 count as running; every other value, including 0, does not.
            if (multiControlState == 1 || multiControlState == 2)
            {
                return true;
            }

            return false;
        }

        public static bool IsKidsMode()
        {
            // Only the exact string "1" means kids mode is on; null or any other value means off.
            string kidsMode = Vconf.GetString("db/cnmedia/kids_mode");
            FSLogger.DebugC("Kids mode state: %s1",
                            kidsMode == "1" ? "T" : "F");
            return kidsMode == "1" ? true : false;
        }

        public static bool ShowDisableMessage(bool flagEnable)
        {
            // Returns false without any toast only when the item is enabled and multi-control is
            // not running. Example: flagEnable true with state 1 still shows a toast and returns
            // true.
            if (flagEnable && (!IsMultiControlRunning()))
            {
                return false;
            }

            // Kids mode takes priority over the generic dim text when the toast text is chosen.
            if (IsKidsMode())
            {
                CompSettingCommon.ShowToastPopup(ResourceMV.Text(ResourceMV.TextType.KidsMode));
            }
            else
            {
                CompSettingCommon.ShowToastPopup(ResourceMV.Text(ResourceMV.TextType.Dim));
            }

            return true;
        }
    }
}
