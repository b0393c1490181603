/*
 * Answers product-type questions from custom feature flags and system info. The AOT, pen, HTV, LFD
 * and IWB checks each cache their answer in a checked flag and a value field, so each lookup runs
 * once per process. IsLite and IsTouchEnabled read on every call.
 */
using Tizen.TV.System;
using Tizen.TV.System.Config;
using Log = Tizen.TV.Logger.Log;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal class TVProductCheck
    {

        public static bool IsLite()
        {
            string theme = system_info.GetCustomString("com.quavilor/featureconf/uifw.theme_type");

            CommLogger.Info(theme + " !");
            // Only the exact theme string "lite" counts.
            return theme == "lite";
        }

        private static bool isAotChecked = false;
        private static bool isAot = false;

        public static bool IsAOTModel()
        {
            // The checked flag is set before the lookup, so the value is fetched only on the first
            // call and reused afterwards.
            if (!isAotChecked)
            {
                isAotChecked = true;
                isAot = system_info.GetCustomBoolean("com.quavilor/featureconf/android_on_tizen.support");
            }

            CommLogger.Debug($"AOT Tv Model: {isAot}");
            return isAot;
        }

        private static bool isPenSeeChecked = false;
        private static bool isPenSee = false;
        public static bool IsPenSeeProduct()
        {
            if (!isPenSeeChecked)
            {
                isPenSeeChecked = true;
                isPenSee = system_info.GetBoolean(SystemInfoKeye.TV_INPUT_SUPPORT_PEN_SEE);
            }

            CommLogger.Debug($"is pensee status: {isPenSee}");
            return isPenSee;
        }

        private static bool isHTVChecked = false;
        /// <summary>
        /// The initial true is never returned, because the first call overwrites it before
        /// returning.
        /// </summary>
        private static bool isHTV = true;
        public static bool IsHTV()
        {
            if (!isHTVChecked)
            {
                isHTVChecked = true;
                isHTV = system_info.GetCustomBoolean("com.quavilor/featureconf/hospitality_tv_supported");
            }

            CommLogger.Debug($"HTV support: {isHTV}");
            return isHTV;
        }

        private static bool isLfdChecked = false;
        private static bool isLFD = false;
        /// <summary>
        /// IsSupportMouse in EnviromentCheck combines this with IsSupportIWB.
        /// </summary>
        public static bool IsSupportLFDProduct()
        {
            if (!isLfdChecked)
            {
                isLfdChecked = true;
                isLFD = system_info.GetCustomBoolean("com.quavilor/featureconf/function_osd.use_signage_ui_style");
            }

            CommLogger.Debug($"LFD product: {isLFD}");
            return isLFD;
        }
        private static bool isIwbChecked = false;
        private static bool isIwb = false;
        public static bool IsSupportIWB()
        {
            if (!isIwbChecked)
            {
                isIwbChecked = true;
                isIwb = system_info.GetCustomBoolean("com.quavilor/featureconf/iwb_support");
            }

            CommLogger.Debug($"LFD product: {isIwb}");
            return isIwb;
        }

        public static bool IsTouchEnabled()
        {
            int ret = Vconf.GetBool("db/menu/system/touch_control/touch_enable", out bool val);
            // True only when the read succeeds with code 0 and the stored value is true; a failed
            // read returns false.
            if (ret == 0 && val)
            {
                CommLogger.Error("VCONF_TOUCH_ENABLED ");
                return true;
            }
            return false;
        }
    }
}
