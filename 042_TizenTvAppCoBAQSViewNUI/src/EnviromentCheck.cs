/*
 * Reads device and user settings, mostly from vconf keys and system info, so the app can choose
 * behaviour by region, display rotation, accessibility and product type. Most methods read fresh
 * values on each call, while IsSupportMouse relies on TVProductCheck, whose flags are cached.
 * IsLanguageChange is the only method that writes: it stores the current language in preferences
 * so that a change is reported once.
 */
using System;
using System.Diagnostics;
using Tizen.TV.System;
using Tizen.TV.System.Config;
using Tizen.TV.System.Information;
using Log = Tizen.TV.Logger.Log;
 
namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal class EnviromentCheck
    {

        /// <summary>
        /// Compares the vconf language with the one saved in preferences and saves the current
        /// value when they differ, so a second call with the same language returns false.
        /// </summary>
        public static bool IsLanguageChange()
        {
            string currentLanguage = GetLanguage();
            string db_language = "";
            if (PreferenceLoc.Contains("setting.current_language")) {
                db_language = PreferenceLoc.GetString("setting.current_language");
            }

            if (currentLanguage == db_language) {
                return false;
            } else {
                CommLogger.Error("pre language: " + db_language + ", current language " + currentLanguage);
                PreferenceLoc.Set("setting.current_language", currentLanguage);
                return true;
            }
        }

        /// <summary>
        /// Mouse support is assumed for every product that is neither IWB nor LFD.
        /// </summary>
        public static bool IsSupportMouse()
        {
            if (!TVProductCheck.IsSupportIWB() && !TVProductCheck.IsSupportLFDProduct())
            {
                return true;
            }
            else
            {
                CommLogger.Error("Not IWB or LFD!");
                return false;
            }
        }

        public static string GetLanguage()
        {
            return Vconf.GetString("db/menu_widget/language");
        }

        public static bool IsRetailMode()
        {
            Vconf.GetInt("db/menu/support/use_mode", out int get_int_value);
            // Any nonzero use_mode counts as retail.
            return get_int_value != 0;
        }
        public static bool IsLandScapeMode(){
            Vconf.GetInt("db/sysman/rotation_state", out int rotation_state);
            CommLogger.Error($"---------<<Rotation = ${rotation_state}>>---------");
            // Rotation states 1 and 3 are treated as landscape; any other value, such as 0 or 2,
            // as portrait.
            if(rotation_state == 1 || rotation_state == 3){
                CommLogger.Error("LandScape Mode!!");
                return true;
            }else{
                CommLogger.Error("Potraite Mode!!");
                return false;
            }
        }

        public static bool IsEnlargeMode()
        {
            int ret = -1;
            ret = Vconf.GetInt("db/menu/system/accessibility/focuszoom", out int get_int_value);
            if (ret != 0)
            {
                CommLogger.Debug("[VCONF] vconf get " + "db/menu/system/accessibility/focuszoom" + " failed." + "[VCONF]");
            }
            // Only the value 1 means enabled. A failed read is logged at debug level and the value
            // is still compared.
            return get_int_value == 1;
        }

        public static bool IsHighContrastMode()
        {
            int ret = -1;
            ret = Vconf.GetInt("db/menu/system/accessibility/highcontrast", out int get_int_value);
            if (ret != 0)
            {
                CommLogger.Debug("[VCONF] " + "db/menu/system/accessibility/highcontrast" + " failed." + "[VCONF]");
            }
            return get_int_value == 1;
        }

        public static bool GetDisAgreement()
        {
            Vconf.GetInt("db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree", out int get_int_value);
            return get_int_value == 1;
        }

        public static bool IsTtsOn()
        {
            SystemSettings.GetValueBool(SystemSettingsKey.Accessibility_ScreenReader, out bool tts);
            return tts;
        }

        public static bool IsEuropeanModel()
        {
            // A DTV type of 1 alone makes the model European; otherwise the country ID decides.
            // For example, type 0 with country 37 returns true, and type 0 with country 34 returns
            // false.
            if (GetDtvType() == 1)
            {
                return true;
            }
            else
            {
                int countryId = GetCountryId();
                return countryId == 23 || countryId == 37;
            }
        }
        public static int GetDtvType()
        {
            int dtvType;
            dtvType = system_info.GetInt(SystemInfoKeye.TV_INPUT_SUPPORT_DTV_TYPE);
            CommLogger.Debug($"Dtv type : {dtvType}");
            return dtvType;
        }

        public static int GetEPGState()
        {
            int ret = -1;
            ret = Vconf.GetInt("memory/epg/guide_show", out int epgState);
            if (ret != 0)
            {
                CommLogger.Debug("[VCONF] get EPG state failed [VCONF]");
            }
            // Returned even if the read failed.
            return epgState;
        }
        //Brazil
        public static bool IsBrazil()
        {
            int mode = GetCountryId();
            if(mode == 34)
            {
                return true;
            }else{
                return false;
            }
        }

        public static int GetCountryId()
        {
            Vconf.GetInt("db/system/country", out int get_int_value);
            // Logged at debug level on every lookup, which IsBrazil and IsEuropeanModel both
            // trigger.
            CommLogger.Debug($"country id {get_int_value}");
            return get_int_value;
        }

        public static bool IsSupportMvHdmiSub()
        {
            // Read fresh on each call, unlike the cached flags in TVProductCheck.
            bool supportMvSub = system_info.GetCustomBoolean("com.quavilor/featureconf/multiview.tv_hdmi_seperation_support");
            CommLogger.Error($"Support ttx: {supportMvSub}");
            return supportMvSub;
        }
    }
}
