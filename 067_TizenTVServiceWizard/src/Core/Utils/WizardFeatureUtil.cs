/*
 * Reads device configuration from the Tizen system_info store and turns each value into a yes/no,
 * number or string answer about the device, logging each value through FSLogger. Nearly every
 * method works the same way: it starts from a default of false or 0, reads one key inside a try,
 * and on an exception logs it and returns the default. Because of that, read failures reach the
 * caller only from GetLocalSet and from IsLocalSetNone, which calls it.
 * FlagSupportIRBlasterForBuiltIn builds on GetTVModelType. IsShowDebug is the one method with
 * state: three static fields cache its first decided answer for later calls.
 */
using System.Reflection;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.Wizard.Core.Utils
{
    /// <summary>
    /// This is API for check device fearutes.
    /// </summary>
    internal class WizardFeatureUtil
    {
        /// <summary>
        /// Set to true once IsShowDebug reaches a decision; after that, IsShowDebug returns
        /// showDebug without reading configuration again. It is static, so the cached answer is
        /// shared by every caller for the life of the process, and nothing in this class clears it.
        /// </summary>
        static bool duplicateCallFlag = false;
        /// <summary>
        /// The answer IsShowDebug cached; it means something only while duplicateCallFlag is true.
        /// </summary>
        static bool showDebug = false;
        /// <summary>
        /// Only IsShowDebug writes this field, and it reads it back straight away. It keeps the
        /// last CUSTOM_CES_2014 value read.
        /// </summary>
        static bool supportCES;

        /// <summary>
        /// This is API for Device type.
        /// </summary>
        public static bool IsLFDType()
        {
            // Stays 0 if the read throws, and 0 never matches the check below, so a failed read
            // gives false.
            int Nret = 0;
            string methodName = MethodBase.GetCurrentMethod().Name;

            try
            {
                Nret = Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/product.product_type");
                FSLogger.Info("type:" + Nret, methodName);
                // Only an exact product_type of 4 gives true; any other number gives false.
                if (Nret == 4)
                {
                    FSLogger.Info("LFD type", methodName);
                    return true;
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            return false;
        }

        /// <summary>
        /// This is API for Sbox type.
        /// </summary>
        /// <remarks>
        /// return sbox or false.
        /// </remarks>
        public static bool IsSBOXType()
        {
            string methodName = MethodBase.GetCurrentMethod().Name;

            try
            {
                // If this returned null, CompareTo below would throw a NullReferenceException,
                // which the catch logs, and the method would return false.
                string snType = Tizen.TV.System.Config.system_info.GetCustomString("com.quavilor/featureconf/lfd_sbb_type");
                FSLogger.Info("type:" + snType, methodName);
                // CompareTo returns 0 only for a string that matches "SBOX" under the current
                // culture's comparison. Any other value falls through to false.
                if (snType.CompareTo("SBOX") == 0)
                {
                    FSLogger.Info("SBOX type", methodName);
                    return true;
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            return false;
        }

        public static bool IsKIOSKType()
        {
            string methodName = MethodBase.GetCurrentMethod().Name;

            try
            {
                // Reads the same key as IsSBOXType but tests for "KIOSK", so a single value read
                // can make at most one of the two methods return true.
                string snType = Tizen.TV.System.Config.system_info.GetCustomString("com.quavilor/featureconf/lfd_sbb_type");
                FSLogger.Info("type:" + snType, methodName);
                if (snType.CompareTo("KIOSK") == 0)
                {
                    FSLogger.Info("KIOSK type", methodName);
                    return true;
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            return false;
        }

        /// <summary>
        /// This is API for IWB check.
        /// </summary>
        /// <remarks>
        /// return IWB mode or false.
        /// </remarks>
        public static bool IsIWBMode()
        {
            bool bIWBSupport = false;
            bool bPenSeeSupport = false;
            string methodName = MethodBase.GetCurrentMethod().Name;

            try
            {
                // If this first read throws, the second read is skipped and the method returns
                // false from the catch path.
                bIWBSupport = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/iwb_support");
                bPenSeeSupport = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/pensee_support");
                FSLogger.Error("iwb_support= " + bIWBSupport + ", pensee_support = " + bPenSeeSupport, methodName);
                // Both flags must agree: iwb_support true and pensee_support false. For example,
                // (true, true) gives false and (true, false) gives true. If the second read throws
                // after the first returned true, the check is skipped and the result is still
                // false.
                if (bIWBSupport == true && bPenSeeSupport == false)
                    return true;
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            return false;
        }

        /// <summary>
        /// This is API for PenSee check.
        /// </summary>
        public static bool IsPenSeeType()
        {
            bool ret = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // IsIWBMode reads this same key, so on a device where this returns true, IsIWBMode
                // returns false.
                string option = "com.quavilor/featureconf/pensee_support";
                ret = Tizen.TV.System.Config.system_info.GetCustomBoolean(option);
                FSLogger.Error(option + " value is " + ret, methodName);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            return ret;
        }

        /// <summary>
        /// This is API for Horizontal/Vertical Rotation check.
        /// </summary>
        public static bool IsPortlandSupported()
        {
            bool ret = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // On an exception ret keeps false, and the logging after the try then records
                // false.
                ret = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/display_rotator_supported");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            // This string is used only for the log line; the read above passes its own literal.
            string option = "com.quavilor/featureconf/display_rotator_supported";
            FSLogger.Error(option + " value is " + ret, methodName);
            return ret;
        }

        public static bool IsRotationAccessorySupported()
        {
            bool ret = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // The value is logged after the try, so a failed read is logged as false.
                ret = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.rotation_accessory_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            string option = "com.quavilor/featureconf/product.rotation_accessory_support";
            FSLogger.Error(option + " value is " + ret, methodName);
            return ret;
        }

        public static bool IsB2BOptionSupported()
        {
            bool ret = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // Unlike most neighbours, this logs at Info level. The flow is the same: false on
                // any read failure.
                ret = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.b2b_option_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Info("supported = " + ret, methodName);
            return ret;
        }

        public static bool IsProjectorSupported()
        {
            bool ret = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // A read failure leaves ret false, and that false is what gets logged and
                // returned.
                ret = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/projector_feature_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            string option = "com.quavilor/featureconf/projector_feature_support ";
            FSLogger.Error(option + " value is " + ret, methodName);
            return ret;
        }

        public static bool IsSmartMonitorSupported()
        {
            bool ret = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // The same default-false pattern: an exception is logged and the method reports
                // the feature as absent.
                ret = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.smart_monitor_feature_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            string option = "com.quavilor/featureconf/product.smart_monitor_feature_support ";
            FSLogger.Error(option + " value is " + ret, methodName);
            return ret;
        }

        public static bool IsMBRSupported()
        {
            bool ret = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // The key is declared inside the try and is used only for the read, so the log
                // line below does not include it.
                string option = "com.quavilor/featureconf/mbr_support";
                ret = Tizen.TV.System.Config.system_info.GetCustomBoolean(option);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("MBR Support is :" + ret, methodName);
            return ret;
        }

        public static int GetTVModelType()
        {
            // 0 is both the failure default and the value TVModelType.BuiltIn stands for, so a
            // failed read cannot be told apart from a built-in model.
            int ret = 0;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                string option = "com.quavilor/featureconf/tv_model_type";
                // The raw integer is returned unchanged; callers such as
                // FlagSupportIRBlasterForBuiltIn compare it with 0 themselves.
                ret = Tizen.TV.System.Config.system_info.GetCustomInt(option);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }

            FSLogger.Info("TV Model Type is [" + ret + "]", methodName);

            return ret;
        }

        public static bool IsSupportAutoDetection()
        {
            bool supportAutoDetection = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // False when the key is false or the read throws.
                supportAutoDetection = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/autodetection.mvpd_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Info("Auto Detect Support = " + supportAutoDetection, methodName);
            return supportAutoDetection;
        }

        public static bool IsShowDebug()
        {
            string methodName = MethodBase.GetCurrentMethod().Name;

            // Once a decision has been cached, the configuration reads and the file check are
            // skipped entirely.
            if (duplicateCallFlag)
                return showDebug;
            else
            {
                try
                {
                    // The checks run in a fixed order: cert type, then the CES flag, then the
                    // file. The first one that matches caches false and returns, so later reads
                    // are not done.
                    int nValue = Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.CERT_TYPE);
                    FSLogger.Error("value [" + nValue + "]", methodName);

                    // Only the values 1, 2 and 3 stop here. Any other value, 0 included, goes on
                    // to the CES check.
                    if (nValue == 1 || nValue == 2 || nValue == 3)
                    {
                        FSLogger.Error("cert option have been set hide, should not show not for sale", methodName);
                        duplicateCallFlag = true;
                        showDebug = false;
                        return showDebug;
                    }

                    // This value is stored in the static supportCES field rather than a local;
                    // nothing else in this class reads that field.
                    supportCES = Tizen.TV.System.Config.system_info.GetBoolean(Tizen.TV.System.Config.SystemInfoKeye.CUSTOM_CES_2014);
                    FSLogger.Error("value[" + supportCES + "]", methodName);
                    if (supportCES)
                    {
                        duplicateCallFlag = true;
                        showDebug = false;
                        return showDebug;
                    }

                    // Only whether the file exists matters; its contents are never read.
                    if (global::System.IO.File.Exists("/etc/release"))
                    {
                        duplicateCallFlag = true;
                        showDebug = false;
                        return showDebug;
                    }

                    // True is cached only when all three checks pass: cert type outside 1 to 3,
                    // CES flag false, and no file at that path.
                    duplicateCallFlag = true;
                    showDebug = true;
                    return showDebug;
                }
                catch (global::System.Exception e)
                {
                    // This path returns false without setting duplicateCallFlag, so the next call
                    // repeats all reads instead of using a cached answer.
                    FSLogger.Error(e, methodName);
                }
                return false;
            }
        }

        public static bool FlagSupportSmartControl()
        {
            bool bIsSupported = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                string strKey = "com.quavilor/featureconf/bt_profile_bt_smart_control";
                // False when the key is false or the read throws.
                bIsSupported = Tizen.TV.System.Config.system_info.GetCustomBoolean(strKey);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Info("status : " + bIsSupported, methodName);
            return bIsSupported;
        }

        public static bool FlagSupportIRBlasterForBuiltIn()
        {
            // Only model type 0 goes on to read the two IR keys. Any other number returns false
            // without reading them.
            if (GetTVModelType() == 0) // 0 : builtin
            {
                bool bEnable = false;
                bool bCxCoreIrBlasting = false;
                try
                {
                    string strKey = "com.quavilor/featureconf/cx_core_ir_one_remote";
                    // If this read throws, both locals stay false and the method returns false.
                    bEnable = Tizen.TV.System.Config.system_info.GetCustomBoolean(strKey);
                    FSLogger.Info(strKey + ", nResult = " + bEnable, MethodBase.GetCurrentMethod().Name);

                    // The second key is consulted only when the first is false. For example,
                    // one_remote false and blasting true gives true, and one_remote true gives
                    // true without reading blasting.
                    if (!bEnable)
                    {
                        strKey = "com.quavilor/featureconf/cx_core_ir_blasting";
                        bCxCoreIrBlasting = Tizen.TV.System.Config.system_info.GetCustomBoolean(strKey);
                        FSLogger.Info("option = " + strKey + ", bCxCoreIrBlasting = " + bCxCoreIrBlasting, MethodBase.GetCurrentMethod().Name);
                    }
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Error(e, MethodBase.GetCurrentMethod().Name);
                }

                // The result is the OR of the two flags. bCxCoreIrBlasting can only be true when
                // the second read ran.
                return bEnable == true || bCxCoreIrBlasting == true;
            }
            else
                return false;
        }

        /// <summary>
        /// Check whether Serif TV Supported or not.
        /// </summary>
        public static bool IsSupportSerifTV()
        {
            bool nResult = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // The result is logged at Error level whether or not the read succeeded.
                nResult = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/serif_tv");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("IsSerifTV[" + nResult + "]",methodName);
            return nResult;
        }

        /// <summary>
        /// Check whether Outdoor TV Supported or not.
        /// </summary>
        public static bool IsSupportOutdoorTV()
        {
            bool nResult = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            // The key is declared outside the try, so it would still be in scope if the logging
            // needed it.
            string strKey = "com.quavilor/featureconf/outdoor_tv_product_image_support";
            try
            {
                nResult = Tizen.TV.System.Config.system_info.GetCustomBoolean(strKey);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("return ="+nResult, methodName);
            return nResult;
        }

        /// <summary>
        /// Check if TIL feature is supported.
        /// </summary>
        public static bool IsWallSupported()
        {
            bool nResult = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            string strKey = "com.quavilor/featureconf/the_wall_support";
            try
            {
                // False when the key is false or the read throws.
                nResult = Tizen.TV.System.Config.system_info.GetCustomBoolean(strKey);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("return =" + nResult, methodName);
            return nResult;
        }

        /// <summary>
        /// Check if Frame feature is supported.
        /// </summary>
        public static bool IsFrameTV()
        {
            bool bSupport = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            string strKey = "com.quavilor/featureconf/frame_tv";
            try
            {
                // Read failures give false, so callers treat the device as not having this
                // feature.
                bSupport = Tizen.TV.System.Config.system_info.GetCustomBoolean(strKey);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("bSupport : " + bSupport, methodName);
            return bSupport;
        }

        /// <summary>
        /// Check if Art Mode Only feature is supported.
        /// </summary>
        public static bool IsArtModeOnly()
        {
            bool bSupport = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            string strKey = "com.quavilor/featureconf/artapp.artmode_only_support";
            try
            {
                // The same default-false pattern as IsFrameTV, on a different key.
                bSupport = Tizen.TV.System.Config.system_info.GetCustomBoolean(strKey);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("bSupport : " + bSupport, methodName);
            return bSupport;
        }


        public static bool IsFramePortraitMode()
        {
            bool frame32Supported = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // The local's name aside, this returns only the frame_portrait_mode_support flag.
                frame32Supported = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/frame_portrait_mode_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Info("frame32=" + frame32Supported, methodName);
            return frame32Supported;
        }

        public static bool IsEcoBrightnessOptimizationDisable()
        {
            bool ecoBrightnessOptimizationDisable = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // A true result means the key reports the optimisation as disabled; a read failure
                // returns false.
                ecoBrightnessOptimizationDisable = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.eco_brightness_optimization_disable");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("eco_brightness_optimization_disable :" + ecoBrightnessOptimizationDisable, methodName);
            return ecoBrightnessOptimizationDisable;
        }

        public static bool IsQDType()
        {
            bool qdTypeTV = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // Despite the method name, this returns the pixel_shift_support menu-item flag, or
                // false if the read fails.
                qdTypeTV = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/setting.menuitem.pixel_shift_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("menuitem.pixel_shift_support :" + qdTypeTV, methodName);
            return qdTypeTV;
        }

        public static bool CheckDVB()
        {
            int chkmodel = 0;
            string methodName = MethodBase.GetCurrentMethod().Name;

            try
            {
                // This uses GetInt on a SystemInfoKeye key, not a custom key. A failure leaves
                // chkmodel at 0.
                chkmodel = Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.MODEL_ATSC_TARGET_REGION);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Info("dtvType:" + chkmodel, methodName);

            // Only an exact value of 333 gives true; any other value, and the failure default 0,
            // gives false.
            return (chkmodel == 333) ? true : false;
        }

        public static bool IsNonSmartMonitorType()
        {
            bool nonSmartMonitorTV = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // False when the key is false or the read throws.
                nonSmartMonitorTV = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.non_smart_feature_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("com.quavilor/featureconf/product.non_smart_feature_support :" + nonSmartMonitorTV, methodName);
            return nonSmartMonitorTV;
        }

        public static bool isTunerlessSupported()
        {
            bool isTunerless = false;
            string methodName = MethodBase.GetCurrentMethod().Name;
            try
            {
                // True when the removable RF tuner key is set; false when it is unset or the read
                // fails.
                isTunerless = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/broadcast.removable_rf_tuner_support");
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e, methodName);
            }
            FSLogger.Error("com.quavilor/featureconf/broadcast.removable_rf_tuner_support :" + isTunerless, methodName);
            return isTunerless;
        }

        public static string GetLocalSet()
        {
            // Unlike the other readers, this one has no try, so an exception from GetString
            // reaches the caller and also passes through IsLocalSetNone.
            string value = Tizen.TV.System.Config.system_info.GetString(Tizen.TV.System.Config.SystemInfoKeye.CUSTOM_LOCAL_SET);
            FSLogger.Error("localSet : " + value, MethodBase.GetCurrentMethod().Name);
            return value;
        }

        public static bool IsLocalSetNone()
        {
            string value = GetLocalSet();
            bool ret = false;
            // An exact, case-sensitive string equality check. Any other value, including null,
            // leaves ret false.
            if (value == "LOCALSET_ERR")
            {
                ret = true;
            }
            FSLogger.Info("localsetNone : " + ret, MethodBase.GetCurrentMethod().Name);
            return ret;
        }

        /// <summary>
        /// The TV model types GetTVModelType reads: 0 is built-in; no file gives InterARC's number.
        /// </summary>
        public enum TVModelType
        {
            BuiltIn = 0,
            /// <summary>
            /// The enum gives this the value 1, one more than BuiltIn, because no explicit value is
            /// set.
            /// </summary>
            InterARC,
        }
    }
}
