using System;
using System.IO;
using LitJson;
using Tizen.Applications;
using Tizen.TV.System;
using Tizen.TV.System.Information;
using Tizen.TV.System.Manager;
using Config = Tizen.TV.System.Config;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// System static config.
    /// </summary>
    public static class SystemConfig
    {
        #region static SystemConfig parameters

        /// <summary>
        /// Gets is animation supported.
        /// </summary>
        /// <value><c>true</c> if animation is supported; otherwise, <c>false</c>.</value>
        public static bool IsAnimationSupported { get; private set; }

        /// <summary>
        /// Gets is tizen lite image.
        /// </summary>
        /// <value><c>true</c> if tizen lite image; otherwise, <c>false</c>.</value>
        public static bool IsTizenLite { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is release image.
        /// </summary>
        /// <value><c>true</c> if this instance is release image; otherwise, <c>false</c>.</value>
        public static bool IsReleaseImage { get; private set; }

        /// <summary>
        /// Gets is pensee support.
        /// </summary>
        /// <value><c>true</c> if support pensee; otherwise, <c>false</c>.</value>
        public static bool IsFlip { get; private set; } = false;

        /// <summary>
        /// Gets the value of TypeTheWallSupport
        /// </summary>
        public static bool TheWallSupport { get; private set; } = false;

        /// <summary>
        /// Gets is the frame tv.
        /// </summary>
        /// <value><c>true</c> if is the frame tv; otherwise, <c>false</c>.</value>
        public static bool IsTheFrame
        {
            // Computed properties below this point query system info or vconf on every access.
            // Only the properties set in Init hold values cached at startup.
            get
            {
                return Config.system_info.GetCustomBoolean("com.quavilor/featureconf/frame_tv");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is edge blending support.
        /// </summary>
        /// <value><c>true</c> if this <see cref="Com.Quavilor.TV.NotificationApp.SystemConfig"/> is edge blending support; otherwise, <c>false</c>.</value>
        public static bool IsEdgeBlendingSupport
        {
            get
            {
                return Config.system_info.GetCustomBoolean("com.quavilor/featureconf/edge_blending.picture_support");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has projector.
        /// </summary>
        /// <value><c>true</c> if this instance has projector; otherwise, <c>false</c>.</value>
        public static bool IsProjector
        {
            get
            {
                return Config.system_info.GetCustomBoolean("com.quavilor/featureconf/projector_feature_support");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this TV is B2B model.
        /// TV is divided by B2B/B2C, and only B2B model can support EmergencyMessage feature.
        /// </summary>
        public static bool IsB2BProduct { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this TV is MultiView mode.
        /// While in MultiView mode, video windowing is not allowed
        /// </summary>
        public static bool IsMultiViewMode
        {
            get
            {
                string multiviewData = Tizen.TV.System.Vconf.GetString("memory/multiscreen/info");
                NotiLogger.Error("IsMultiViewMode:" + multiviewData);
                
                // Returns false on a missing or empty key before parsing. Text that is not valid
                // JSON makes JsonMapper.ToObject throw out of this getter.
                if (string.IsNullOrEmpty(multiviewData))
                    return false;
                var jsonObject = JsonMapper.ToObject(multiviewData);
                if (jsonObject?.ContainsKey("mode") == true)
                {
                    var mode = jsonObject["mode"];
                    // The match is exact and case-sensitive: "on" enables MultiView, while "ON" or
                    // any other value does not.
                    if (mode?.ToString()?.Equals("on") == true)
                    {
                        NotiLogger.Error("jsonObject:" + jsonObject + ", mode:" + mode);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets whether device is in wizard mode.
        /// </summary>
        /// <value><c>true</c> if device is in wizard mode; otherwise, <c>false</c>.</value>
        public static bool WizardMode
        {
            get
            {
                string wizardStep;
                SystemSettings.GetValueString(SystemSettingsKey.OOBEWizard, out wizardStep);
                // "OFF" means setup is finished. Any value that is not in wizardSteps, including
                // null when the read fails, also counts as not in wizard mode.
                if (wizardStep == "OFF")
                {
                    return false;
                }
                else
                {
                    // COUNT_WIZARD_STEP must match the length of wizardSteps; a larger count
                    // throws IndexOutOfRangeException and a smaller one skips steps.
                    for (int i = 0; i < COUNT_WIZARD_STEP; i++)
                    {
                        if (wizardStep == wizardSteps[i])
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is channel scanning.
        /// </summary>
        public static bool IsChannelScanning
        {
            get
            {
                // This is true only while that app id is running; the check is made on every
                // access and not cached.
                return ApplicationManager.IsRunning("org.tizen.channel-search");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is monotoly mode.
        /// </summary>
        public static bool MonotolyMode
        {
            get
            {
                bool monotolyMode;
                Tizen.TV.System.Vconf.GetBool("memory/menu/support/softwareupdate/is_swu_in_monopoly_mode", out monotolyMode);
                return monotolyMode;
            }
        }

        public static bool NotiVisualizeOffMode
        {
            get
            {
                int value;
                // The GetInt result is ignored, and only 0 means notifications are switched off;
                // for example 1 or 2 keeps them visible.
                Vconf.GetInt("memory/global-notification/visualize", out value);
                return value == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is aov mode.
        /// </summary>
        public static bool IsAoVMode
        {
            get
            {
                bool aoVMode;
                Tizen.TV.System.Vconf.GetBool("db/multi-assistant/aov_normal_off", out aoVMode);
                NotiLogger.Error(string.Format("vconf (db/multi-assistant/aov_normal_off) is {0}", aoVMode));
                return aoVMode;
            }
        }

        /// <summary>
        /// Gets a value indicating whether TTS is on
        /// </summary>
        public static bool IsTTSON
        {
            get
            {
                bool ttsOn;
                SystemSettings.GetValueBool(SystemSettingsKey.Accessibility_ScreenReader, out ttsOn);
                return ttsOn;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the art app is running for the given caller.
        /// </summary>
        /// <param name="caller">The caller app id.</param>
        public static bool IsArtAppRunning(string caller)
        {
            int artAppStatus;
            Tizen.TV.System.Vconf.GetInt("db/art-app/art_app_status", out artAppStatus);
            // Only status 1 counts as running. Even then, the two caller ids listed below are
            // reported as not blocked by the art app.
            if (artAppStatus != 1)
                return false;

            return caller != "org.tizen.register-device-ux" && caller != "org.tizen.btappui";
        }

        /// <summary>
        /// Gets a value indicating whether the application can be displayed.
        /// </summary>
        public static bool IsApplicationDisplayable()
        {
            // Checks run in this order and the first match returns false with its own log line.
            // The emergency check applies only when IsB2BProduct is true, since the flag is
            // tracked only on B2B products.
            if (IsChannelScanning)
            {
                NotiLogger.Error("Application can't be displayed. IsChannelScanning is true");
                return false;
            }

            if (MonotolyMode)
            {
                NotiLogger.Error("Application can't be displayed. MonotolyMode is true");
                return false;
            }

            if (NotiVisualizeOffMode)
            {
                NotiLogger.Error("Application can't be displayed. NotiVisualizeOffMode is true");
                return false;
            }

            if (IsB2BProduct && IsEmergencyMessageBeingDisplaying)
            {
                NotiLogger.Error("EmergencyMessage");
                return false;
            }

            if (IsAoVMode)
            {
                NotiLogger.Error("Application can't be displayed. AoVMode is true");
                return false;
            }

            // IsEdgeBlendingModeOn is false when the feature is unsupported or the vconf read
            // fails, so this check can block display only on supporting models.
            if (IsEdgeBlendingModeOn)
            {
                NotiLogger.Error("Application can't be displayed. EdgeBlending Mode is On");
                return false;
            }

            NotiLogger.Info("OK");
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether [is cs et set].
        /// </summary>
        /// <value><c>true</c> if [is CS et set]; otherwise, <c>false</c>.</value>
        public static bool IsCESSet
        {
            get
            {
                return Config.system_info.GetBoolean(Config.SystemInfoKeye.HasCecChannel);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is exhibition mode].
        /// </summary>
        /// <value><c>true</c> if [is exhibition mode]; otherwise, <c>false</c>.</value>
        public static bool IsExibitionMode
        {
            get
            {
                return Config.system_info.GetBoolean(Config.SystemInfoKeye.KeyExhibitionMode);
            }
        }

        public static bool IsArtModeInFrameTV
        {
            get
            {
                // This requires Screen ambient mode and the FRAME_TV bit (0x4) in the type mask.
                // Other bits may also be set, so for example a mask of 0x5 qualifies.
                if (Deviced.GetAmbientMode() == AmbientMode.Screen)
                {
                    AmbientType ambientType = (AmbientType)Deviced.GetAmbientType();

                    if (ambientType.HasFlag(AmbientType.AMBIENT_TYPE_FRAME_TV))
                    {
                        NotiLogger.Error("true");
                        return true;
                    }
                }

                NotiLogger.Error("false");
                return false;
            }
        }

        /// <summary>
        /// Gets the current product type. 
        /// 0 = TV, 1 = LFD, 2 = BD.
        /// </summary>
        public static ProductType CurrentProductType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this TV is able to download Smart Hub apps.
        /// </summary>
        public static bool AppsDownloadable
        {
            get
            {
                return Config.system_info.GetBoolean(Config.SystemInfoKeye.HasApps);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this TV is VideoPlayable
        /// While MultiView mode, video windowing is not allowed
        /// </summary>
        public static bool IsVideoPlayable
        {
            get
            {
                // Video playback is reported as possible exactly when MultiView mode is off.
                return !IsMultiViewMode;
            }
        }

        /// <summary>
        /// Gets the current ambient type.
        /// </summary>
        [FlagsAttribute]
        private enum AmbientType
        {
            /// <summary>
            /// The undefined.
            /// </summary>
            AMBIENT_TYPE_UNDEFINED = 0x00000000,

            /// <summary>
            /// The screen.
            /// </summary>
            AMBIENT_TYPE_SCREEN = 0x00000001,

            /// <summary>
            /// The lpm default.
            /// </summary>
            AMBIENT_TYPE_LPM_DEFAULT = 0x00000002,

            /// <summary>
            /// The frame tv screen (for LPM).
            /// </summary>
            AMBIENT_TYPE_FRAME_TV = 0x00000004,

            /// <summary>
            /// The all.
            /// </summary>
            AMBIENT_TYPE_ALL = 0x7FFFFFFF
        }

        /// <summary>
        /// The product type.
        /// </summary>
        public enum ProductType
        {
            /// <summary>
            /// The TV.
            /// </summary>
            TV = 0,

            /// <summary>
            /// The LFD.
            /// </summary>
            LFD = 1,

            /// <summary>
            /// The BD.
            /// </summary>
            BD = 2
        }

        #endregion

        #region public static SystemConfig Methods

        /// <summary>
        /// Initializes the SystemConfig.
        /// </summary>
        public static void Init()
        {
            // The release flag depends only on whether the file exists, not on its contents.
            IsReleaseImage = File.Exists("/etc/release");
            // The reduced profile flag is true only for the value 1; any other value means a full
            // image.
            IsTizenLite = Config.system_info.GetInt(Config.SystemInfoKeye.TIZEN_FEATURE_TIZEN_REDUCED_PROFILE) == 1;
            IsAnimationSupported = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/uifw.support_animation");
            IsB2BProduct = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.b2b_option_support");

            // Only B2B products subscribe to emergency changes, so on other products
            // IsEmergencyMessageBeingDisplaying stays false and DeInit finds a null callback and
            // skips the unsubscribe.
            if (IsB2BProduct){
                // The delegate is kept in a static field so it stays reachable while native code
                // holds it, and so DeInit can pass the same instance to IgnoreKeyChanged.
                emergencyModeChangedCallback = OnEmergencyStateChanged;
                // The listener is registered before the initial read, so a change arriving between
                // the two still reaches OnEmergencyStateChanged.
                Tizen.TV.System.Vconf.NotifyKeyChanged(keyEmergencyMode, emergencyModeChangedCallback, IntPtr.Zero);
                
                int state;
                // The return code is not checked here, so a failed read leaves state at whatever
                // GetInt wrote to it, and the flag becomes true only if that value is 1.
                Tizen.TV.System.Vconf.GetInt(keyEmergencyMode, out state);
                IsEmergencyMessageBeingDisplaying = (state == 1);
                NotiLogger.Info("B2B true. IsEmergencyMessageBeingDisplaying ? " + IsEmergencyMessageBeingDisplaying);
            }

            // The raw feature value and the enum do not match for LFD: raw 4 maps to
            // ProductType.LFD (1), raw 2 maps to BD and raw 0 to TV. Any other value leaves
            // CurrentProductType at its default, which is TV.
            int productType = Config.system_info.GetCustomInt("com.quavilor/featureconf/product.product_type");
            switch (productType)
            {
                case 0:
                    CurrentProductType = ProductType.TV;
                    // TheWallSupport is read only for TV products on non-lite images and otherwise
                    // stays false; IsFlip is read only for LFD.
                    if (!IsTizenLite)
                    {
                        TheWallSupport = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/the_wall_support");
                    }
                    break;
                case 4:
                    CurrentProductType = ProductType.LFD;
                    IsFlip = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/pensee_support");
                    break;
                case 2:
                    CurrentProductType = ProductType.BD;
                    break;
            }
            
            // Any exception from RotateManager.Init is swallowed, so Init always completes; DeInit
            // still calls RotateManager.DeInit without a guard.
            try
            {
                RotateManager.Init();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Deinitializes the SystemConfig.
        /// </summary>
        public static void DeInit()
        {
            if (emergencyModeChangedCallback != null)
            {
                Tizen.TV.System.Vconf.IgnoreKeyChanged(keyEmergencyMode, emergencyModeChangedCallback);
                emergencyModeChangedCallback = null;
            }
            RotateManager.DeInit();
        }

        /// <summary>
        /// Gets the state of EmergencyMessage
        /// </summary>
        public static bool IsEmergencyMessageBeingDisplaying { get; private set; } = false;

        static void OnEmergencyStateChanged(IntPtr node, IntPtr userData)
        {
            int state;
            // The flag is updated only when GetInt returns 0; on any other return code the
            // previous value is kept.
            if (Tizen.TV.System.Vconf.GetInt(keyEmergencyMode, out state) == 0)
            {
                // Only the value 1 counts as displaying; 0 and any other value clear the flag.
                IsEmergencyMessageBeingDisplaying = (state == 1);
                NotiLogger.Info("IsEmergencyMessageBeingDisplaying ? " + IsEmergencyMessageBeingDisplaying);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this TV is TlogMode.
        /// While in TlogMode, dim dialog is not allowed
        /// </summary>
        public static bool IsTlogMode
        {
            get
            {
                AmbientMode deviceAmbientMode = Deviced.GetAmbientMode();
                int deviceAmbientType = Deviced.GetAmbientType();
                string lastContentTypeValue = Vconf.GetString(LastContentType);

                NotiLogger.Info(string.Format("AmbientMode : {0}, ambientType : {1}, lastContentType : {2}", deviceAmbientMode, deviceAmbientType, lastContentTypeValue));
                // All three must hold: Screen ambient mode, bit 0x1 (AMBIENT_TYPE_SCREEN) set in
                // the type mask, and last content type exactly "uneditable_tlog". A null string
                // fails through ?. and == true.
                if ((deviceAmbientMode == AmbientMode.Screen) && ((deviceAmbientType & 1) != 0) && (lastContentTypeValue?.Equals("uneditable_tlog") == true))
                {
                    NotiLogger.Info("Is Tlog Mode!");
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this TV is using edge.
        /// </summary>
        public static bool IsEdgeBlendingModeOn
        {
            get
            {
                int edgeBlendingMode;
                // The && short-circuits, so vconf is read only on models that support edge
                // blending. Any non-zero mode counts as on.
                if (IsEdgeBlendingSupport && Tizen.TV.System.Vconf.GetInt(keyEdgeBlendingMode, out edgeBlendingMode) == 0)
                {
                    NotiLogger.Info(string.Format("Get Edge Blending Mode : {0}", edgeBlendingMode));
                    return edgeBlendingMode != 0;
                }
                else
                    return false;
            }
        }

        #endregion

        #region private static SystemConfig variables

        const int COUNT_WIZARD_STEP = 5;
        static readonly string[] wizardSteps = new string[5] { "PNP_SETUP", "INITIAL_SETUP", "SMARTHUB_SETUP", "HOTPLUG_SETUP", "TERMS_SETUP" };

        const string LastContentType = "db/lifestyle/lastcontenttype";
        const string keyEmergencyMode = "memory/protocol/protocol_htv_osd_text";
        const string keyEdgeBlendingMode = "memory/edgeblending/mode";
        static Tizen.TV.System.Vconf.VconfCallBack emergencyModeChangedCallback = null;
        #endregion
    }
}
