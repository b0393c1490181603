/*
 * Maps the program's own boolean, integer and string configuration enum keys to system-info key
 * strings, and reads those values through the platform's custom system-info getters. The
 * constructor fills four lookup tables, and each getter consults them to decide whether a key is
 * served here. Callers can ask whether a key is handled with IsFMSKey before calling the matching
 * getter. Integer lookups can also be redirected through a boolean lookup and reported as 1 or 0.
 */
using System.Collections.Generic;

using Tizen.TV;
using Tizen.TV.System;

namespace Tizen.TV.Service.CoBA.Common
{
    internal sealed class FMSConfig
    {
        /// <summary>
        /// Each table maps an enum key to the system-info key string passed to the platform getter.
        /// They stay null until the constructor's initializers fill them.
        /// </summary>
        private Dictionary<FSConfigAdapter.BoolKey, string> fmsBoolKey = null;
        private Dictionary<FSConfigAdapter.IntKey, string> fmsIntKey = null;
        private Dictionary<FSConfigAdapter.StrKey, string> fmsStrKey = null;
        /// <summary>
        /// These integer keys are not read as integers. Each is answered by reading the paired
        /// boolean key instead.
        /// </summary>
        private Dictionary<FSConfigAdapter.IntKey, FSConfigAdapter.BoolKey> convertIntToBoolKey = null;

        /// <summary>
        /// The constructor builds all four tables. Each initializer returns early if its table
        /// already exists, so repeated calls never rebuild or duplicate entries.
        /// </summary>
        public FMSConfig()
        {
            InitializeBoolKey();
            InitializeIntKey();
            InitializeStrKey();
            InitializeConvertIntToBoolKey();
        }

        public bool IsFMSKey (FSConfigAdapter.BoolKey key)
        {
            return fmsBoolKey.ContainsKey(key);
        }

        /// <summary>
        /// An integer key counts as handled if it has a direct string mapping or is redirected to a
        /// boolean key.
        /// </summary>
        public bool IsFMSKey (FSConfigAdapter.IntKey key)
        {
            return (fmsIntKey.ContainsKey(key) || convertIntToBoolKey.ContainsKey(key));
        }

        public bool IsFMSKey (FSConfigAdapter.StrKey key)
        {
            return fmsStrKey.ContainsKey(key);
        }

        /// <summary>
        /// Returns false and sets value to false when the key has no mapping. Otherwise it returns
        /// true with whatever the platform getter reports.
        /// </summary>
        public bool GetConfigBool (FSConfigAdapter.BoolKey key, out bool value)
        {
            value = false;

            if (!fmsBoolKey.ContainsKey(key))
            {
                FSLogger.DebugC ("Can't find the fmsBoolKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            value = Tizen.TV.System.Config.system_info.GetCustomBoolean(fmsBoolKey[key]);
            FSLogger.DebugC ("GetConfigBool key: %s1 / value: %s2", s1: fmsBoolKey[key], s2: (value == true) ? "T" : "F");
            return true;
        }

        /// <summary>
        /// The redirect table is checked before the direct table, so a key listed in both would
        /// always be answered through the boolean path.
        /// </summary>
        public bool GetConfigInt (FSConfigAdapter.IntKey key, out int value)
        {
            value = 0;

            if (convertIntToBoolKey.ContainsKey(key))
            {
                FSLogger.DebugC ("Find the convertIntToBoolKey: %s1", s1: FSLogger.GetEnumName(key));
                bool isFeatureOn = false;
                // Example: IntKey.PvrSupported maps to BoolKey.PvrSupported, and a true result
                // yields value 1. If the boolean key has no mapping, this returns false and value
                // stays 0.
                if (GetConfigBool(convertIntToBoolKey[key], out isFeatureOn))
                {
                    value = (isFeatureOn == true) ? 1 : 0;
                    // Indexing fmsBoolKey here does not throw, because GetConfigBool just returned
                    // true, which it only does when the key is present.
                    FSLogger.DebugC ("GetConfigInt key: %s1(%s2) / value: %d1", d1: value, s1: FSLogger.GetEnumName(key), s2: fmsBoolKey[convertIntToBoolKey[key]]);
                    return true;
                }
                else
                {
                    return false;
                }
            }

            // Integer keys found in neither table return false with value 0.
            if (!fmsIntKey.ContainsKey(key))
            {
                FSLogger.DebugC ("Can't find the fmsIntKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            // The result is whatever the platform's custom integer lookup reports for the mapped
            // key string.
            value = Tizen.TV.System.Config.system_info.GetCustomInt(fmsIntKey[key]);
            FSLogger.DebugC ("GetConfigInt key: %s1 / value: %d1", d1: value, s1: fmsIntKey[key]);
            return true;
        }

        /// <summary>
        /// When the key has no mapping, this returns false and sets value to an empty string, so
        /// callers should check the return value rather than the string.
        /// </summary>
        public bool GetConfigStr (FSConfigAdapter.StrKey key, out string value)
        {
            value = "";

            if (!fmsStrKey.ContainsKey(key))
            {
                FSLogger.DebugC ("Can't find the fmsStrKey: %s1", s1: FSLogger.GetEnumName(key));
                return false;
            }

            value = Tizen.TV.System.Config.system_info.GetCustomString(fmsStrKey[key]);
            FSLogger.DebugC ("GetConfigStr key: %s1 / value: %s2", s1: fmsStrKey[key], s2: value);
            return true;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each enum value may appear only once in
        /// this list.
        /// </summary>
        private void InitializeBoolKey ()
        {
            if (fmsBoolKey != null)
            {
                return;
            }

            fmsBoolKey = new Dictionary<FSConfigAdapter.BoolKey, string>();
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.VoiceRecognitionSupported, "com.quavilor/featureconf/voice.voice_recognition_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.PvrSupported, "com.quavilor/featureconf/pvr.pvr_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.AutoMotionPlusSupport, "com.quavilor/featureconf/product.motion_plus_supported");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.ColorSpaceSupport, "com.quavilor/featureconf/color_space_supported");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.MultiTaskingSupport, "com.quavilor/featureconf/multitasking_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.MbrSupport, "com.quavilor/featureconf/mbr_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.OneConnectMiniSupport, "com.quavilor/featureconf/one_connect_mini_supported");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.BtProfileBtSmartRc, "com.quavilor/featureconf/bt_profile_bt_smart_control");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.HotPlugAutoDetectSupport, "com.quavilor/featureconf/hot_plug_auto_detect_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.SpdifSupport, "com.quavilor/featureconf/spdif_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.CxCoreIrBlasting, "com.quavilor/featureconf/cx_core_ir_blasting");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.FrameTv, "com.quavilor/featureconf/frame_tv");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.HdrSupport, "com.quavilor/featureconf/hdr_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.AmbientScreenSupport, "com.quavilor/featureconf/ambient_screen_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.TheWallSupport, "com.quavilor/featureconf/the_wall_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.CxCoreIrOneRemote, "com.quavilor/featureconf/cx_core_ir_one_remote");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.AnimationSupport, "com.quavilor/featureconf/uifw.support_animation");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.ConnectionGuideIconSupport, "com.quavilor/featureconf/connectionguide.first_screen_icon_support");
            fmsBoolKey.Add (FSConfigAdapter.BoolKey.B2bOptionSupport, "com.quavilor/featureconf/product.b2b_option_support");
        }

        /// <summary>
        /// Each target boolean key must also be registered in InitializeBoolKey. Otherwise
        /// GetConfigInt returns false for the integer key even though IsFMSKey reports it as
        /// handled.
        /// </summary>
        private void InitializeConvertIntToBoolKey ()
        {
            if (convertIntToBoolKey != null)
            {
                return;
            }

            convertIntToBoolKey = new Dictionary<FSConfigAdapter.IntKey, FSConfigAdapter.BoolKey>();
            convertIntToBoolKey.Add (FSConfigAdapter.IntKey.VoiceRecognitionSupported, FSConfigAdapter.BoolKey.VoiceRecognitionSupported);
            convertIntToBoolKey.Add (FSConfigAdapter.IntKey.PvrSupported, FSConfigAdapter.BoolKey.PvrSupported);
        }

        /// <summary>
        /// Integer keys listed here are read directly with GetCustomInt. Keys that should be read
        /// as booleans belong in the redirect table instead.
        /// </summary>
        private void InitializeIntKey ()
        {
            if (fmsIntKey != null)
            {
                return;
            }

            fmsIntKey = new Dictionary<FSConfigAdapter.IntKey, string>();
            fmsIntKey.Add (FSConfigAdapter.IntKey.PanelResolutionHeight, "com.quavilor/featureconf/panel_resolution_height");
            fmsIntKey.Add (FSConfigAdapter.IntKey.TizenYear, "com.quavilor/featureconf/product.tv_year");
            fmsIntKey.Add (FSConfigAdapter.IntKey.DdrMemorySize, "com.quavilor/featureconf/ddr_memory_size");
            fmsIntKey.Add (FSConfigAdapter.IntKey.NumberOfPreloading, "com.quavilor/featureconf/num_of_preloading");
            fmsIntKey.Add (FSConfigAdapter.IntKey.EdenQuickSetting, "com.quavilor/featureconf/eden_quick_setting");
            fmsIntKey.Add (FSConfigAdapter.IntKey.MrtHpLine, "com.quavilor/featureconf/product.mrt_hp_line");
            fmsIntKey.Add (FSConfigAdapter.IntKey.TvModelType, "com.quavilor/featureconf/tv_model_type");
            fmsIntKey.Add (FSConfigAdapter.IntKey.PerfMode, "com.quavilor/featureconf/bootservice.perf_mode");
            fmsIntKey.Add (FSConfigAdapter.IntKey.TheWallVersion, "com.quavilor/featureconf/the_wall_version");
        }

        /// <summary>
        /// String keys listed here are read with GetCustomString. The same duplicate-key rule
        /// applies, because the table is filled with Add.
        /// </summary>
        private void InitializeStrKey ()
        {
            if (fmsStrKey != null)
            {
                return;
            }

            fmsStrKey = new Dictionary<FSConfigAdapter.StrKey, string>();
            fmsStrKey.Add (FSConfigAdapter.StrKey.Manufacturer, "com.quavilor/featureconf/product.manufacturer");
            fmsStrKey.Add (FSConfigAdapter.StrKey.ThemeType, "com.quavilor/featureconf/uifw.theme_type");
            fmsStrKey.Add (FSConfigAdapter.StrKey.ChipSet, "com.quavilor/featureconf/product.chipset");
        }
    }
}
