/*
 * Starts and stops the Flux component layer for a NUI TV app in two stages. The preinitialize
 * stage registers templates, presets and color presets, loads optional custom color tables and
 * hooks the virtual screen resize callback. PreInitializeAsync can run that stage early on a
 * worker task; Initialize waits for the task, or runs the stage inline if it never ran. The main
 * Initialize stage needs an installed window and then sets up scale, gestures, broken images,
 * focus, key repeat, high contrast and input devices. Static flags keep each stage to one run, and
 * CleanUp tears down the main stage and the resize callback but leaves the preinitialize flags
 * set.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using Tizen.NUI;
using Tizen.TV.Application.Window;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.UIControl.Tts;
using System.IO;
using System.Globalization;

using System.Threading.Tasks;
namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Entry for Flux Component
    /// </summary>
    public static class ComponentEntry
    {
        /// <summary>
        /// Scale factor for 4K HD
        /// </summary>
        const float ScaleFactorFor4K = 2f;
        /// <summary>
        /// Set the responsive compatibility version
        /// </summary>
        /// <privilege>http://tizen.org/privilege/tv.application</privilege>
        /// <since_tizen>9</since_tizen>
        public static string ResponsiveRuleMinimumVersion {
            // The value is read back from PolicyManager, so it is formatted with the invariant
            // culture, just as the setter parses it.
            get {
                return PolicyManager.Instance.Version.ToString(CultureInfo.InvariantCulture);
            }

            // Text that does not parse as a number, or null, is ignored: the stored version stays
            // as it was and no error is raised.
            set {
                                
                // The invariant culture sets the decimal separator, so "9.5" parses as nine and a
                // half under every locale.
                if(float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float responsiveVersion))
                {
                    PolicyManager.Instance.Version = responsiveVersion;
                }
            }
        }

        /// <summary>
        /// Initialize Flux Component.
        /// If the app was not initialized with FluxApplication, call this method before Flux Component is used.
        /// Currently Initialize() is called in FluxApplication internally.
        /// </summary>
        /// <privilege>http://tizen.org/privilege/tv.window</privilege>
        /// <since_tizen> 6 </since_tizen>
        public static void Initialize()
        {
            // Uses scale 1 and no custom colors, so the UI scale ends up equal to the display's
            // own.
            Initialize(1.0f, null);
        }

        /// <summary>
        /// Initialize Flux Component with application scale factor (default 1.0f).
        /// If the app was not initialized with FluxApplication, call this method before Flux Component is used.
        /// Currently Initialize() is called in FluxApplication internally.
        /// </summary>
        /// <param name="appScaleFactor">Application scale factor to resize the UI. The value should be greater than zero.</param>
        /// <privilege>http://tizen.org/privilege/tv.window</privilege>
        /// <since_tizen> 6 </since_tizen>
        public static void Initialize(float appScaleFactor)
        {
            // The factor multiplies the display scale: 1.5 on a display reporting 2 gives a UI
            // scale of 3. Nothing here checks that it is above zero.
            Initialize(appScaleFactor, null);
        }

        /// <summary>
        /// Initialize Flux Component with custom color path (default null).
        /// If the app was not initialized with FluxApplication, call this method before Flux Component is used.
        /// Currently Initialize() is called in FluxApplication internally.
        /// </summary>
        /// <param name="customColorPath">Custom color path for custom color chip update.
        /// The custom color file name should be equal to &quot;principle_colortable.json&quot; and &quot;app_custom_colortable.json&quot;.</param>
        /// <privilege>http://tizen.org/privilege/tv.window</privilege>
        /// <since_tizen> 10 </since_tizen>
        public static void Initialize(string customColorPath)
        {
            // The path is a folder; PreInitialize joins both table file names to it and loads each
            // one that exists.
            Initialize(1.0f, customColorPath);
        }

        /// <summary>
        /// Start to preload the resource and other dependencies of Flux Component one by one on background.
        /// Callable in the non-main thread. 
        /// This method must be called after the FluxApplication.OnLoad() or BaseApplication.OnLoad()
        /// but no need to wait for the FluxApplication.OnCreate() or BaseApplication.OnCreate().
        /// If not called, the ComponentEntry.Initialize() may takes a long time to load several dependencies,
        /// such as the resource, the stylesheet, and the UI related things.
        /// </summary>
        /// <privilege>http://tizen.org/privilege/tv.window</privilege>
        /// <since_tizen> 10 </since_tizen>
        /// <param name="customColorPath"></param>
        public static void PreInitializeAsync(string customColorPath = null)
        {
            // The flag is set by PreInitialize itself, either on the worker thread once the task
            // runs or inline from Initialize.
            if (preInitialized)
            {
                // A repeat call only logs, so a different customColorPath given now is not
                // applied.
                FluxLogger.ErrorP("Already PreInitialized");
            }
            else
            {
                // The task is kept so Initialize can wait for it; passing async true makes the
                // worker call FluxApplication.Preinitialize before anything else.
                preInitializeTask = Task.Run(() =>
                {

                    PreInitialize(customColorPath, true);

                });
            }
        }

        /// <summary>
        /// PreLoad resource
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void Preload()
        {
            FluxLogger.InfoP("Preload " + ThemeHelper.Instance.CurrentTheme);
            // Runs the template and preset registration unless PreInitialize or an earlier Preload
            // already did it; it also records the calling thread as WorkingThreadID.
            ComponentEntryPreLoad();
            StateController.Preload();
            MotionSpec.Preload();
            ImageBox.Preload();
            WrapNativePolicyManager.Preload();

            // Reading each Instance and discarding it creates these singletons now instead of on
            // first use.
            _ = AutoFocusAlgorithm.Instance;
            _ = PolicyManager.Instance;
            _ = ProgressBarCommonUtility.Instance;
            _ = InputDeviceManager.Instance;
            _ = TtsService.Instance;
            FluxLogger.InfoP("Preload E");
        }

        /// <summary>
        /// CleanUp Component.  </br>
        /// This method is called in FluxApplication when AppExit.
        /// </summary>
        /// <privilege>http://tizen.org/privilege/tv.window</privilege>
        /// <since_tizen> 6 </since_tizen>
        public static void CleanUp()
        {
            FluxLogger.ErrorP("CleanUp");
            // Returns early when Initialize has not run or CleanUp already ran, so teardown
            // happens once per Initialize.
            if (!componentEntryInitialized)
            {
                FluxLogger.ErrorP("skip CleanUp");
                return;
            }
            // Cleared first, so a later Initialize runs its main stage again; preInitialized and
            // preLoaded stay set, so that call neither preinitializes nor registers presets again.
            componentEntryInitialized = false;
            // The arrow is disposed only when it was created.
            if (MouseArrow.IsInitialized)
            {
                MouseArrow.Instance.Dispose();
            }

            RepeatKeyManager.Instance.CleanUp();
            // Undoes the flag that both Initialize and PreInitialize set.
            ResourceUtility.IsFlux = false;

            // Removes the same static handler Initialize added, so a later Initialize does not
            // leave two subscriptions.
            AccessibilityManager.Instance.PreHighContrastChanged -= OnHighContrastChanged;

            // TTS is terminated only when the device has no screen reader support; otherwise the
            // service is left running.
            if (!FeatureManager.IsSupportScreenReader)
            {
                TtsService.Instance.Terminate();
            }

            // Passing null removes the AutoFocusAlgorithm that Initialize handed to the focus
            // manager.
            FocusManager.Instance.SetCustomAlgorithm(null);
            GestureDetector.Instance.Dispose();

            // Removes the callback that PreInitialize registered through
            // VirtualScreenAutoFitEnabled; the property's backing flag itself is not changed here.
            VirtualScreenLinker.Instance().RemoveVirtualScreenFluxResizeCallback(VirtualScreenWindowChanged);

            AudioFeedback.Instance.Dispose();

            // Goes through the property, which calls InputDeviceManager.CleanUp only because
            // Initialize had turned it on.
            DeviceChangeUtilEnable = false;
        }

        /// <summary>
        /// Flag to enable Virtual Screen Auto Fit
        /// </summary>
        /// <privilege>http://tizen.org/privilege/tv.application</privilege>
        /// <since_tizen>9</since_tizen>
        public static bool VirtualScreenAutoFitEnabled
        {
            get { return virtualScreenAutoFitEnabled; }
            set
            {
                virtualScreenAutoFitEnabled = value;
                FluxLogger.InfoP("virtualScreenAutoFitEnabled:[%d1]", virtualScreenAutoFitEnabled ? 1 : 0);

                // Each true assignment registers VirtualScreenWindowChanged and each false one
                // removes it; PreInitialize assigns true, so the callback is in place from
                // preinitialization on.
                if (virtualScreenAutoFitEnabled)
                {
                    VirtualScreenLinker.Instance().SetVirtualScreenFluxResizeCallback(VirtualScreenWindowChanged);
                }
                else
                {
                    VirtualScreenLinker.Instance().RemoveVirtualScreenFluxResizeCallback(VirtualScreenWindowChanged);
                }
            }
        }

        /// <summary>
        /// Actually initializes Component
        /// Before calling this method, Window should be installed
        /// </summary>
        /// <param name="scaleFactor">User scale factor</param>
        static void Initialize(float scaleFactor, string customColorPath = null)
        {
            FluxLogger.ErrorP("ComponentEntry:Initialize:S");

            // After the first call, every call returns here before doing any work, so an overload
            // with a different scale or color path has no effect.
            if (componentEntryInitialized)
            {
                return;
            }

            // Set before the rest runs, so a nested or repeated call during setup also returns at
            // once.
            componentEntryInitialized = true;
            NUIAnalyzer.Initialize();
            NUIApplication.RegisterAssembly(typeof(Layout).GetTypeInfo().Assembly);

            // No async run was started and none ran inline before, so preinitialization happens
            // here on the calling thread with async false, which skips
            // FluxApplication.Preinitialize.
            if (preInitializeTask == null && !preInitialized)
            {
                PreInitialize(customColorPath);
            }

            // Blocks until the worker task finishes, so registrations and color tables are in
            // place before the window-dependent setup; an exception from the task is rethrown by
            // Wait wrapped in an AggregateException. Clearing the field skips the wait on any
            // later pass.
            if (preInitializeTask != null)
            {
                preInitializeTask.Wait();
                preInitializeTask = null;
            }

            // Checked only after preinitialization has finished, so presets are registered even
            // when this throws.
            if (!Window.IsInstalled())
            {
                throw new Exception($"Window is not installed or ComponentEntry is called in {Thread.CurrentThread.ManagedThreadId})");
            }
            
            // Resets UIConfig.ScaleFactor to the display value so the multiplication below starts
            // fresh: a display factor of 2 with an app factor of 1.5 gives 3, and a second
            // Initialize after CleanUp does not compound earlier factors.
            InitializeScaleFactor();
            // The app's scale resizes the UI on top of the display's; IsHighDimension stays the
            // display's.
            UIConfig.ScaleFactor *= scaleFactor;

            // Double tap and long press timing come from the Constant values.
            GestureOptions.Instance.SetDoubleTapTimeout(Constant.DOUBLETAP_TIMEOUT);
            GestureOptions.Instance.SetLongPressMinimumHoldingTime(Constant.MINIMUM_LONGPRESS_HOLDTIME);

            // Set again although PreInitialize already set it, because CleanUp clears it and a
            // later Initialize skips PreInitialize.
            ResourceUtility.IsFlux = true;

            // Each of the three sizes gets its own error image from the common resource folder;
            // NUI shows these in place of images that fail to load.
            StyleManager.SetBrokenImage(StyleManager.BrokenImageType.SmallSize,
                ResourceUtility.GetCommonResourcePath("i_img_sw_error/i_img_sw_error_s.9.webp"));
 
            StyleManager.SetBrokenImage(StyleManager.BrokenImageType.MediumSize,
                ResourceUtility.GetCommonResourcePath("i_img_sw_error/i_img_sw_error_m.9.webp"));

            StyleManager.SetBrokenImage(StyleManager.BrokenImageType.LargeSize,
                ResourceUtility.GetCommonResourcePath("i_img_sw_error/i_img_sw_error_l.9.webp"));

            FluxLogger.InfoP("Set default broken image");

            // Hands focus moves to the same AutoFocusAlgorithm singleton that Preload creates;
            // CleanUp passes null to undo this.
            FocusManager.Instance.SetCustomAlgorithm(AutoFocusAlgorithm.Instance);

            // Paired with RepeatKeyManager.CleanUp in CleanUp.
            RepeatKeyManager.Instance.Initialize();

            // The handler covers later changes, and the read below covers the current state, which
            // may have changed since PreInitialize or during a CleanUp.
            AccessibilityManager.Instance.PreHighContrastChanged += OnHighContrastChanged;
            ResourceUtility.IsHighContrast = SystemProperty.Instance.HighContrast;

            // The hint goes to Window.Instance only, while VirtualScreenWindowChanged walks every
            // window of the app.
            Window.Instance.AddAuxiliaryHint("wm.virtualscreen.flux.resize", "enable");
            // Only the change from false to true calls InputDeviceManager.Initialize, so this runs
            // it once per Initialize.
            DeviceChangeUtilEnable = true;

            // Overwrites the ID set in ComponentEntryPreLoad, which may have come from the worker
            // task, so the final value is the thread that ran Initialize.
            WorkingThreadID = Thread.CurrentThread.ManagedThreadId;
            FluxLogger.ErrorP("ComponentEntry:Initialize:E, Final WorkingThreadID:{%d1}", WorkingThreadID);
        }

        static void InitializeScaleFactor()
        {
            // The display factor replaces any earlier value, including one already multiplied by a
            // previous Initialize.
            UIConfig.ScaleFactor = DisplayMetrics.Instance.ScaleFactor;
            ResourceUtility.IsHighDimension = false;

            // Exact float equality: a factor of 2 sets high dimension, while 1 or 1.5 leaves it
            // false.
            if (UIConfig.ScaleFactor == ScaleFactorFor4K)
            {
                ResourceUtility.IsHighDimension = true;
            }
        }

        /// <summary>
        /// Flag to enable Device Change Utility
        /// </summary>
        /// <privilege>http://tizen.org/privilege/tv.application</privilege>
        /// <since_tizen> 6 </since_tizen>
        static bool DeviceChangeUtilEnable
        {
            get { return newTouchEnabled; }
            set
            {
                // The guard skips repeated values, so InputDeviceManager calls alternate: two true
                // assignments in a row call Initialize once.
                if (newTouchEnabled != value)
                {
                    newTouchEnabled = value;
                    if (newTouchEnabled)
                    {
                        InputDeviceManager.Instance.Initialize();
                    }
                    else
                    {
                        InputDeviceManager.Instance.CleanUp();
                    }
                }
            }
        }

        static void OnHighContrastChanged(object sender, EventArgs e)
        {
            // Reads the system property again instead of using the event args, so the value always
            // matches the current setting.
            ResourceUtility.IsHighContrast = SystemProperty.Instance.HighContrast;
        }

        static void PreInitialize(string customColorPath = null, bool async = false)
        {
            // Set first, on whichever thread runs this, so PreInitializeAsync rejects later calls
            // and Initialize does not run this inline again.
            preInitialized = true;
            FluxLogger.ErrorP("Preinitialize:S async : %d1,", async ? 1 : 0);
            // Only the worker path calls FluxApplication.Preinitialize; the inline path from
            // Initialize skips it.
            if (async)
            {
                FluxLogger.InfoP("FluxApplication-Preinitialize:S");
                FluxApplication.Preinitialize();
            }

            // Registration runs here unless Preload already did it.
            ComponentEntryPreLoad();

            ResourceUtility.IsFlux = true;
            // Initial contrast value; Initialize reads it again and subscribes to later changes.
            ResourceUtility.IsHighContrast = SystemProperty.Instance.HighContrast;


            // Without a path no custom table is loaded. With a folder "colors", the files read are
            // "colors/principle_colortable.json" and "colors/app_custom_colortable.json".
            if (customColorPath != null)
            {
                string PrincipleColorTablePath = Path.Combine(customColorPath ,  "principle_colortable.json");
                string AppCustumColorTablePath = Path.Combine(customColorPath , "app_custom_colortable.json");
                // A missing file only logs; the other file is still tried and setup goes on.
                if (File.Exists(PrincipleColorTablePath))
                {
                    ColorChipTable.Instance.UpdateColorChipTable(PrincipleColorTablePath);
                }
                else
                {
                    FluxLogger.ErrorP("principle_colortable.json doesn't exist");
                }

                // The app table is applied after the principle table.
                if (File.Exists(AppCustumColorTablePath))
                {
                    ColorChipTable.Instance.UpdateColorChipTable(AppCustumColorTablePath);
                }
                else
                {
                    FluxLogger.ErrorP("app_custom_colortable.json doesn't exist");
                }
            }

            // Assigned through the property, so the resize callback is registered here, on the
            // worker thread when called from PreInitializeAsync.
            VirtualScreenAutoFitEnabled = true;

            FluxLogger.ErrorP("Preinitialize:E");
        }

        static void ComponentEntryPreLoad()
        {
            // Recorded before the guard, so every call, even a skipped one, updates the thread ID.
            WorkingThreadID = Thread.CurrentThread.ManagedThreadId;
            FluxLogger.InfoP("Start in WorkingThreadID :%d1, preloaded: %d2", WorkingThreadID, preLoaded ? 1 : 0);
            // Guards the registrations so Preload and PreInitialize together register everything
            // once.
            if (preLoaded)
            {
                FluxLogger.InfoP("Preloaded Skip");
                return;
            }

            preLoaded = true;

            // FeatureManager is set up before any template or preset is registered.
            FeatureManager.Initialize();

            RegisterTemplate();
            RegisterPreset();
            RegisterColorPreset();
        }

        static void VirtualScreenWindowChanged(int width, int height, bool followRatio)
        {
            // Handles all of the app's windows, not only the main one.
            var list = Tizen.NUI.Application.GetWindowList();
            foreach (var window in list)
            {
                // width, height and followRatio come from the linker callback and pass through
                // unchanged for each window.
                var result = WindowGeometryManager.VirtualScreen.Instance.CalculateWindowGeometry(window, width, height, followRatio);

                // A failure is logged and the loop goes on with the next window; nothing is
                // reported to the caller.
                if (!result)
                {
                    FluxLogger.ErrorP("Failed to calculate virtual screen window geometry");
                    continue;
                }
            }
        }

        /// <summary>
        /// Common Preset Register
        /// </summary>
        static void RegisterPreset()
        {
            // Each call maps a name string to a preset type for PresetManager.
            FluxLogger.ErrorP("RegisterPreset");
            // Indicator
            PresetManager.RegisterPreset("I_UIPlate", typeof(UIPlateRect));
            PresetManager.RegisterPreset("I_UIPlateRoundRect", typeof(UIPlateRoundRect));
            PresetManager.RegisterPreset("I_UIPlateRound", typeof(UIPlateRound));

            // Component
            PresetManager.RegisterPreset("C_ButtonBasicText_01", typeof(CButtonBasicText01));
            PresetManager.RegisterPreset("C_ButtonBasicText_02", typeof(CButtonBasicText02));
            PresetManager.RegisterPreset("C_ButtonBasicIcon_01", typeof(CButtonBasicIcon01));
            PresetManager.RegisterPreset("C_ButtonBasicIcon_02", typeof(CButtonBasicIcon02));
            PresetManager.RegisterPreset("C_ButtonDropdown_01", typeof(CButtonDropdown01));
            // The toggle names reuse the basic button types, so each toggle preset is the same
            // type as its basic counterpart.
            PresetManager.RegisterPreset("C_ButtonToggleText_01", typeof(CButtonBasicText01));
            PresetManager.RegisterPreset("C_ButtonToggleIcon_01", typeof(CButtonBasicIcon01));
            PresetManager.RegisterPreset("C_ButtonToggleIcon_02", typeof(CButtonBasicIcon02));
            PresetManager.RegisterPreset("C_TextBoxSingleLine_01", typeof(CTextBoxSingleLine01));
            PresetManager.RegisterPreset("C_TextBoxMultiLine_01", typeof(CTextBoxMultiLine01));
            PresetManager.RegisterPreset("C_TextArea_01", typeof(CTextArea01));
            PresetManager.RegisterPreset("C_TextArea_02", typeof(CTextArea02));
            PresetManager.RegisterPreset("C_ImageTileBasic_01", typeof(CImageTileBasic01));
            PresetManager.RegisterPreset("C_ImageTileBasic_02", typeof(CImageTileBasic02));
            PresetManager.RegisterPreset("C_ImageTileBasic_03", typeof(CImageTileBasic03));
            PresetManager.RegisterPreset("C_ImageTileOverlay_01", typeof(CImageTileOverlay01));
            PresetManager.RegisterPreset("C_ImageTileOverlay_02", typeof(CImageTileOverlay02));
            PresetManager.RegisterPreset("C_ImageTileOverlay_03", typeof(CImageTileOverlay03));
            PresetManager.RegisterPreset("C_ImageTileBottom_01", typeof(CImageTileBottom01));
            PresetManager.RegisterPreset("C_ImageTileBottom_02", typeof(CImageTileBottom02));
            PresetManager.RegisterPreset("C_ImageTileBottom_03", typeof(CImageTileBottom03));
            PresetManager.RegisterPreset("C_ImageTileBottom_04", typeof(CImageTileBottom04));
            PresetManager.RegisterPreset("C_ImageTileBottom_05", typeof(CImageTileBottom05));
            PresetManager.RegisterPreset("C_ImageTileBottom_06", typeof(CImageTileBottom06));
            PresetManager.RegisterPreset("C_InputFieldW_01", typeof(CInputFieldWide));
            PresetManager.RegisterPreset("C_InputFieldS_01", typeof(CInputFieldStack));
            PresetManager.RegisterPreset("C_InputFieldM_01", typeof(CInputFieldMultiLine));
            PresetManager.RegisterPreset("C_PIN1Line_01", typeof(CPin1Line));
            PresetManager.RegisterPreset("C_PIN2Line_01", typeof(CPin2Line));
            PresetManager.RegisterPreset("C_InfoTray_01", typeof(CInfoTray01));
            PresetManager.RegisterPreset("C_TextTileSingleLine_01", typeof(CTextTileSingleLine01));
            PresetManager.RegisterPreset("C_TextTileSingleLine_02", typeof(CTextTileSingleLine02));
            PresetManager.RegisterPreset("C_TextTileSingleLine_03", typeof(CTextTileSingleLine03));
            PresetManager.RegisterPreset("C_TextTileSingleLine_04", typeof(CTextTileSingleLine04));
            PresetManager.RegisterPreset("C_TextTileDoubleLine_01", typeof(CTextTileDoubleLine01));
            PresetManager.RegisterPreset("C_TextTileDoubleLine_02", typeof(CTextTileDoubleLine02));
            PresetManager.RegisterPreset("C_TextTileDoubleLine_03", typeof(CTextTileDoubleLine03));
            PresetManager.RegisterPreset("C_TextTileDoubleLine_04", typeof(CTextTileDoubleLine04));
            PresetManager.RegisterPreset("C_TextTileComplex_01", typeof(CTextTileComplex01));
            PresetManager.RegisterPreset("C_TextTileComplex_02", typeof(CTextTileComplex02));
            PresetManager.RegisterPreset("C_TextTileComplex_03", typeof(CTextTileComplex03));
            PresetManager.RegisterPreset("C_TextTileComplex_04", typeof(CTextTileComplex04));
            PresetManager.RegisterPreset("C_TextTileTripleLine_01", typeof(CTextTileTripleLine01));
            PresetManager.RegisterPreset("C_TextTileTripleLine_02", typeof(CTextTileTripleLine02));
            PresetManager.RegisterPreset("C_TooltipSingleLine_01", typeof(CTooltipSingleLine01));
            PresetManager.RegisterPreset("C_TooltipSingleLine_02", typeof(CTooltipSingleLine02));
            PresetManager.RegisterPreset("C_TooltipMultiLine_01", typeof(CTooltipMultiLine01));
            PresetManager.RegisterPreset("C_TooltipMultiLine_02", typeof(CTooltipMultiLine02));
            PresetManager.RegisterPreset("C_TooltipDoubleLine_01", typeof(CTooltipDoubleLine01));
            PresetManager.RegisterPreset("C_ScrollBarH_01", typeof(CScrollBarH01));
            PresetManager.RegisterPreset("C_ScrollBarTouchH_01", typeof(CScrollBarTouchH01));
            PresetManager.RegisterPreset("C_ScrollBarV_01", typeof(CScrollBarV01));
            PresetManager.RegisterPreset("C_ScrollBarTouchV_01", typeof(CScrollBarTouchV01));
            PresetManager.RegisterPreset("C_CheckBox_01", typeof(CCheckBox01));
            PresetManager.RegisterPreset("C_RadioButton_01", typeof(CRadioButton01));
            PresetManager.RegisterPreset("C_Switch_01", typeof(CSwitch01));
            PresetManager.RegisterPreset("C_StepIndicator_01", typeof(CStepIndicator01));
            PresetManager.RegisterPreset("C_Header_01", typeof(CHeader01));
            PresetManager.RegisterPreset("C_Header_02", typeof(CHeader02));
            PresetManager.RegisterPreset("C_Header_03", typeof(CHeader03));
            PresetManager.RegisterPreset("C_BasicSliderH_01", typeof(CBasicSliderH01));
            PresetManager.RegisterPreset("C_BasicSliderH_02", typeof(CBasicSliderH02));
            PresetManager.RegisterPreset("C_BasicSliderV_01", typeof(CBasicSliderV01));
            PresetManager.RegisterPreset("C_PlaybackSlider_01", typeof(CPlaybackSlider01));
            PresetManager.RegisterPreset("C_StepIndicator_02", typeof(CStepIndicator02));
            PresetManager.RegisterPreset("C_StepIndicator_01_ComponentArea", typeof(CStepIndicator01ComponentArea));
            PresetManager.RegisterPreset("C_Pagination_01", typeof(CPagination01));
            PresetManager.RegisterPreset("C_SpinControlH_01", typeof(CSpinControlH01));
            PresetManager.RegisterPreset("C_SpinControlV_01", typeof(CSpinControlV01));

            // Popup
            PresetManager.RegisterPreset("P_DatePicker_01", typeof(PDatePicker01));
            PresetManager.RegisterPreset("P_TimePicker_01", typeof(PTimePicker01));
            PresetManager.RegisterPreset("P_BasicPicker_01", typeof(PBasicPicker01));
            PresetManager.RegisterPreset("P_ListH_01", typeof(PListH01));
            PresetManager.RegisterPreset("P_ListH_02", typeof(PListH02));
            PresetManager.RegisterPreset("P_ListH_03", typeof(PListH03));
            PresetManager.RegisterPreset("P_ListH_04", typeof(PListH04));
            PresetManager.RegisterPreset("P_ListV_01", typeof(PListV01));
            PresetManager.RegisterPreset("P_GridH_01", typeof(PGridH01));
            PresetManager.RegisterPreset("P_GridV_01", typeof(PGridV01));
            PresetManager.RegisterPreset("P_ListOption_01", typeof(PListOption01));
            PresetManager.RegisterPreset("P_ListOption_02", typeof(PListOption02));
            PresetManager.RegisterPreset("C_ScrollViewH_01", typeof(CScrollViewH01));
            PresetManager.RegisterPreset("C_ScrollViewV_01", typeof(CScrollViewV01));
            PresetManager.RegisterPreset("C_ScrollViewV_02", typeof(CScrollViewV02));
            PresetManager.RegisterPreset("C_Loading_01", typeof(CLoading01));
            PresetManager.RegisterPreset("C_ProgressBarWide_01", typeof(CProgressBarWide01));
            PresetManager.RegisterPreset("C_ProgressBarWide_02", typeof(CProgressBarWide02));
            PresetManager.RegisterPreset("C_ProgressBarStack_01", typeof(CProgressBarStack01));
            PresetManager.RegisterPreset("C_ProgressCircle_01", typeof(CProgressCircle01));
            PresetManager.RegisterPreset("P_PopupToast_01", typeof(PPopupToast01));
            PresetManager.RegisterPreset("P_PopupToast_02", typeof(PPopupToast02));
            PresetManager.RegisterPreset("P_PopupToast_03", typeof(PPopupToast03));
            PresetManager.RegisterPreset("P_PopupBasicBottom_01", typeof(PPopupBasicBottom01));
            PresetManager.RegisterPreset("P_PopupBasicBottom_02", typeof(PPopupBasicBottom02));
            PresetManager.RegisterPreset("P_PopupLargeBottom_01", typeof(PPopupLargeBottom01));
            PresetManager.RegisterPreset("P_PopupLargeBottom_02", typeof(PPopupLargeBottom02));
            PresetManager.RegisterPreset("P_PopupBasicRight_01", typeof(PPopupBasicRight01));
            PresetManager.RegisterPreset("P_PopupBasicRight_02", typeof(PPopupBasicRight02));
            PresetManager.RegisterPreset("P_PopupLargeRight_01", typeof(PPopupLargeRight01));
            PresetManager.RegisterPreset("P_PopupLargeRight_02", typeof(PPopupLargeRight02));
            PresetManager.RegisterPreset("P_PopupSmallBottom_01", typeof(PPopupSmallBottom01));
            PresetManager.RegisterPreset("P_PopupExLargeBottom_01", typeof(PPopupExLargeBottom01));
            PresetManager.RegisterPreset("P_PopupExLargeBottom_02", typeof(PPopupExLargeBottom02));
            PresetManager.RegisterPreset("P_PopupExLargeRight_01", typeof(PPopupExLargeRight01));
            PresetManager.RegisterPreset("P_PopupExLargeRight_02", typeof(PPopupExLargeRight02));
            PresetManager.RegisterPreset("P_TabH_01", typeof(PTabH01));
            PresetManager.RegisterPreset("P_TabV_01", typeof(PTabV01));
            PresetManager.RegisterPreset("P_TabH_02", typeof(PTabH02));
            PresetManager.RegisterPreset("P_TabH_03", typeof(PTabH03));
            PresetManager.RegisterPreset("P_TabH_04", typeof(PTabH04));
            PresetManager.RegisterPreset("P_Banner_01", typeof(PBanner));
            PresetManager.RegisterPreset("P_BannerBase", typeof(PBannerBase));
            PresetManager.RegisterPreset("P_ButtonBanner_01", typeof(PButtonBanner01));
            PresetManager.RegisterPreset("P_FullBanner_01", typeof(PFullBanner01));
            PresetManager.RegisterPreset("P_GalleryBanner_01", typeof(PGalleryBanner01));

            // Indicator
            PresetManager.RegisterPreset("I_BarV_BG", typeof(BarVBackground));
            PresetManager.RegisterPreset("I_BarV_Current", typeof(BarVCurrent));
            PresetManager.RegisterPreset("I_BarV_Progress", typeof(BarVProgress));
            PresetManager.RegisterPreset("I_BarV_Preloading", typeof(BarVPreloading));
            PresetManager.RegisterPreset("I_BarV_Recording", typeof(BarVRecording));
            PresetManager.RegisterPreset("I_BarV_Scroll", typeof(BarVScroll));
            PresetManager.RegisterPreset("I_BarH_BG", typeof(BarHBackground));
            PresetManager.RegisterPreset("I_BarH_Current", typeof(BarHCurrent));
            PresetManager.RegisterPreset("I_BarH_Progress", typeof(BarHProgress));
            PresetManager.RegisterPreset("I_BarH_Preloading", typeof(BarHPreloading));
            PresetManager.RegisterPreset("I_BarH_Recording", typeof(BarHRecording));
            PresetManager.RegisterPreset("I_BarH_Scroll", typeof(BarHScroll));
            PresetManager.RegisterPreset("I_BarVTouch_BG", typeof(BarVTouchBackground));
            PresetManager.RegisterPreset("I_BarVTouch_Scroll", typeof(BarVTouchScroll));
            PresetManager.RegisterPreset("I_BarHTouch_BG", typeof(BarHTouchBackground));
            PresetManager.RegisterPreset("I_BarHTouch_Scroll", typeof(BarHTouchScroll));

            //Special screen preset
            PresetManager.RegisterPreset("C_VirtualScreenComponent_01", typeof(VirtualScreenComponentPreset));
            PresetManager.RegisterPreset("C_Media_01", typeof(CMedia01));
            PresetManager.RegisterPreset("C_OpenView_01", typeof(COpenView01));
            PresetManager.RegisterPreset("C_OpenView_02", typeof(COpenView02));
            PresetManager.RegisterPreset("P_WindowFooter_01", typeof(PWindowFooterPreset));
            PresetManager.RegisterPreset("P_WindowHeader_01", typeof(PWindowHeaderPreset));

            PresetManager.RegisterPreset("I_Icon_Arrow_XS", typeof(IIconArrowXS));
            PresetManager.RegisterPreset("I_Icon_Arrow_S", typeof(IIconArrowS));
            PresetManager.RegisterPreset("I_Icon_Arrow_M", typeof(IIconArrowM));
            PresetManager.RegisterPreset("I_Icon_Arrow_L", typeof(IIconArrowL));
            PresetManager.RegisterPreset("I_ButtonArrow_Right", typeof(IButtonArrowRight));
            PresetManager.RegisterPreset("I_ButtonArrow_Down", typeof(IButtonArrowDown));
            PresetManager.RegisterPreset("I_ButtonArrow_Left", typeof(IButtonArrowLeft));
            PresetManager.RegisterPreset("I_ButtonArrow_Up", typeof(IButtonArrowUp));
        }

        /// <summary>
        ///  Register ColorPreset
        /// </summary>
        static void RegisterColorPreset()
        {
            FluxLogger.ErrorP("RegisterColorPreset");
            // Color presets are registered as instances created here, one per name, unlike the
            // types handed to PresetManager.
            ColorPresetManager.RegisterColorPreset("CP_Info1100", new CPInfo1100());
            ColorPresetManager.RegisterColorPreset("CP_Info190", new CPInfo190());
            ColorPresetManager.RegisterColorPreset("CP_Info180", new CPInfo180());
            ColorPresetManager.RegisterColorPreset("CP_Info170", new CPInfo170());
            ColorPresetManager.RegisterColorPreset("CP_Info160", new CPInfo160());
            ColorPresetManager.RegisterColorPreset("CP_Info150", new CPInfo150());
            ColorPresetManager.RegisterColorPreset("CP_Info2100", new CPInfo2100());
            ColorPresetManager.RegisterColorPreset("CP_Info1100A", new CPInfo1100A());
            ColorPresetManager.RegisterColorPreset("CP_Info180A", new CPInfo180A());
            ColorPresetManager.RegisterColorPreset("CP_Info3100", new CPInfo3100());
            ColorPresetManager.RegisterColorPreset("CP_Plane220", new CPPlane220());
            ColorPresetManager.RegisterColorPreset("CP_Plane200", new CPPlane200());
            ColorPresetManager.RegisterColorPreset("CP_Plane230", new CPPlane230());
            ColorPresetManager.RegisterColorPreset("CP_Plane270", new CPPlane270());
            ColorPresetManager.RegisterColorPreset("CP_Plane280", new CPPlane280());
            ColorPresetManager.RegisterColorPreset("CP_Plane200A", new CPPlane200A());
            ColorPresetManager.RegisterColorPreset("CP_Plane2100", new CPPlane2100());
            ColorPresetManager.RegisterColorPreset("CP_Plane110", new CPPlane110());
            ColorPresetManager.RegisterColorPreset("CP_PlaneInputfield", new CPPlaneInputfield());
            ColorPresetManager.RegisterColorPreset("CP_PlaneDropdown", new CPPlaneDropdown());
            ColorPresetManager.RegisterColorPreset("CP_PlaneMouseArrowItem", new CPPlaneMouseArrowItem());
            ColorPresetManager.RegisterColorPreset("CP_Point1100", new CPPoint1100());
            ColorPresetManager.RegisterColorPreset("CP_Point3100", new CPPoint3100());
            ColorPresetManager.RegisterColorPreset("CP_Point5100", new CPPoint5100());
            ColorPresetManager.RegisterColorPreset("CP_Point6100", new CPPoint6100());
            ColorPresetManager.RegisterColorPreset("CP_Line120", new CPLine120());
            ColorPresetManager.RegisterColorPreset("CP_Line105", new CPLine105());
            ColorPresetManager.RegisterColorPreset("CP_Stroke210", new CPStroke210());
            ColorPresetManager.RegisterColorPreset("CP_PlaneItem_On", new CPPlaneItemOn());
            ColorPresetManager.RegisterColorPreset("CP_PlaneItem_Off", new CPPlaneItemOff());
            ColorPresetManager.RegisterColorPreset("CP_InfoMouseArrowIcon", new CPInfoMouseArrowIcon());
            ColorPresetManager.RegisterColorPreset("CP_Internal_ImageTileCommonBG", new CPImageTileCommonBG());
            ColorPresetManager.RegisterColorPreset("CP_Internal_ImageTileTransparentBG", new CPImageTileTransparentBG());
            ColorPresetManager.RegisterColorPreset("CP_Internal_UIPlateStroke", new CPUIPlateStroke());
            ColorPresetManager.RegisterColorPreset("CP_Line110", new CPLine110());
        }

        static void RegisterTemplate()
        {
            FluxLogger.ErrorP("RegisterTemplate");
            // TemplateManager takes types, as PresetManager does, keyed by template name.
            TemplateManager.RegisterPreset("BigImage1", typeof(BigImage1Preset));
            TemplateManager.RegisterPreset("BigImage2", typeof(BigImage2Preset));
            TemplateManager.RegisterPreset("Details1", typeof(Details1Preset));
            TemplateManager.RegisterPreset("Details2", typeof(Details2Preset));
            TemplateManager.RegisterPreset("StackUp1", typeof(StackUp1Preset));
            TemplateManager.RegisterPreset("StackUp2", typeof(StackUp2Preset));
            TemplateManager.RegisterPreset("StackUp3", typeof(StackUp3Preset));
            TemplateManager.RegisterPreset("Studio", typeof(StudioPreset));
            TemplateManager.RegisterPreset("Terrace", typeof(TerracePreset));
            TemplateManager.RegisterPreset("TType1", typeof(TType1Preset));
            TemplateManager.RegisterPreset("TType2", typeof(TType2Preset));
            TemplateManager.RegisterPreset("VTab", typeof(VTabPreset));
            TemplateManager.RegisterPreset("Window", typeof(WindowPreset));
        }

        /// <summary>
        /// Starts at 1 until ComponentEntryPreLoad or Initialize records the current managed thread
        /// ID; internal so other parts of the assembly can read it.
        /// </summary>
        internal static int WorkingThreadID = 1;
        /// <summary>
        /// Starts true, but no callback is registered until the property setter runs, which
        /// PreInitialize does.
        /// </summary>
        private static bool virtualScreenAutoFitEnabled = true;
        /// <summary>
        /// True from the start of Initialize until CleanUp.
        /// </summary>
        static bool componentEntryInitialized = false;
        /// <summary>
        /// Non-null only between PreInitializeAsync and the Initialize that waits for it.
        /// </summary>
        static Task preInitializeTask = null;
        /// <summary>
        /// Set by PreInitialize and never cleared.
        /// </summary>
        static bool preInitialized = false;
        /// <summary>
        /// Backing field of DeviceChangeUtilEnable.
        /// </summary>
        static bool newTouchEnabled = false;
        /// <summary>
        /// Set by ComponentEntryPreLoad and never cleared.
        /// </summary>
        static bool preLoaded = false;
    }
}
