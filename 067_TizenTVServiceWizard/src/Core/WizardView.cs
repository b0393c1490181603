/*
 * Builds and drives the wizard's on-screen frame. A root layout on the window's default layer
 * holds a horizontal full layout with the step indicator and the divider. A hidden top layout
 * carries the projector line, and an effect layer with its own root layout holds the dim overlay
 * and the developer-info label. The constructor must create the layouts before the background,
 * indicator and divider, because those add children to layouts made earlier. Callers then toggle
 * pieces through Show and Hide with a Components value, and taps on the indicator's side elements
 * are forwarded to the current page found through the page manager and the shared WizardContext.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Wizard.Core.Utils;
using Tizen.TV.Service.Wizard.Text;
using Tizen.TV.UIFW.UIConfig;
using FSLogger = Tizen.TV.Service.CoBA.Common.FSLogger;
using View = Tizen.NUI.BaseComponents.View;
using Window = Tizen.NUI.Window;

#endregion

namespace Tizen.TV.Service.Wizard.Core
{
    internal class WizardView
    {
        /// <summary>
        /// Root of the default layer. Show and Hide of BGImage toggle its BackgroundEnabled, the
        /// color preset methods set its theme chip, and the orientation handlers change its top and
        /// bottom margins.
        /// </summary>
        public RootLayout Rootlayout { get; private set; } = null;
        public Layout Fulllayout { get; private set; } = null;
        /// <summary>
        /// Created and added to the window in CreateContentlayer; this class places no views on it
        /// itself.
        /// </summary>
        public Layer Contentlayer { get; private set; } = null;
        /// <summary>
        /// Stays hidden until CreateBackground adds the projector line to it and shows it.
        /// </summary>
        public Layout ContentToplayout { get; private set; } = null;
        /// <summary>
        /// Separate layer, with its own root layout below, for the overlays that must not be laid
        /// out with the main root layout: the dim screen and the developer-info label.
        /// </summary>
        Layer effectlayer { get; set; } = null;
        RootLayout effectlayerRootlayout { get; set; } = null;

        /// <summary>
        /// Theme color chip written back to the root layout by UnsetCustomColorPreset.
        /// </summary>
        readonly string defaultBGPreset = "CC_BG5100";
        /// <summary>
        /// Created lazily by the first UpdateDeveloperInfo call and null before that, which is why
        /// Hide reaches it through a null-conditional call.
        /// </summary>
        private Layout devInfoLayout;

        StepIndicator stepIndicator = null;
        /// <summary>
        /// Holds the indicator's TextR and ArrowR elements, in that order, filled by
        /// CreateStepIndicator. AddSideIndicatorEvent wires each of them to
        /// StepIndicatorRightEventHandler.
        /// </summary>
        List<Component> stepIndicatorRight = new List<Component>();
        /// <summary>
        /// Holds the TextL and ArrowL elements, wired to StepIndicatorLeftEventHandler.
        /// </summary>
        List<Component> stepIndicatorLeft = new List<Component>();
        Layout stepIndicatorLayout = null;

        Layout dividerLayout = null;
        Divider divider = null;

        Layout bgLineLayout = null;
        ImageBox bgLine = null;

        TextBox devInfoLabel = null;

        Layout dimlayout = null;
        /// <summary>
        /// Polls every 500 ms for the context-manager ready file when that file does not exist yet
        /// at startup.
        /// </summary>
        Timer CtxMgrTimer = null;

        /// <summary>
        /// The call order matters. CreateLayout must come first because the later steps add into
        /// Fulllayout and ContentToplayout. AddSideIndicatorEvent must come after
        /// CreateStepIndicator because it subscribes to the element lists that method fills.
        /// </summary>
        public WizardView()
        {
            InitializeWindow();
            CreateLayout();
            CreateBackground();
            CreateStepIndicator();
            CreateDivider();

            // One layout pass after every child has been added, rather than one per creation step.
            Rootlayout.UpdateLayout();
            AddSideIndicatorEvent();
        }

        ~WizardView()
        {
            // The finalizer runs on the GC thread and calls the dispose helpers without null
            // checks. If the projector line was never created, DisposeBackground returns early.
            DisposeDivider();
            DisposeBackground();
            DisposeStepIndicator();
            DisposeDeveloperInfoLayout();
            DeleteSideIndicatorEvent();

            RemoveRootLayoutEventHandler();
        }

        private void InitializeWindow()
        {
            FSLogger.Info("InitializeWindow", "InitializeWindow");
            // The "top" priority turns the window into a notification window at the high
            // notification level before any content is created.
            if (Singleton<WizardContext>.GetInstance().WinPriority == "top")
            {
                FSLogger.Error("top noti win", "InitializeWindow");
                Window.Instance.Type = WindowType.Notification;
                Window.Instance.SetNotificationLevel(NotificationLevel.High);
            }

            // Both handlers are attached here, and only the visibility one logs anything.
            Window.Instance.FocusChanged += OnWindowFocusChanged;
            Window.Instance.VisibilityChanged += OnWindowVisibilityChanged;

            Window.Instance.AddAuxiliaryHint("wm.video.follow.visibility", "0");
            Window.Instance.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");
            Window.Instance.AddAuxiliaryHint("wm.policy.win.accept.dim", "1");

            //support all orientations
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Landscape);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.Portrait);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.LandscapeInverse);
            Window.Instance.AddAvailableOrientation(Window.WindowOrientation.PortraitInverse);

            // App priority can only be set once the context manager's ready file exists. Without
            // it, a timer polls for the file.
            if (File.Exists("/run/context-mgr_ready"))
            {
                SetAppPriority();
            }
            else
            {
                FSLogger.Info($"/run/context-mgr_ready is not ready", "InitializeWindow");
                CtxMgrTimer = new Timer(500);
                // Returning true from the Tick callback keeps the timer running, and returning
                // false stops it. SetAppPriority is therefore called exactly once, on the first
                // tick that finds the file.
                CtxMgrTimer.Tick += (source, e) =>
                {
                    if (!File.Exists("/run/context-mgr_ready"))
                    {
                        return true;
                    }
                    else
                    {
                        SetAppPriority();
                        return false;
                    }
                };
                CtxMgrTimer.Start();
            }
        }

        /// <summary>
        /// Maps the Standby, OsuTerms, Initial and SmartHub setup types to Monopoly priority and
        /// every other type to Normal. A failure is logged rather than thrown, because this may run
        /// inside the timer callback.
        /// </summary>
        private void SetAppPriority()
        {
            try
            {
                if (Singleton<WizardContext>.GetInstance().WizardType is SetupTypes.Standby
                    or SetupTypes.OsuTerms
                    or SetupTypes.Initial
                    or SetupTypes.SmartHub)
                {
                    // monopoly
                    AppContextExtension.SetPriority(Priority.Monopoly);
                    FSLogger.Info("monopoly", "SetAppPriority");
                }
                else
                {
                    // normal
                    AppContextExtension.SetPriority(Priority.Normal);
                    FSLogger.Info("normal", "SetAppPriority");
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("failed to SetPriority. message:" + e.Message, "SetAppPriority");
            }
        }

        private void OnWindowFocusChanged(object sender, Window.FocusChangedEventArgs e)
        {
            if (e.FocusGained)
            {
            }
            else
            {
            }
        }

        private void OnWindowVisibilityChanged(object sender, Window.VisibilityChangedEventArgs e)
        {
            FSLogger.Error($"OnWindowVisibilityChanged Visibility:{e.Visibility}", "OnWindowVisibilityChanged");

            if (e.Visibility)
            {
            }
            else
            {
            }
        }

        /// <summary>
        /// Root layout comes first because Fulllayout is added to it. The effect layer must exist
        /// before the root layout that wraps it, and the dim layout is last because it is added to
        /// that effect root layout.
        /// </summary>
        private void CreateLayout()
        {
            FSLogger.Info("CreateLayout", "CreateLayout");
            CreateRootlayout();
            CreateFulllayout();
            CreateContentlayer();
            CreateContentToplayout();
            CreateEffectlayer();
            CreateEffectlayerRootlayout();
            CreateDimlayout();
        }

        private void CreateDimlayout()
        {
            FSLogger.Info("CreateDimlayout", "CreateDimlayout");

            // Full-size black overlay at 40 percent alpha, used as the DimmingBG component.
            dimlayout = new Layout
            {
                LayoutParam =
                {
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                },
                UnitSize = new UnitSize(240, 135),
                MinimumUnitSize = new UnitSize(135, 135),
                MaximumUnitSize = new UnitSize(240, 240),
                BackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.4f),
            };
            // The overlay stays hidden until Show(DimmingBG) raises and shows it.
            effectlayerRootlayout.Add(dimlayout);
            dimlayout.Hide();
        }

        private void CreateEffectlayerRootlayout()
        {
            FSLogger.Info("CreateEffectlayerRootlayout", "CreateEffectlayerRootlayout");
            // Wraps the effect layer so that overlays can use the same unit-size layout rules as
            // the main root layout.
            effectlayerRootlayout = new RootLayout(effectlayer)
            {
                MinimumUnitSize = new UnitSize(135, 135),
                MaximumUnitSize = new UnitSize(240, 240),

                Name = "effectlayerRootlayout",
            };
        }

        private void CreateEffectlayer()
        {
            FSLogger.Info("CreateEffectlayer", "CreateEffectlayer");
            effectlayer = new Layer();
            Window.Instance.AddLayer(effectlayer);
        }

        private void CreateContentlayer()
        {
            FSLogger.Info("CreateContentlayer", "CreateContentlayer");
            Contentlayer = new Layer();
            Window.Instance.AddLayer(Contentlayer);
        }

        private void CreateContentToplayout()
        {
            FSLogger.Info("Create Top Layout", "CreateContentToplayout");
            // Vertical layout that fills its parent and aligns children to the top center. The
            // projector line is its only child added in this class.
            ContentToplayout = new Layout(LayoutTypes.FlexV)
            {
                LayoutParam =
                {
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    Align = Aligns.TopCenter,
                    ItemGap = 0,
                },
                Name = "ContentTopLayout",
                MinimumUnitSize = new UnitSize(135, 135),
                MaximumUnitSize = new UnitSize(240, 240),
            };
            ContentToplayout.Hide();
        }

        private void CreateFulllayout()
        {
            FSLogger.Info("CreateFullLayout", "CreateFulllayout");
            // Horizontal layout under the root layout that holds the step indicator layout and the
            // divider layout side by side, centered.
            Fulllayout = new Layout(LayoutTypes.FlexH)
            {
                LayoutParam =
                {
                    HeightResizePolicy = ResizePolicyTypes.FillToParent,
                    WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    Align = Aligns.Center,
                    ItemGap = 0,
                },
                Name = "FullLayout",
                MinimumUnitSize = new UnitSize(135, 135),
                MaximumUnitSize = new UnitSize(240, 240),
            };

            // Lets the full layout stretch to the whole UI area width instead of stopping at the
            // root layout's unit limits.
            Fulllayout.LayoutParam.ExpandWidthToUIArea = true;
            Rootlayout.Add(Fulllayout);
        }

        private void CreateRootlayout()
        {
            FSLogger.Info("CreateRootlayout", "CreateRootlayout");
            Rootlayout = new RootLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.FlexV, true)
            {
                MinimumUnitSize = new UnitSize(135, 135),
                MaximumUnitSize = new UnitSize(240, 240),
                Name = "RootLayout",
            };

            // Both handlers are removed again by RemoveRootLayoutEventHandler from the finalizer.
            Rootlayout.PortraitHandler += OnChangetoPortrait;
            Rootlayout.LandscapeHandler += OnChangetoLandscape;
            Window.Instance.GetDefaultLayer().Add(Rootlayout);
        }

        private void RemoveRootLayoutEventHandler()
        {
            Rootlayout.PortraitHandler -= OnChangetoPortrait;
            Rootlayout.LandscapeHandler -= OnChangetoLandscape;
        }

        /// <summary>
        /// Portrait adds 17 units of top and bottom margin, and landscape sets both back to 0. Each
        /// handler assigns absolute values, so repeated rotations do not accumulate margin.
        /// </summary>
        private void OnChangetoPortrait(object sender, EventArgs e)
        {
            FSLogger.Info("Portrait mode", "OnChangetoPortrait");
            Rootlayout.LayoutParam.Margin.TopMargin = 17;
            Rootlayout.LayoutParam.Margin.BottomMargin = 17;
        }

        private void OnChangetoLandscape(object sender, EventArgs e)
        {
            FSLogger.Info("Landscape mode", "OnChangetoLandscape");
            Rootlayout.LayoutParam.Margin.TopMargin = 0;
            Rootlayout.LayoutParam.Margin.BottomMargin = 0;
        }

        /// <summary>
        /// The step number is used only in log text. A CurrentStepNum of -1 falls back to
        /// TotalStepCount, so with a total of 5 the skip case logs step(5).
        /// </summary>
        public void Show(Components widget)
        {
            FSLogger.Info($"show widget type [{widget}] Real Step:{stepIndicator.CurrentStep}", "Show");
            int stepCntInt = Singleton<WizardContext>.GetInstance().CurrentStepNum;
            if (stepCntInt == -1)
            {
                stepCntInt = Singleton<WizardContext>.GetInstance().TotalStepCount;
            }

            try
            {
                switch (widget)
                {
                    // Makes the indicator and all five named elements visible: the step area plus
                    // both arrows and texts.
                    case Components.IndicatorAll:
                        FSLogger.Info("show indicator all.", "Show");
                        stepIndicator.Show();
                        (stepIndicator.GetElement("ComponentArea") as View).Opacity = 1;
                        (stepIndicator.GetElement("ArrowR") as View).Opacity = 1;
                        (stepIndicator.GetElement("TextR") as View).Opacity = 1;
                        (stepIndicator.GetElement("ArrowL") as View).Opacity = 1;
                        (stepIndicator.GetElement("TextL") as View).Opacity = 1;
                        UnSetIndicatorCustomText(Components.IndicatorAll);
                        break;
                    case Components.StepIndicator:
                        FSLogger.Info("show step indicator.", "Show");
                        stepIndicator.Show();
                        (stepIndicator.GetElement("ComponentArea") as View).Opacity = 1;
                        break;
                    // Skip and Next share the right-hand arrow and text and differ only in
                    // NextText. StepIndicatorRightEventHandler compares that text to decide which
                    // click to forward, so the text set here determines what a tap does.
                    case Components.SkipText:
                        FSLogger.Info($"show skip button:step({stepCntInt})", "Show");
                        stepIndicator.Show();
                        (stepIndicator.GetElement("ArrowR") as View).Opacity = 1;
                        (stepIndicator.GetElement("TextR") as View).Opacity = 1;
                        SetIndicatorCustomText(Components.SkipText, TextResource.Resources.COM_SID_SKIP);
                        break;
                    case Components.PreviousButton:
                        FSLogger.Info($"show previous button:step({stepCntInt})", "Show");
                        stepIndicator.Show();
                        (stepIndicator.GetElement("ArrowL") as View).Opacity = 1;
                        (stepIndicator.GetElement("TextL") as View).Opacity = 1;
                        SetIndicatorCustomText(Components.PreviousButton, TextResource.Resources.COM_SID_PREVIOUS);
                        break;
                    case Components.NextButton:
                        FSLogger.Info($"show next button:step({stepCntInt})", "Show");
                        stepIndicator.Show();
                        (stepIndicator.GetElement("ArrowR") as View).Opacity = 1;
                        (stepIndicator.GetElement("TextR") as View).Opacity = 1;
                        SetIndicatorCustomText(Components.NextButton, TextResource.Resources.COM_SID_NEXT);
                        break;
                    case Components.DimmingBG:
                        FSLogger.Info("show dim", "Show");
                        ShowDimScreen();
                        break;
                    case Components.DeveloperInfo:
                        FSLogger.Info("show dev info", "Show");
                        // Raised first so that it draws over its sibling, the dim layout, in the
                        // effect root layout.
                        devInfoLayout.RaiseToTop();
                        devInfoLayout.Show();
                        break;
                    case Components.BGImage:
                        FSLogger.Error($"show bg image", "Show");
                        Rootlayout.BackgroundEnabled = true;
                        break;
                    case Components.PillarboxImage:
                        FSLogger.Error($"show bg pillar box", "Show");
                        // The second argument is true only for the Standby setup type.
                        WizardLauncherUtil.LaunchPillarBox(true, Singleton<WizardContext>.GetInstance().WizardType == SetupTypes.Standby);
                        break;
                }
            }
            catch (NullReferenceException e)
            {
                FSLogger.Error($"stepindicator is null. {e}", "Show");
            }

            Rootlayout.UpdateLayout();
        }

        /// <summary>
        /// Unlike Show, only IndicatorAll calls Hide on the indicator. The other cases set element
        /// opacity to 0 and leave the indicator itself shown. IndicatorAll does not touch
        /// ComponentArea's opacity.
        /// </summary>
        public void Hide(Components widget)
        {
            FSLogger.Info($"hide widget type [{widget}]", "Hide");
            int stepCntInt = Singleton<WizardContext>.GetInstance().CurrentStepNum;
            if (stepCntInt == -1)
            {
                stepCntInt = Singleton<WizardContext>.GetInstance().TotalStepCount;
            }

            try
            {
                switch (widget)
                {
                    case Components.IndicatorAll:
                        FSLogger.Info("hide indicator all.", "Hide");
                        stepIndicator.Hide();
                        (stepIndicator.GetElement("ArrowR") as View).Opacity = 0;
                        (stepIndicator.GetElement("TextR") as View).Opacity = 0;
                        (stepIndicator.GetElement("ArrowL") as View).Opacity = 0;
                        (stepIndicator.GetElement("TextL") as View).Opacity = 0;
                        break;
                    case Components.StepIndicator:
                        FSLogger.Info("hide step indicator.", "Hide");
                        (stepIndicator.GetElement("ComponentArea") as View).Opacity = 0;
                        break;
                    case Components.SkipText:
                        FSLogger.Info($"hide skip button:step({stepCntInt})", "Hide");
                        (stepIndicator.GetElement("ArrowR") as View).Opacity = 0;
                        (stepIndicator.GetElement("TextR") as View).Opacity = 0;
                        break;
                    case Components.PreviousButton:
                        FSLogger.Info($"!!!!!!!!hide previous button:step({stepCntInt})", "Hide");
                        (stepIndicator.GetElement("ArrowL") as View).Opacity = 0;
                        (stepIndicator.GetElement("TextL") as View).Opacity = 0;
                        break;
                    case Components.NextButton:
                        FSLogger.Info($"hide next button:step({stepCntInt})", "Hide");
                        (stepIndicator.GetElement("ArrowR") as View).Opacity = 0;
                        (stepIndicator.GetElement("TextR") as View).Opacity = 0;
                        break;
                    case Components.DimmingBG:
                        FSLogger.Info("hide dim bg", "Hide");
                        HideDimScreen();
                        break;
                    case Components.DeveloperInfo:
                        FSLogger.Info("hide dev info", "Hide");
                        // The null-conditional call covers the case where UpdateDeveloperInfo has
                        // never created the layout.
                        devInfoLayout?.Hide();
                        break;
                    case Components.BGImage:
                        FSLogger.Info("hide bg image", "Hide");
                        Rootlayout.BackgroundEnabled = false;
                        break;
                    case Components.PillarboxImage:
                        FSLogger.Info("hide bg pillar box", "Hide");
                        WizardLauncherUtil.LaunchPillarBox(false, Singleton<WizardContext>.GetInstance().WizardType == SetupTypes.Standby);
                        break;
                }
            }
            catch (NullReferenceException e)
            {
                FSLogger.Error($"stepindicator is null. {e}", "Hide");
            }

            Rootlayout.UpdateLayout();
        }

        /// <summary>
        /// Exceptions from setting the indicator's total are logged and not rethrown, so callers
        /// never see them.
        /// </summary>
        public void SetTotalStepCount(int totalStepCnt)
        {
            FSLogger.Info($"TotalStepCount {totalStepCnt}", "SetTotalStepCount");
            try
            {
                stepIndicator.TotalStep = totalStepCnt;
            }
            catch (Exception e)
            {
                FSLogger.Error($"[SetTotalStepCount]{e}", "SetTotalStepCount");
            }
        }

        /// <summary>
        /// An empty title leaves the current text unchanged. SkipText and NextButton both write
        /// NextText, so whichever was set last decides the right-hand label and the right tap
        /// action. Any other widget value changes nothing.
        /// </summary>
        public void SetIndicatorCustomText(Components widget, string title)
        {
            FSLogger.Info("title : " + title, "SetIndicatorCustomText");
            try
            {
                if (title != "")
                {
                    if (widget == Components.SkipText)
                    {
                        stepIndicator.NextText = title;
                    }
                    else if (widget == Components.PreviousButton)
                    {
                        stepIndicator.PreviousText = title;
                    }
                    else if (widget == Components.NextButton)
                    {
                        stepIndicator.NextText = title;
                    }
                }
            }
            catch (NullReferenceException ne)
            {
                FSLogger.Error($"stepindicator is null. {ne}", "SetIndicatorCustomText");
            }
        }

        /// <summary>
        /// Puts the default resource string back for the given button. Widget values other than the
        /// three buttons change nothing.
        /// </summary>
        public void UnSetIndicatorCustomText(Components widget)
        {
            try
            {
                if (widget == Components.SkipText)
                {
                    stepIndicator.NextText = TextResource.Resources.COM_SID_SKIP;
                }
                else if (widget == Components.PreviousButton)
                {
                    stepIndicator.PreviousText = TextResource.Resources.COM_SID_PREVIOUS;
                }
                else if (widget == Components.NextButton)
                {
                    stepIndicator.NextText = TextResource.Resources.COM_SID_NEXT;
                }
            }
            catch (NullReferenceException e)
            {
                FSLogger.Error($"stepindicator is null. {e}", "UnSetIndicatorCustomText");
            }
        }

        /// <summary>
        /// Only BGImage is handled, and the color is a theme color chip name applied to the root
        /// layout's background. Other widgets are ignored.
        /// </summary>
        public void SetCustomColorPreset(Components widget, string color)
        {
            FSLogger.Info($"color preset {color}, widget = {widget}", "SetCustomColorPreset");
            if (widget == Components.BGImage)
            {
                Rootlayout.ThemeBackgroundColorChip = color;
            }
        }

        public void UnsetCustomColorPreset(Components widget)
        {
            FSLogger.Info($"widget = {widget}", "UnsetCustomColorPreset");
            if (widget == Components.BGImage)
            {
                Rootlayout.ThemeBackgroundColorChip = defaultBGPreset;
            }
        }

        //step change by user
        public enum StepMovingTypes
        {
            StepGoNext,
            StepGoPrevious,
            StepGoSkip
        }

        /// <summary>
        /// Callers pass a 1-based step, while the indicator counts from 0. For example, step 3 sets
        /// CurrentStep to 2. A skip leaves the indicator where it is.
        /// </summary>
        public void UpdateStepNumber(StepMovingTypes type, int step)
        {
            FSLogger.Info($"type : {type} , step: {step}", "UpdateStepNumber");
            try
            {
                //except the skip, handle all step indicator change.
                if (type is StepMovingTypes.StepGoNext
                    or StepMovingTypes.StepGoPrevious)
                {
                    stepIndicator.CurrentStep = step - 1;
                }
                else if (type == StepMovingTypes.StepGoSkip)
                {
                    FSLogger.Info("nothing", "UpdateStepNumber");
                }
            }
            catch (NullReferenceException ne)
            {
                FSLogger.Error($"stepindicator is null. {ne}", "UpdateStepNumber");
            }
        }

        private void ShowDimScreen()
        {
            FSLogger.Info("", "ShowDimScreen");
            // The dim layout is raised within the effect root layout. It then covers the
            // developer-info layout until Show(DeveloperInfo) raises that one again.
            if (effectlayerRootlayout != null &&
                dimlayout != null)
            {
                FSLogger.Info("show dim screen", "ShowDimScreen");
                dimlayout.RaiseToTop();
                dimlayout.Show();
            }
        }

        private void HideDimScreen()
        {
            FSLogger.Info("", "HideDimScreen");
            dimlayout.Hide();
        }

        /// <summary>
        /// The first call builds the label and its layout. Later calls only replace the text.
        /// </summary>
        public void UpdateDeveloperInfo(string info)
        {
            FSLogger.Info("UpdateDeveloperInfo: " + info, "UpdateDeveloperInfo");
            CreateDeveloperInfoLayout();
            devInfoLabel.Text = info;
        }

        public void ShowEmptyBG()
        {
            FSLogger.Info("ShowEmptyBG", "ShowEmptyBG");
            Rootlayout.Show();
        }

        private void CreateDeveloperInfoLayout()
        {
            FSLogger.Info("", "CreateDeveloperInfoLayout");

            if (devInfoLayout == null)
            {
                // Fills the effect root layout and aligns to the top left, so the label sits in
                // the top-left corner above the wizard content.
                devInfoLayout = new Layout(LayoutTypes.FlexV)
                {
                    Name = "devInfoLayout",
                    LayoutParam =
                    {
                        Align = Aligns.TopLeft,
                        ItemGap = 0,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    },
                    MinimumUnitSize = new UnitSize(135, 135),
                    MaximumUnitSize = new UnitSize(240, 240),
                };
                effectlayerRootlayout.Add(devInfoLayout);
                // Single-line label, wrapped to its text, with a 60 percent translucent red
                // background and centered text.
                devInfoLabel = new TextBox("C_TextBoxSingleLine_01")
                {
                    LayoutParam =
                    {
                        HeightResizePolicy = ResizePolicyTypes.Wrap,
                        WidthResizePolicy = ResizePolicyTypes.Wrap,
                    },
                    PointSize = Constant.T20,
                    OverflowOption = 2,
                    TextWeight = "QuavilorOneUI_400",
                    HorizontalAlign = Tizen.NUI.HorizontalAlignment.Center,
                    VerticalAlign = Tizen.NUI.VerticalAlignment.Center,
                    ThemeTextColorChip = "CC_Basic1100",
                    BackgroundColor = new Color(1.0f, 0.0f, 0.0f, 0.6f),
                    UnitSize = new UnitSize(80, 6),
                    MinimumUnitSize = new UnitSize(44, 6),
                };
                devInfoLayout?.Add(devInfoLabel);

                // Only the effect root layout needs a layout pass here, because the label lives
                // outside the main root layout.
                effectlayerRootlayout.UpdateLayout();
            }
        }

        /// <summary>
        /// Returns early when the layout was never created. The label is removed and disposed
        /// before its parent, and both fields are set to null so a second call returns at the
        /// guard.
        /// </summary>
        private void DisposeDeveloperInfoLayout()
        {
            FSLogger.Info("", "DisposeDeveloperInfoLayout");

            if (devInfoLayout == null)
            {
                return;
            }
            devInfoLayout.Remove(devInfoLabel);
            Window.Instance.GetDefaultLayer().Remove(devInfoLayout);

            devInfoLabel.Dispose();
            devInfoLabel = null;
            devInfoLayout.Dispose();
            devInfoLayout = null;
        }

        /// <summary>
        /// Launches the pillar box every time. The projector line is added only when the projector
        /// feature is supported and the line does not exist yet, so a repeated call does not add a
        /// second line.
        /// </summary>
        private void CreateBackground()
        {
            FSLogger.Info("CreateBackground", "CreateBackground");
            WizardLauncherUtil.LaunchPillarBox(true, Singleton<WizardContext>.GetInstance().WizardType == SetupTypes.Standby);

            if (WizardFeatureUtil.IsProjectorSupported() && bgLineLayout == null)
            {
                FSLogger.Info("create line layout", "CreateBackground");
                bgLineLayout = new Layout(LayoutTypes.FlexV)
                {
                    Name = "LineLayout",
                    LayoutParam =
                    {
                        Align = Aligns.Center,
                        ItemGap = 0,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    },
                    UnitSize = new UnitSize(240, 135),
                    MinimumUnitSize = new UnitSize(135, 135),
                    MaximumUnitSize = new UnitSize(240, 240),
                };

                // The line layout goes into the hidden top layout, which is shown only once the
                // line is in place.
                ContentToplayout?.Add(bgLineLayout);

                FSLogger.Info("create line", "CreateBackground");
                bgLine = new ImageBox(ResourceUtility.GetResourcePath("wizard-api", "freestyle_oobe_line.svg"))
                {
                    LayoutParam =
                    {
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    },
                    UnitSize = new UnitSize(240, 135),
                    MinimumUnitSize = new UnitSize(135, 135),
                    MaximumUnitSize = new UnitSize(240, 240),
                };

                bgLineLayout?.Add(bgLine);

                ContentToplayout?.Show();
            }
        }

        /// <summary>
        /// Returns early when no projector line was created. Otherwise it detaches the image and
        /// its layout before disposing them and clears both fields.
        /// </summary>
        private void DisposeBackground()
        {
            FSLogger.Info("", "DisposeBackground");
            if (bgLineLayout == null)
            {
                return;
            }
            bgLineLayout.Remove(bgLine);
            ContentToplayout.Remove(bgLineLayout);

            bgLine.Dispose();
            bgLine = null;
            bgLineLayout.Dispose();
            bgLineLayout = null;
        }

        /// <summary>
        /// Creates the indicator at step 0, hidden, with its left and right elements collected for
        /// tap handling. When the context's StepVisible is false, the parent layout is hidden as
        /// well, so later Show calls on the indicator do not make it appear.
        /// </summary>
        private void CreateStepIndicator()
        {
            FSLogger.Info("CreateStepIndicator", "CreateStepIndicator");
            try
            {
                stepIndicatorLayout = new Layout(LayoutTypes.FlexV)
                {
                    Name = "WizardIndicatorLayout",
                    LayoutParam =
                    {
                        Align = Aligns.Center,
                        ItemGap = 0,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    },
                };
                Fulllayout?.Add(stepIndicatorLayout);

                // The indicator cannot take focus, so keyboard focus never lands on it, and its
                // side elements are reached by touch or tap only.
                stepIndicator = new StepIndicator("C_StepIndicator_01")
                {
                    Name = "WizardIndicator",
                    UnitSizeHeight = 13,
                    UnitSizeWidth = 229,
                    MinimumUnitSize = new UnitSize(119, 13),
                    Focusable = false,
                    PreviousText = TextResource.Resources.COM_SID_PREVIOUS,
                    NextText = TextResource.Resources.COM_SID_NEXT,
                };
                stepIndicator.CurrentStep = 0;

                //자동으로 Step이 이동하지 않도록 설정합니다.
                stepIndicator.AutoStepEnabled = false;

                // The "as Component" casts yield null for an element that is not a Component.
                stepIndicatorRight.Add(stepIndicator.GetElement("TextR") as Component);
                stepIndicatorRight.Add(stepIndicator.GetElement("ArrowR") as Component);

                stepIndicatorLeft.Add(stepIndicator.GetElement("TextL") as Component);
                stepIndicatorLeft.Add(stepIndicator.GetElement("ArrowL") as Component);

                stepIndicatorLayout.Add(stepIndicator);
                // Stays hidden until one of the indicator cases in Show is called.
                stepIndicator.Hide();

                if (!Singleton<WizardContext>.GetInstance().StepVisible)
                {
                    stepIndicatorLayout.Hide();
                }

                stepIndicator.UpdateLayout();
            }
            catch (NullReferenceException e)
            {
                FSLogger.Error($"variable is null. {e}", "CreateStepIndicator");
            }
        }

        /// <summary>
        /// Detaches the indicator from its layout and that layout from Fulllayout before disposing
        /// them, and clears the element lists.
        /// </summary>
        private void DisposeStepIndicator()
        {
            FSLogger.Info("", "DisposeStepIndicator");
            //remove all
            stepIndicatorLayout.Remove(stepIndicator);
            Fulllayout.Remove(stepIndicatorLayout);

            stepIndicatorRight = null;
            stepIndicatorLeft = null;

            stepIndicator?.Dispose();
            stepIndicator = null;
            stepIndicatorLayout.Dispose();
            stepIndicatorLayout = null;
        }

        /// <summary>
        /// Creates a one-unit-high horizontal divider inside a layout with 5 units of left and
        /// right padding and 13 units of top padding. The divider starts hidden.
        /// </summary>
        private void CreateDivider()
        {
            try
            {
                //LayoutParam를 설정합니다.
                dividerLayout = new Layout
                {
                    LayoutParam =
                    {
                        Align = Aligns.Center,
                        Padding = { Left = 5, Right = 5, Top = 13 },
                        ItemGap = 0,
                        HeightResizePolicy = ResizePolicyTypes.Wrap,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                    },
                    UnitSizeHeight = 240,
                    UnitSizeWidth = 229,
                    MinimumUnitSize = new UnitSize(119, 122),
                    MaximumUnitSize = new UnitSize(229, 240),
                };

                //레이아웃에 Top Left의 divider를 추가하여 구성합니다.
                Fulllayout?.Add(dividerLayout);

                divider = new Divider("DividerH")
                {
                    UnitSizeHeight = 1,
                    UnitSizeWidth = 229,
                    MinimumUnitSize = new UnitSize(119, 1),
                    Focusable = false,
                };
                // Stretches the divider across the padded layout width while the height wraps to
                // its one unit.
                divider.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                divider.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;

                dividerLayout?.Add(divider);
                divider.Hide();

                //step visible off 에서는 divider visible을 False 로 설정해야 합니다.
                if (!Singleton<WizardContext>.GetInstance().StepVisible)
                {
                    dividerLayout.Hide();
                }
            }
            catch (NullReferenceException e)
            {
                FSLogger.Error($"divider is null. {e}", "CreateDivider");
            }
        }

        private void DisposeDivider()
        {
            FSLogger.Info("", "DisposeDivider");
            //remove all
            dividerLayout.Remove(divider);
            Fulllayout.Remove(dividerLayout);

            divider.Dispose();
            divider = null;
            dividerLayout.Dispose();
            dividerLayout = null;
        }

        private void SetHighContrast()
        {
            FSLogger.Info("elm_flux_bg supported", "SetHighContrast");
        }

        private void RestoreHighContrast()
        {
            FSLogger.Info("elm_flux_bg supported", "RestoreHighContrast");
        }

        /// <summary>
        /// Turns on touch and tap input for each element and subscribes the handler. A null list is
        /// skipped through the null-conditional call.
        /// </summary>
        private void AddStepIndicatorEvent(List<Component> components, EventHandler<ExecuteEventArgs> eventHandler)
        {
            components?.ForEach(c =>
            {
                c.InputEnabler["Touch"] = true;
                c.InputEnabler["Tap"] = true;
                c.Execute += eventHandler;
            });
        }

        /// <summary>
        /// Unsubscribes the handler only and leaves the input settings as they were. A null list is
        /// skipped.
        /// </summary>
        private void DeleteStepIndicatorEvent(List<Component> components, EventHandler<ExecuteEventArgs> eventHandler)
        {
            components?.ForEach(c => { c.Execute -= eventHandler; });
        }

        private void AddSideIndicatorEvent()
        {
            AddStepIndicatorEvent(stepIndicatorRight, StepIndicatorRightEventHandler);
            AddStepIndicatorEvent(stepIndicatorLeft, StepIndicatorLeftEventHandler);
        }

        private void DeleteSideIndicatorEvent()
        {
            DeleteStepIndicatorEvent(stepIndicatorRight, StepIndicatorRightEventHandler);
            DeleteStepIndicatorEvent(stepIndicatorLeft, StepIndicatorLeftEventHandler);
        }

        /// <summary>
        /// Finds the page whose key equals the context's current page name. First throws
        /// InvalidOperationException when no page matches. The click sent depends on NextText: the
        /// skip string sends SkipText, the next string sends NextButton, and any other text sends
        /// nothing.
        /// </summary>
        private void StepIndicatorRightEventHandler(object sender, ExecuteEventArgs e)
        {
            FSLogger.Info($"StepIndicatorRightEventHandler:{e}", "StepIndicatorRightEventHandler");
            var pageInstance = Singleton<WizardPageManager>.GetInstance().GetPageList()
                .Where(p => p.Key == Singleton<WizardContext>.GetInstance().CurrentPageName).First().Value;

            if (stepIndicator.NextText == TextResource.Resources.COM_SID_SKIP)
            {
                pageInstance.OnWizardObjectClick(Components.SkipText);
            }
            else if (stepIndicator.NextText == TextResource.Resources.COM_SID_NEXT)
            {
                pageInstance.OnWizardObjectClick(Components.NextButton);
            }
        }

        /// <summary>
        /// Unlike the right side, this always sends PreviousButton to the current page, whatever
        /// the left text currently is.
        /// </summary>
        private void StepIndicatorLeftEventHandler(object sender, ExecuteEventArgs e)
        {
            FSLogger.Info($"StepIndicatorLeftEventHandler:{e}", "StepIndicatorLeftEventHandler");
            var pageInstance = Singleton<WizardPageManager>.GetInstance().GetPageList()
                .Where(p => p.Key == Singleton<WizardContext>.GetInstance().CurrentPageName).First().Value;

            pageInstance.OnWizardObjectClick(Components.PreviousButton);
        }
    }
}
