/*
 * Shows a focusable TV banner that stacks a video area, left and bottom gradients, a dim overlay,
 * a labelled button and an indicator image, and plays a video inline while it has focus. Create
 * builds the view tree once and then calls UpdateView, which Update also calls. UpdateView
 * reapplies the orientation sizes, stores the video URL from the UI JSON, and uses the
 * deserialized extension to decide whether the banner can take focus. OnFocused and OnUnfocused
 * move the layers between a spread state and a collapsed state; focusing recreates the player, and
 * unfocusing tears it down through a queued event. The create, start, stop and destroy methods
 * share the player state through mediaVideoController, MMVideoCanvasView and playerURI, reading
 * and replacing those fields.
 */
using System;
using System.IO;
using System.Text.Json;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using static Tizen.NUI.Window;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.NUI.VideoWindowControl;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class VPTopBannerImmersiveView : VPViewBase
    {
        /// <summary>
        /// Keys looked up inside the colorPreset JSON string by SetButtonColor; both must be
        /// present before the preset replaces the default button colors.
        /// </summary>
        private const string JSON_KEY_BUTTON_BACKGROUND_COLOR_PRESET = "buttonBackground";
        private const string JSON_KEY_BUTTON_TEXT_COLOR_PRESET = "buttonLabel";

        public static readonly string CLASS_ID = "TopBannerImmersiveView";
        public static readonly string DOXYGEN =
            "This ViewPlugin is used to display for " +
            "Immersive Banner." ;

        /// <summary>
        /// Canvas bound to the current controller's video window. CreatePlayer replaces it,
        /// StartMediaContent hands it to mediaComponent as main content, and DestroyPlayer disposes
        /// it.
        /// </summary>
        private VideoCanvasView MMVideoCanvasView;
        private Layout bgFrame = null;
        private Layout bgLayout = null;
        private Layout dimLayout = null;
        private MediaComponent mediaComponent = null;
        private MediaVideoController mediaVideoController = null;
        private Layout leftGradientLayout = null;
        private ImageBox leftGradient = null;
        private Layout bottomGradientLayout = null;
        private ImageBox bottomGradient = null;
        private Layout buttonLayout = null;
        private ButtonBasicText button = null;
        private Layout indicatorLayout = null;
        private FrameImageBox indicator = null;
        /// <summary>
        /// Gates player creation in DoMediaContent and the restoring of spread positions at the end
        /// of UpdateView.
        /// </summary>
        private bool onFocused = false;
        /// <summary>
        /// Set by OnUnfocused and cleared at the end of OnFocused, so only a focus that follows an
        /// unfocus is animated; a first focus snaps straight to the spread layout.
        /// </summary>
        private bool isFromUnfocused = false;
        private FluxAnimation spreadAnimation = null;
        /// <summary>
        /// Orientation last applied by UpdateSize. Starting at false matches the landscape sizes
        /// given in Create, so only a switch to portrait triggers the first resize.
        /// </summary>
        private bool currentPortraitMode = false;
        /// <summary>
        /// Landscape geometry in layout units. windowSize is the full media area, while totalSize
        /// is the smaller collapsed footprint used for the view itself and for UnfocusedUnitSize.
        /// The Y values are vertical offsets: the media sits 35 units up when collapsed and at 0
        /// when spread.
        /// </summary>
        private readonly UnitSize windowSize = new UnitSize(240, 135);
        private readonly UnitSize totalSize = new UnitSize(240, 43);
        private readonly UnitSize buttonSize = new UnitSize(43, 9);
        private readonly UnitSize leftGradientSize = new UnitSize(48, 135);
        private readonly UnitSize bottomGradientSize = new UnitSize(240, 23);
        private readonly UnitSize dimLayoutSize = new UnitSize(240, 68);
        private readonly int mediaPositionY = -35;
        private readonly int buttonUnfocusedPosY = 38;
        private readonly int buttonFocusedPosY = 108;
        private readonly int buttonRightPadding = 20;
        /// <summary>
        /// Both gradient offsets are 112 in landscape, so the bottom gradient stays put there; in
        /// portrait it moves from 14 to 53.
        /// </summary>
        private readonly int bottomGradientUnspreadY = 112;
        private readonly int bottomGradientSpreadY = 112;
        private readonly int dimLayoutPositionY = 67;

        /// <summary>
        /// Portrait counterparts of the values above, picked by PortraitMode or currentPortraitMode
        /// in each layout method.
        /// </summary>
        private readonly int buttonFocusedPosY_Portrait = 52;
        private readonly UnitSize windowSize_Portrait = new UnitSize(135, 76);
        private readonly UnitSize totalSize_Portrait = new UnitSize(135, 37);
        private readonly UnitSize leftGradientSize_Portrait = new UnitSize(33, 93);
        private readonly UnitSize bottomGradientSize_Portrait = new UnitSize(135, 23);
        private readonly UnitSize dimLayoutSize_Portrait = new UnitSize(135, 39);
        private readonly int buttonRightPadding_Portrait = 3;
        private readonly int mediaPositionY_Portrait = -19;
        private readonly int buttonUnfocusedPosY_Portrait = 23;
        private readonly int bottomGradientUnspreadY_Portrait = 14;
        private readonly int bottomGradientSpreadY_Portrait = 53;
        private readonly int dimLayoutPositionY_Portrait = 38;
        /// <summary>
        /// Last non-blank videoUrl read from the UI JSON. CreatePlayer passes it to each new
        /// controller, and StartMediaContent returns early while it is null.
        /// </summary>
        private string playerURI = null;

        public VPTopBannerImmersiveView(ViewPluginBase parent, string classId, string instanceId)
         : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Factory used to create an instance registered under CLASS_ID.
        /// </summary>
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPTopBannerImmersiveView(parent, CLASS_ID, instanceId);
        }

        /// <summary>
        /// Builds the tree. bgFrame fills the plugin view, and bgLayout has a fixed full-window
        /// size. Inside bgLayout the media component, the gradient layers and the dim layer are
        /// added in that order, followed by the button and indicator layers added by CreateButton.
        /// The view itself takes totalSize, the collapsed footprint.
        /// </summary>
        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: %s1 - %s2", ClassID, InstanceID);
            base.Create(myView, entity);

            /* Need to update by the screen orientation. */
            UpdateByRotation = true;
            myView.UnitSize = totalSize;

            bgFrame = new Layout(LayoutTypes.FlexV) { Name = "bgFrame", PositionUsesPivotPoint = true };
            bgFrame.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgFrame.LayoutParam.Align = Aligns.TopCenter | Aligns.LeftCenter;
            myView.Add(bgFrame);

            bgLayout = new Layout(LayoutTypes.FlexV) { Name = "bgLayout", UnitSize = windowSize };
            bgLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            bgLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            bgFrame.Add(bgLayout);

            mediaComponent = new MediaComponent("C_Media_01") { Name = "mediaComponent" };
            mediaComponent.TouchEvent += OnTouchEvent;
            mediaComponent.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            mediaComponent.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            bgLayout.Add(mediaComponent);

            leftGradientLayout = new Layout(LayoutTypes.Frame) { Name = "leftGradientLayout", UnitSize = windowSize };
            bgLayout.Add(leftGradientLayout);

            leftGradient = new ImageBox() { Name = "leftGradientImage", UnitSize = leftGradientSize, ResourceUrl = VPGUIDef.TOPBANNER_LEFT_GRADIENT };
            leftGradient.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            leftGradient.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            leftGradientLayout.Add(leftGradient);

            bottomGradientLayout = new Layout(LayoutTypes.Frame) { Name = "bottomGradientLayout", UnitSize = windowSize };
            bgLayout.Add(bottomGradientLayout);

            // No image is set here; UpdateResource assigns or clears it depending on isDummy.
            // Touch and tap are disabled so this overlay does not take input.
            bottomGradient = new ImageBox() { UnitSize = bottomGradientSize, UnitPositionY = bottomGradientSpreadY };
            bottomGradient.InputEnabler["Touch"] = false;
            bottomGradient.InputEnabler["Tap"] = false;
            bottomGradient.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            bottomGradientLayout.Add(bottomGradient);
            bottomGradientLayout.UpdateLayout();

            // Uses the home dim chip when the color chip table has it, and otherwise the fallback
            // chip. At Y 67 with height 68 it covers the lower half of the 135-unit window.
            dimLayout = new Layout(LayoutTypes.Frame) { Name = "dimLayout", UnitSize = windowSize, UnitPositionY = dimLayoutPositionY,
                ThemeBackgroundColorChip = UIFW.UIConfig.ColorChipTable.Instance.ExistColorChip("CC_Home_BG_Dim_Home") ? "CC_Home_BG_Dim_Home" : "CC_BG1298" };
            dimLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            dimLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            bgLayout.Add(dimLayout);

            // One shared 250 ms animation that OnFocused and OnUnfocused stop, clear and refill,
            // so a new transition cancels one that is still running.
            spreadAnimation = new FluxAnimation(250);
            spreadAnimation.DefaultAlphaFunction = new AlphaFunction(Constant.CURVE_BASIC_V1, Constant.CURVE_BASIC_V2);

            // Must run before UpdateView, which shows, hides and focuses the button and lays out
            // buttonLayout.
            CreateButton();
            UpdateView(entity);
        }

        /// <summary>
        /// Sends a ViewState Touch event to the host as JSON on a primary-button press on the media
        /// area. It returns true for every touch, so the event is consumed.
        /// </summary>
        private bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    FSLogger.InfoC("");
                    JsonMapPair jsonMapPair = new JsonMapPair();
                    jsonMapPair.Add("ViewState", "Touch");
                    NotifyViewPluginEvent(jsonMapPair.ToJsonString());
                    jsonMapPair.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Creates a fresh controller and canvas. The canvas is bound to the controller's window
        /// control only when one is returned. The method then applies the current orientation and
        /// the stored URI but does not start playback; DoMediaContent calls StartMediaContent next.
        /// These fields are overwritten, so callers run DestroyPlayer first.
        /// </summary>
        private void CreatePlayer()
        {
            FSLogger.DebugC("");

            mediaVideoController = new MediaVideoController();
            mediaVideoController.Create();
            mediaVideoController.OnPlaybackCompleted += OnPlaybackCompleted;

            MMVideoCanvasView = new VideoCanvasView();
            IVideoWindowControl videoWindowControl = mediaVideoController.GetVideoWindowControl();
            if (videoWindowControl != null)
            {
                MMVideoCanvasView.SetPlayer(videoWindowControl);
            }

            WindowOrientation orientation = PortraitMode ? WindowOrientation.Portrait : WindowOrientation.Landscape;
            mediaVideoController.UpdatePlayerWindowOrientation(orientation);
            mediaVideoController.SetVideoUri(playerURI);
        }

        /// <summary>
        /// The button layer is aligned bottom-right with right padding and starts at the collapsed
        /// Y. The indicator layer starts fully transparent and is faded in on focus. Its image
        /// comes from the common resource path and is rotated 270 degrees about the Z axis.
        /// </summary>
        private void CreateButton()
        {
            buttonLayout = new Layout(LayoutTypes.Frame) { Name = "buttonLayout", UnitPositionY = buttonUnfocusedPosY };
            buttonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            buttonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            buttonLayout.LayoutParam.Padding.Right = buttonRightPadding;
            buttonLayout.LayoutParam.Align = Aligns.BottomRight;
            bgLayout.Add(buttonLayout);

            // Size, minimum and maximum are all buttonSize, which keeps the button at 43 by 9
            // units whatever its text length.
            button = new ButtonBasicText("C_ButtonBasicText_01", null) { Name = "button", UnitSize = buttonSize, MinimumUnitSize = buttonSize, MaximumUnitSize = buttonSize };
            button.TouchEvent += OnButtonTouchEvent;
            buttonLayout.Add(button);

            indicatorLayout = new Layout(LayoutTypes.Frame) { Name = "indicatorLayout", Opacity = 0.0f };
            indicatorLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            indicatorLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            indicatorLayout.LayoutParam.Padding.Bottom = 3;
            indicatorLayout.LayoutParam.Align = Aligns.BottomCenter;
            bgLayout.Add(indicatorLayout);

            indicator = new FrameImageBox { Name = "indicatorLayout", UnitSize = new UnitSize(6, 6), SynchronousLoading = false,
                FolderPath = UIFW.UIConfig.ResourceUtility.GetCommonResourcePath("i_icon_arrow_s", UIFW.UIConfig.ResourceUtility.ResourceSizes.Small),
                Orientation = new Rotation(new Radian(new Degree(270.0f)), PositionAxis.Z) };
            indicatorLayout.Add(indicator);

            bgLayout.UpdateLayout();
            bgFrame.UpdateLayout();
        }

        /// <summary>
        /// Only logs primary presses, but returns true so every touch on the button is consumed.
        /// </summary>
        private bool OnButtonTouchEvent(object source, View.TouchEventArgs e)
        {
            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    FSLogger.InfoC("OnButtonTouchEvent");
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the controller and canvas out of the fields before awaiting. A CreatePlayer that
        /// runs during the await then sets fresh fields that this call leaves alone. The completion
        /// handler is detached before Destroy so a late completion does not notify, and the canvas
        /// is disposed only after the controller's Destroy finishes. Being async void, callers
        /// return before teardown ends.
        /// </summary>
        private async void DestroyPlayer()
        {
            FSLogger.DebugC("");

            MediaVideoController controller = mediaVideoController;
            VideoCanvasView canvasView = MMVideoCanvasView;
            mediaVideoController = null;
            MMVideoCanvasView = null;

            if (mediaComponent != null)
            {
                // Detaches the canvas from the media component before that canvas is disposed
                // below.
                mediaComponent.MainContentView = null;
            }

            if (controller != null)
            {
                controller.OnPlaybackCompleted -= OnPlaybackCompleted;
                await controller.Destroy();
            }

            EraseUtil.DisposeAndErase(ref canvasView);
        }

        /// <summary>
        /// Starts player teardown without waiting for it and unhooks both touch handlers. It then
        /// disposes child views before their containers, with mediaComponent and bgFrame last, and
        /// finally the animation before base cleanup.
        /// </summary>
        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);

            DestroyPlayer();
            mediaComponent.TouchEvent -= OnTouchEvent;
            button.TouchEvent -= OnButtonTouchEvent;
            EraseUtil.DisposeAndErase(ref indicatorLayout);
            EraseUtil.DisposeAndErase(ref indicator);
            EraseUtil.DisposeAndErase(ref button);
            EraseUtil.DisposeAndErase(ref buttonLayout);
            EraseUtil.DisposeAndErase(ref dimLayout);
            EraseUtil.DisposeAndErase(ref leftGradient);
            EraseUtil.DisposeAndErase(ref leftGradientLayout);
            EraseUtil.DisposeAndErase(ref bottomGradientLayout);
            EraseUtil.DisposeAndErase(ref bottomGradient);
            EraseUtil.DisposeAndErase(ref bgLayout);
            EraseUtil.DisposeAndErase(ref mediaComponent);
            EraseUtil.DisposeAndErase(ref bgFrame);
            EraseUtil.DisposeAndEraseAni(ref spreadAnimation);
            base.Destroy();
        }

        /// <summary>
        /// Only while focused does it replace any existing player with a new one and start it, so
        /// each focus begins playback with the current playerURI. The layout refresh happens either
        /// way.
        /// </summary>
        private void DoMediaContent()
        {
            if (onFocused == true)
            {
                FSLogger.DebugC("");
                DestroyPlayer();
                CreatePlayer();
                StartMediaContent();
            }
            bgFrame.UpdateLayout();
        }

        /// <summary>
        /// Returns without calling base when the banner is not focusable, which UpdateView sets
        /// when the extension or button text is missing. Otherwise it focuses the button, hides the
        /// dim layer and moves the still-transparent button layer to its focused Y before spreading
        /// the layout.
        /// </summary>
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);

            if (Focusable == false)
            {
                FSLogger.DebugC("Current is unfocusable");
                return;
            }

            base.OnFocused(notifyEvent);
            button.SetFocus();

            onFocused = true;
            dimLayout.Hide();
            buttonLayout.Opacity = 0.0f;
            buttonLayout.UnitPositionY = currentPortraitMode ? buttonFocusedPosY_Portrait : buttonFocusedPosY;

            // After an unfocus, the spread is animated: the gradient and media move first, and the
            // button and indicator fade in afterwards. Any other focus snaps directly to the same
            // end values.
            if (isFromUnfocused == true)
            {
                spreadAnimation.Stop();
                spreadAnimation.Clear();
                spreadAnimation.AnimateTo(bottomGradient, "UnitPositionY", currentPortraitMode ? bottomGradientSpreadY_Portrait : bottomGradientSpreadY, 0, 150, null);
                spreadAnimation.AnimateTo(mediaComponent, "UnitPositionY", 0, 0, 250, null);
                spreadAnimation.AnimateTo(buttonLayout, "Opacity", 1.0f, 300, 500, null);
                spreadAnimation.AnimateTo(indicatorLayout, "Opacity", 1.0f, 300, 500, null);
                spreadAnimation.Play();
            }
            else
            {
                bottomGradient.UnitPositionY = currentPortraitMode ? bottomGradientSpreadY_Portrait : bottomGradientSpreadY;
                mediaComponent.UnitPositionY = 0;
                buttonLayout.Opacity = 1.0f;
                indicatorLayout.Opacity = 1.0f;
            }

            // Cleared after the media starts, so a repeated focus without an unfocus in between
            // snaps instead of animating.
            DoMediaContent();
            isFromUnfocused = false;
        }

        /// <summary>
        /// Stops playback, which queues the player's destruction. It then hides the indicator and
        /// button, returns the button to its collapsed Y, and animates the media up to the
        /// collapsed offset and the gradient to its unspread Y. The same animation brings the
        /// button layer back to full opacity at its collapsed position. Finally the dim layer is
        /// shown and the button loses focus.
        /// </summary>
        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);

            onFocused = false;
            isFromUnfocused = true;

            StopMediaContent();

            indicatorLayout.Opacity = 0.0f;
            buttonLayout.Opacity = 0.0f;
            buttonLayout.UnitPositionY = currentPortraitMode ? buttonUnfocusedPosY_Portrait : buttonUnfocusedPosY;
            spreadAnimation.Stop();
            spreadAnimation.Clear();
            spreadAnimation.AnimateTo(mediaComponent, "UnitPositionY", currentPortraitMode ? mediaPositionY_Portrait : mediaPositionY, 0, 250, null);
            spreadAnimation.AnimateTo(bottomGradient, "UnitPositionY", currentPortraitMode ? bottomGradientUnspreadY_Portrait : bottomGradientUnspreadY, 0, 300, null);
            spreadAnimation.AnimateTo(buttonLayout, "Opacity", 1.0f, 0, 250, null);
            spreadAnimation.Play();
            dimLayout.Show();
            button.KillFocus();
        }

        /// <summary>
        /// Base bookkeeping runs first, then UpdateView reapplies content and layout from the new
        /// entity.
        /// </summary>
        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);

            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// Resizes every layer and tells any player the new orientation, but only when PortraitMode
        /// differs from the last applied value. Collapsed positions are reset on every call. For
        /// example, a switch to portrait sets bgLayout to 135 by 76, the dim layer to 135 by 39 at
        /// Y 38, and the media Y to -19.
        /// </summary>
        private void UpdateSize()
        {
            FSLogger.DebugC("");

            if (currentPortraitMode != PortraitMode)
            {
                FSLogger.DebugC("");
                currentPortraitMode = PortraitMode;

                bgLayout.UnitSize = PortraitMode ? windowSize_Portrait : windowSize;
                mediaComponent.UnitSize = PortraitMode ? windowSize_Portrait : windowSize;
                indicatorLayout.UnitSize = PortraitMode ? windowSize_Portrait : windowSize;
                buttonLayout.UnitSize = PortraitMode ? windowSize_Portrait : windowSize;
                buttonLayout.LayoutParam.Padding.Right = PortraitMode ? buttonRightPadding_Portrait : buttonRightPadding;
                bottomGradient.UnitSize = PortraitMode ? bottomGradientSize_Portrait : bottomGradientSize;
                bottomGradientLayout.UnitSize = PortraitMode ? windowSize_Portrait : windowSize;
                leftGradientLayout.UnitSize = PortraitMode ? windowSize_Portrait : windowSize;
                leftGradient.UnitSize = PortraitMode ? leftGradientSize_Portrait : leftGradientSize;
                dimLayout.UnitSize = PortraitMode ? dimLayoutSize_Portrait : dimLayoutSize;
                dimLayout.UnitPositionY = PortraitMode ? dimLayoutPositionY_Portrait : dimLayoutPositionY;

                WindowOrientation orientation = PortraitMode ? WindowOrientation.Portrait : WindowOrientation.Landscape;
                // The controller exists only between CreatePlayer and DestroyPlayer, hence the
                // null-conditional call.
                mediaVideoController?.UpdatePlayerWindowOrientation(orientation);

                leftGradientLayout.UpdateLayout();
                bottomGradientLayout.UpdateLayout();
                indicatorLayout.UpdateLayout();
            }

            // These collapsed positions are applied even without an orientation change; UpdateView
            // restores the spread positions afterwards when focused.
            dimLayout.UnitPositionY = PortraitMode ? dimLayoutPositionY_Portrait : dimLayoutPositionY;
            buttonLayout.UnitPositionY = PortraitMode ? buttonUnfocusedPosY_Portrait : buttonUnfocusedPosY;
            bottomGradient.UnitPositionY = PortraitMode ? bottomGradientUnspreadY_Portrait : bottomGradientUnspreadY;
            mediaComponent.UnitPositionY = PortraitMode ? mediaPositionY_Portrait : mediaPositionY;
            mediaComponent.UpdateLayout();
            buttonLayout.UpdateLayout();
        }

        /// <summary>
        /// Reads unfocused_icon and extension.videoUrl from the current element's UI JSON, and
        /// separately deserializes the UI data extension for the button text and colors. UpdateSize
        /// runs first, so the focused adjustments at the end override its collapsed positions.
        /// </summary>
        private void UpdateView(Entity entity)
        {
            FSLogger.DebugC("");

            UpdateSize();

            JsonMap map = new JsonMap();
            map.Parse(entity.CurrentElement.UIJson);

            string unfocused_icon = map.GetValueStr(map.GetNode("unfocused_icon"));
            if (!string.IsNullOrWhiteSpace(unfocused_icon))
            {
                string localPath;
                // Resolves the icon through ResourceManager and falls back to the raw value when
                // no local path comes back. The result becomes the media component's alternative
                // resource.
                ResourceManager.GetInstance().GetLocalPath(null, unfocused_icon, out localPath);
                localPath = string.IsNullOrWhiteSpace(localPath) ? unfocused_icon : localPath;
                mediaComponent.AlternativeResourceURL = localPath;
            }

            string videoUrl = map.GetValueStr(map.GetNode("extension.videoUrl"));
            // A blank or missing URL keeps the previous playerURI. A new URL is also handed at
            // once to a controller that already exists.
            if (!string.IsNullOrWhiteSpace(videoUrl))
            {
                playerURI = videoUrl;
                if (mediaVideoController != null)
                {
                    mediaVideoController?.SetVideoUri(videoUrl);
                }
            }

            UIData uiData = GetUIData(entity);
            VideoExtension extension = GetVideoExtension(uiData);

            // The banner becomes focusable only when the extension deserializes and has non-empty
            // button_text. Otherwise the button is hidden and any playback is stopped.
            if (extension != null && SetButtonResource(extension))
            {
                Focusable = true;
                button.Show();
                if (Focused)
                {
                    button.SetFocus();
                }
                else
                {
                    button.KillFocus();
                }
            }
            else
            {
                Focusable = false;
                button.Hide();
                StopMediaContent();
            }

            buttonLayout.UpdateLayout();

            // Flips the left gradient about the Y axis: 180 degrees for a left-to-right UI, and no
            // rotation for RTL.
            if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
            {
                leftGradient.Orientation = new Rotation(new Radian(new Degree(0.0f)), new Vector3(0.0f, 1.0f, 0.0f));
            }
            else
            {
                leftGradient.Orientation = new Rotation(new Radian(new Degree(180.0f)), new Vector3(0.0f, 1.0f, 0.0f));
            }

            // Puts back the spread positions that UpdateSize overwrote, so an update while focused
            // keeps the expanded layout.
            if (onFocused == true)
            {
                mediaComponent.UnitPositionY = 0;
                buttonLayout.UnitPositionY = PortraitMode ? buttonFocusedPosY_Portrait : buttonFocusedPosY;
                bottomGradient.UnitPositionY = PortraitMode ? bottomGradientSpreadY_Portrait : bottomGradientSpreadY;
            }

            bgFrame.UpdateLayout();
            map.Dispose();
        }

        /// <summary>
        /// Returns false only when the button text is empty. Colors are applied whenever the text
        /// is set.
        /// </summary>
        private bool SetButtonResource(VideoExtension extension)
        {
            if(!SetButtonText(extension))
            {
                return false;
            }
            SetButtonColor(extension);
            return true;
        }

        private bool SetButtonText(VideoExtension extension)
        {
            FSLogger.DebugC("");

            // The text is assigned before the check, so an empty value still clears any earlier
            // text.
            button.Text = extension.button_text;
            if (string.IsNullOrEmpty(button.Text))
            {
                FSLogger.ErrorC("button.Text is empty");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts from default presets, and the finally block writes whichever pair is held to the
        /// button, even when an early return is taken. An empty preset string or a missing key
        /// therefore leaves both defaults applied. Both keys must be present before either color is
        /// replaced.
        /// </summary>
        private void SetButtonColor(VideoExtension extension)
        {
            FSLogger.DebugC("");

            string buttonBackgroundColor = "CP_Plane230";
            string buttonTextColor = "CP_Info1100";

            try
            {
                if (string.IsNullOrEmpty(extension.colorPreset))
                {
                    FSLogger.ErrorC("extension.colorPreset is empty");
                    return;
                }
                JsonMap jsonMap = new JsonMap();
                jsonMap.Parse(extension.colorPreset);

                JsonMapNode backgroundNode = jsonMap.GetNode(JSON_KEY_BUTTON_BACKGROUND_COLOR_PRESET);
                JsonMapNode textNode = jsonMap.GetNode(JSON_KEY_BUTTON_TEXT_COLOR_PRESET);
                if (backgroundNode == null || textNode == null)
                {
                    FSLogger.ErrorC("button color preset are invalid");
                    return;
                }
                
                buttonBackgroundColor = jsonMap.GetValueStr(backgroundNode);
                buttonTextColor = jsonMap.GetValueStr(textNode);
                jsonMap.Dispose();
            }
            finally
            {
                button.ThemeColor["PlaneColorInternal"].ColorPreset = buttonBackgroundColor;
                button.ThemeColor[TextBox.TextThemeColor].ColorPreset = buttonTextColor;
            }
            FSLogger.ErrorC("buttonBackgroundColor : %s1, buttonTextColor : %s2", buttonBackgroundColor, buttonTextColor);
        }

        /// <summary>
        /// Dummy instances get no bottom gradient image, and the others get the standard one.
        /// Assigning only when the value differs avoids resetting an image that is already set.
        /// </summary>
        internal override void UpdateResource()
        {
            base.UpdateResource();
            if (isDummy == true)
            {
                if (bottomGradient.ResourceUrl != null)
                {
                    bottomGradient.ResourceUrl = null;
                }
            }
            else
            {
                if (bottomGradient.ResourceUrl != VPGUIDef.TOPBANNER_BOTTOM_GRADIENT)
                {
                    bottomGradient.ResourceUrl = VPGUIDef.TOPBANNER_BOTTOM_GRADIENT;
                }
            }
        }

        /// <summary>
        /// Follows currentPortraitMode, the orientation last applied by UpdateSize, rather than
        /// reading PortraitMode directly.
        /// </summary>
        public override UnitSize UnfocusedUnitSize()
        {
            return currentPortraitMode == true ? totalSize_Portrait : totalSize;
        }

        /// <summary>
        /// Needs both a URI and a controller from CreatePlayer. It attaches the canvas and then
        /// awaits Play. On success it shows the main content; on failure it calls StopMediaContent,
        /// which queues the player's destruction.
        /// </summary>
        private async void StartMediaContent()
        {
            FSLogger.DebugC("StartMediaContent %s1 - %s2", ClassID, InstanceID);

            if (playerURI == null || mediaVideoController == null)
                return;

            mediaComponent.MainContentView = MMVideoCanvasView;

            if (await mediaVideoController.Play())
            {
                mediaComponent.ShowMainContent();
            }
            else
            {
                StopMediaContent();
            }
        }

        /// <summary>
        /// Hides the main content at once but defers DestroyPlayer through FSEventManager. The
        /// captured controller is compared when the event runs, so the queued call does nothing if
        /// another player has been created or the field has been cleared in the meantime.
        /// </summary>
        private void StopMediaContent()
        {
            FSLogger.DebugC("StopMediaContent %s1 - %s2", ClassID, InstanceID);

            mediaComponent?.HideMainContent();
            MediaVideoController controller = mediaVideoController;
            FSEventManager.Send(delegate (FSEventManager.Object o)
            {
                if (mediaVideoController == controller)
                {
                    DestroyPlayer();
                }
            }, null);
        }

        /// <summary>
        /// Routes completion through a low-priority FSEventManager event before sending a
        /// VideoState Completed notification to the host.
        /// </summary>
        private void OnPlaybackCompleted()
        {
            FSLogger.DebugC("");
            FSEventManager.Send(delegate (FSEventManager.Object o)
            {
                JsonMapPair jsonMapPair = new JsonMapPair();
                jsonMapPair.Add("VideoState", "Completed");
                NotifyViewPluginEvent(jsonMapPair.ToJsonString());
                jsonMapPair.Dispose();
            }, null, FSEventManager.Priority.Low);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }

        /// <summary>
        /// Deserializes the string form of the extension into VideoExtension. It returns null when
        /// uiData, its extension or that text is blank, or when deserialization throws. No
        /// serializer options are passed, so JSON keys must match the property names exactly in
        /// case.
        /// </summary>
        private VideoExtension GetVideoExtension(UIData uiData)
        {
            VideoExtension extension = null;

            try
            {
                if (!string.IsNullOrWhiteSpace(uiData?.extension?.ToString()))
                {
                    extension = JsonSerializer.Deserialize<VideoExtension>(uiData.extension.ToString());
                }
            }
            catch
            {
                FSLogger.ErrorC("[%s1] Fail to Deserialize", uiData?.title);
                extension = null;
            }
            return extension;
        }

        /// <summary>
        /// Shape of the extension JSON; the property names double as the JSON keys read by
        /// GetVideoExtension.
        /// </summary>
        private class VideoExtension
        {
            public string videoUrl { get; set; }
            public string button_text { get; set; }
            public string colorPreset { get; set; }
        }
    }
}
