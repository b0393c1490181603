/*
 * Drives a single quick-settings tile for picture setup, whose dimmed state follows several
 * picture menus tracked by the shared enable checker. The constructor builds one
 * PictureSetupElement unless the base reports useCache; in that case building the element and
 * registering listeners wait until UpdateByOnShow. Run registers listeners for a config key, six
 * enable-checker menus and Avoc picture-mode events, and OnExit removes them. The tile counts as
 * enabled when the expert-setting menu is enabled and at least one of brightness, contrast,
 * sharpness, color or tint is. Selecting it launches the picture setup app, or shows a disabled
 * message when both the tile flag and a fresh query say disabled.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingPictureSetup : CompSettingAcceleratorBase, IEnableListener, IAdditionalConfigIntListener
    {
        /// <summary>
        /// Identifier passed to the base constructor for every instance, including those made
        /// through Alloc.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.picture_setup";

        public CompSettingPictureSetup(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC($"CompSettingPictureSetup");
            // With useCache set, the element is not built here; UpdateByOnShow builds it before
            // the first show.
            if (!useCache)
            {
                GenerateElements();
            }
        }

        ~CompSettingPictureSetup()
        {
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // With useCache set, UpdateByOnShow registers the handlers instead and then clears
            // useCache, so later Run calls take this branch.
            if (!useCache)
            {
                RegisterUpdateHandler(true);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            // UpdateByOnShow clears useCache after it registers, so this branch also removes
            // handlers registered there.
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        /// <summary>
        /// The config key reaches OnChange(string, int), which calls UpdateEnable. The six checker
        /// keys reach OnChange(string, bool), which calls UpdateEnableStatus. Each registration
        /// here has a matching removal in UnregisterUpdateHandler.
        /// </summary>
        private void RegisterUpdateHandler(bool force = true)
        {
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_EXPERT_SETTING, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.BRIGHTNESS, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.CONTRAST, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.SHARPNESS, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.COLOR, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.TINT, this);
            Tizen.TV.System.Avoc.Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            // UpdateByOnShow passes false because it calls UpdateEnable itself right afterwards,
            // which avoids a second refresh.
            if (force)
            {
                UpdateEnable();
            }
        }
        /// <summary>
        /// PictureModeChanged is reached through the type name, so it is static. Until it is
        /// removed, the static event keeps a delegate that refers to this instance.
        /// </summary>
        private void UnregisterUpdateHandler()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PICTURE_EXPERT_SETTING, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.BRIGHTNESS, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.CONTRAST, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.SHARPNESS, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.COLOR, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.TINT, this);
            Tizen.TV.System.Avoc.Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
        }

        /// <summary>
        /// A picture mode change can flip the auto flag, so the element is rebuilt before the
        /// enable states are refreshed.
        /// </summary>
        private void OnAvocPictureModeChanged(object sender, Tizen.TV.System.Avoc.AvocPictureModeChangedEventArgs e)
        {
            FSLogger.DebugC($"CompSettingPictureSetup OnAvocPictureModeChanged");
            GenerateElements();
            UpdateEnable();
        }

        /// <summary>
        /// isAuto is true only in AI custom picture mode on hardware without backlight support.
        /// Each call replaces Elements with one new element and points CurrentElement at it, so any
        /// state held by the previous element is dropped.
        /// </summary>
        private void GenerateElements()
        {
            bool isAuto = PictureModeCommon.IsAICustomPictureMode() && !PictureSetupCommon.IsSupportBacklight;
            Elements = new Element[] { new PictureSetupElement(this, settingEnable, brightnessEnabled, isAuto) };
            CurrentElement = Elements[0];
        }

        /// <summary>
        /// When QuickSettingShowState returns false, nothing is re-evaluated and the cached flags
        /// stay as they were. Otherwise each menu is re-evaluated first, and UpdateEnableStatus
        /// then reads the cached results.
        /// </summary>
        public override void UpdateEnable()
        {
            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.PICTURE_EXPERT_SETTING);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.BRIGHTNESS);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.CONTRAST);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.SHARPNESS);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.COLOR);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.TINT);
            UpdateEnableStatus();
        }

        /// <summary>
        /// Enable-checker callback; key and changedValue are only logged, and the status is
        /// recomputed from all six cached flags.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC($"key: {key}, changedValue: {(changedValue ? "T" : "F")}");
            UpdateEnableStatus();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.DebugC($"CompSettingPictureSetup Alloc");
            return new CompSettingPictureSetup(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "TV_SID_PICTURE_SETUP";
        }

        /// <summary>
        /// On the first show after a cached construction, this builds the element and registers
        /// without forcing a refresh. UpdateEnable then runs once on both paths. Clearing useCache
        /// sends later Run and OnExit calls down the non-cached branches.
        /// </summary>
        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");
            if (useCache)
            {
                GenerateElements();
                RegisterUpdateHandler(false);
            }
            UpdateEnable();
            useCache = false;
            base.UpdateByOnShow();
        }

        public override void OnSelected(Element element)
        {
            FSLogger.DebugC($"CompSettingPictureSetup OnSelected : {(settingEnable ? "T" : "F")}");
            base.OnSelected(element);
            KPIManager.SendSelect(this);
            // Both checks must fail before selection is blocked: the stored settingEnable flag,
            // and a recheck of all six menus through FlagMenuEnable.
            if (!settingEnable && !GetEnableStatus())
            {
                ShowDisableInformation();
                return;
            }
            CompSettingCommon.LaunchSettingApp("eden-picture-setup", CompSettingCommon.RelocateType.Below);
        }

        /// <summary>
        /// Combines the six cached flags into the tile state and rebuilds the element when the
        /// brightness flag changes.
        /// </summary>
        private void UpdateEnableStatus()
        {
            bool expertSettingEnable, brightnessEnable, contrastEnable, sharpnessEnable, colorEnable, tintEnable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.PICTURE_EXPERT_SETTING, out expertSettingEnable);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.BRIGHTNESS, out brightnessEnable);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.CONTRAST, out contrastEnable);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.SHARPNESS, out sharpnessEnable);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.COLOR, out colorEnable);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.TINT, out tintEnable);
            // Example: expert true, brightness false, contrast true, all others false gives an OR
            // of true, and ANDing with expert keeps it true. With expert false, the result is
            // false whatever the others are. The bitwise | gives the same result as ||; it just
            // does not short-circuit.
            bool flagEnable = brightnessEnable | contrastEnable | sharpnessEnable | colorEnable | tintEnable;
            flagEnable &= expertSettingEnable;
            FSLogger.DebugC($"flagEnable: {(flagEnable ? "T" : "F")}, expertSettingEnable: {(expertSettingEnable ? "T" : "F")}, brightnessEnable: {(brightnessEnable ? "T" : "F")}, contrastEnable: {(contrastEnable ? "T" : "F")}");
            FSLogger.DebugC($"sharpnessEnable: {(sharpnessEnable ? "T" : "F")}, colorEnable: {(colorEnable ? "T" : "F")}, tintEnable: {(tintEnable ? "T" : "F")}");
            // The element carries the brightness flag into its UI data, so it is rebuilt only when
            // that flag actually changes.
            if (brightnessEnabled != brightnessEnable)
            {
                brightnessEnabled = brightnessEnable;
                GenerateElements();
            }
            SetEnableStatus(flagEnable);
        }

        private bool GetEnableStatus()
        {
            bool expertSettingEnable, brightnessEnable, contrastEnable, sharpnessEnable, colorEnable, tintEnable;
            // The && chain stops at the first query that returns false, which leaves later out
            // values unassigned. That is why the method returns false before combining them.
            if (!(Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.PICTURE_EXPERT_SETTING, out expertSettingEnable) &&
                            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.BRIGHTNESS, out brightnessEnable) &&
                            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.CONTRAST, out contrastEnable) &&
                            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.SHARPNESS, out sharpnessEnable) &&
                            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.COLOR, out colorEnable) &&
                            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.TINT, out tintEnable)))
            {
                FSLogger.ErrorC($"CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }
            // Same combination rule as UpdateEnableStatus, applied to freshly queried values
            // instead of cached ones.
            bool flagEnable = brightnessEnable | contrastEnable | sharpnessEnable | colorEnable | tintEnable;
            flagEnable &= expertSettingEnable;
            return flagEnable;
        }

        private void ShowDisableInformation()
        {
            CompSettingCommon.ShowDisableMessage();
        }

        public override string AcceleratorInfo()
        {
            return "PS";
        }

        /// <summary>
        /// Returns true only when the caller app id equals exactly "org.tizen.menu"; null or any
        /// other value returns false.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.DebugC($"CallerAppId: {callerAppId}");
            if (callerAppId == "org.tizen.menu")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Config-int callback for the home-setting-changed key; runs the full re-evaluation in
        /// UpdateEnable, not just a cache read.
        /// </summary>
        public void OnChange(string key, int changedValue)
        {
            FSLogger.DebugC($"key: {key} /changedValue: {changedValue}");
            UpdateEnable();
        }

        /// <summary>
        /// Last brightness flag seen; it starts true and is passed into every new
        /// PictureSetupElement.
        /// </summary>
        private bool brightnessEnabled = true;
    }

    /// <summary>
    /// Holds three flags that Update turns into the tile's UI JSON.
    /// </summary>
    internal sealed class PictureSetupElement : SettingAcceleratorElementBase
    {
        public PictureSetupElement(Entity parent, bool enable, bool brightnessEnable, bool isAuto) : base(parent)
        {
            // The element is dimmed exactly when the tile is not enabled.
            flagDim = !enable;
            brightnessEnabled = brightnessEnable;
            flagAuto = isAuto;
        }

        /// <summary>
        /// UI JSON is rebuilt from the current three flags on each call.
        /// </summary>
        public override void Update()
        {
            UIJson = ResourcePictureSetup.Data(flagDim, brightnessEnabled, flagAuto);
            base.Update();
        }

        /// <summary>
        /// Only the flag changes here; the UI JSON picks it up on the next Update.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }

        private bool flagDim = false;
        private bool brightnessEnabled = true;
        private bool flagAuto = false;
    }

    class PictureSetupCommon
    {
        /// <summary>
        /// The value is read from system info once and then cached for later calls. If the read
        /// throws, the field stays null, the property returns false, and the next access tries
        /// again.
        /// </summary>
        public static bool IsSupportBacklight
        {
            get
            {
                try
                {
                    if (!isSupportBacklight.HasValue)
                    {
                        isSupportBacklight = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.standard_backlight2_support");
                    }
                    // GetValueOrDefault keeps this log line from throwing; the next line's Value
                    // is also safe because a successful read has just filled the field.
                    FSLogger.ErrorC($"isSupportBacklight: {(isSupportBacklight.GetValueOrDefault() ? "T" : "F")}");
                    return isSupportBacklight.Value;
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
                return false;
            }
        }

        /// <summary>
        /// Null means the feature has not been read yet, or the last read failed.
        /// </summary>
        private static bool? isSupportBacklight = null;
    }
}
