/*
 * Shows a fixed-size color pad overlay with four direction buttons; releasing one reports the red,
 * green, yellow or blue menu item through MenuItemClickedHandler. The constructor builds the view
 * tree in a fixed order: an inner layout, then a focusable background image inside it, then four
 * pressed-feedback images and four touch areas at matching spots on the background. Arrow keys
 * arrive through the background's key handler once SetFakeFocus has focused it, and touches arrive
 * through the touch areas, the background or the outer layout. Each press stops the shared
 * duration timer and each release restarts it, so a Timeout hide comes only after idle time.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.TizenTV.Infrastructures;
//using VirtualRemoteControl.TizenTV.Managers;
using VirtualRemoteControl.TizenTV.Utils;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;

namespace VirtualRemoteControl.TizenTV.Views
{
    internal class ColorPadSoloView : Layout
    {
        #region Member
        // Index and Count
        private const int UpIndex = 0;
        private const int LeftIndex = 1;
        private const int RightIndex = 2;
        private const int DownIndex = 3;
        /// <summary>
        /// Sizes both per-button arrays, so valid indices are 0 to 3; UpdatePressedIndicatorVisible
        /// and ExecuteItem index arrays directly and throw outside that range.
        /// </summary>
        private const int PressedIndicatorCount = 4;

        // Manager
        private IServiceManager _svcMgr;
        private ILogger _logger;
        private ISystemInfoManager _sysMgr;
        private IAudioFeedbackManager _audioMgr;

        // Timer
        private ITimer _durationTimer;

        // Layout
        private Layout _osdLayout;

        // View
        private ImageBox _osdBackground;

        // Size
        private UnitSize _componentSize = new UnitSize(33, 33);
        private UnitSize _buttonSize = new UnitSize(7, 7);

        // Action
        public System.Action<MenuItemId> MenuItemClickedHandler = null;
        public System.Action<HideReason> RequestHideHandler = null;

        /// <summary>
        /// Maps a direction index to its color item in the order of the index constants: Up gives
        /// Red, Left Green, Right Yellow and Down Blue.
        /// </summary>
        private MenuItemId[] _menuItems =
        {
            MenuItemId.Color_Red,      // UpIndex
            MenuItemId.Color_Green,    // LeftIndex
            MenuItemId.Color_Yellow,   // RightIndex
            MenuItemId.Color_Blue      // DownIndex
        };

        // Indicator
        private ImageBox[] _osdPressedIndicators = new ImageBox[PressedIndicatorCount];
        private ComponentBase[] _indicatorTouchAreas = new ComponentBase[PressedIndicatorCount];
        /// <summary>
        /// Holds the index of the touch area pressed down and not yet released, or -1 when there is
        /// none; OnButtonTouchEvent sets it on Down and clears it on Up.
        /// </summary>
        private int _lastPressedIndicatorIndex = -1;
        #endregion // Member

        /// <summary>
        /// Caches the logger and the two managers from svcMgr, so svcMgr and those members must be
        /// set before construction; a null svcMgr throws here.
        /// </summary>
        public ColorPadSoloView(IServiceManager svcMgr)
        : base(LayoutTypes.FlexV)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _sysMgr = _svcMgr.SystemInfoManager;
            _audioMgr = _svcMgr.AudioFeedbackManager;

            Name = "_1L_FlexV";
            LayoutParam.Align = Aligns.Center;
            LayoutParam.Padding.Bottom = 4;
            LayoutParam.Padding.Left = 7;
            LayoutParam.ExpandWidthToUIArea = true;
            LayoutParam.ItemGap = 0;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;

            // The outer layout's own handler turns a release anywhere on it into a hide request.
            TouchEvent += new EventHandlerWithReturnType<object, View.TouchEventArgs, bool>(OnOutSideTouchEvent);

            // Order matters: the background is added into _osdLayout, and the indicators and touch
            // areas are added into the background, so each parent must exist before its children.
            CreateOsdLayout();
            CreateOsdBackground();
            CreateOsdPressedIndicators();
            CreateOsdIndicatorTouchAreas();

            _durationTimer = new TizenTVTimer(_logger);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            // Only explicit disposal unwinds the children, in reverse order of creation: touch
            // areas and indicators before the background that holds them, and the background
            // before _osdLayout.
            if (type == DisposeTypes.Explicit)
            {
                DestroyOsdIndicatorTouchAreas();
                DestroyOsdPressedIndicators();
                DestroyOsdBackground();
                DestroyOsdLayout();
                // Removing through a new delegate instance works because C# delegates compare
                // equal when they wrap the same method on the same target.
                TouchEvent -= new EventHandlerWithReturnType<object, View.TouchEventArgs, bool>(OnOutSideTouchEvent);
            }

            base.Dispose(type);
        }

        #region OnOutSideTouchEvent
        /// <summary>
        /// A touch whose first point is in the Up state asks for a hide with reason ETC, while Down
        /// and every other state are ignored; returning true marks the touch as consumed.
        /// </summary>
        private bool OnOutSideTouchEvent(object source, View.TouchEventArgs e)
        {
            _logger.Info("touched");

            e.Touch.GetMouseButton(0);

            if (e.Touch.GetState(0) != PointStateType.Down)
            {
                if (e.Touch.GetState(0) == PointStateType.Up)
                {
                    RequestHideHandler?.Invoke(HideReason.ETC);
                }
            }

            return true;
        }
        #endregion

        #region (UnGrab/Set)Keys
        /// <summary>
        /// Registers hardware keys with the window, the first three in shared mode and the rest in
        /// exclusive mode. UnGrabKeys releases the same names with the same modes, so a key added
        /// here needs its twin there. Arrow keys are not grabbed here; they reach the view through
        /// focus on the background.
        /// </summary>
        public void GrabKeys()
        {
            TVWindow.GrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.Shared);
            TVWindow.GrabKey(Window.Instance, "XF86AndroidMenu", TVKeyGrabModes.Shared);
            TVWindow.GrabKey(Window.Instance, "XF86Back", TVKeyGrabModes.Shared);
            TVWindow.GrabKey(Window.Instance, "XF86Exit", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86Home", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86Netflix", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86Amazon", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86WWW", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86KeyTVPlus", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86LowerChannel", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86RaiseChannel", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86BTVoice", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86ChannelGuide", TVKeyGrabModes.Exclusive);
        }

        /// <summary>
        /// Mirror of GrabKeys; names and modes must match one to one so each grab is released.
        /// </summary>
        public void UnGrabKeys()
        {
            TVWindow.UnGrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.Shared);
            TVWindow.UnGrabKey(Window.Instance, "XF86AndroidMenu", TVKeyGrabModes.Shared);
            TVWindow.UnGrabKey(Window.Instance, "XF86Back", TVKeyGrabModes.Shared);
            TVWindow.UnGrabKey(Window.Instance, "XF86Exit", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86Home", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86Netflix", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86Amazon", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86WWW", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86KeyTVPlus", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86LowerChannel", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86RaiseChannel", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86BTVoice", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86ChannelGuide", TVKeyGrabModes.Exclusive);
        }
        #endregion

        /// <summary>
        /// Moves keyboard focus to the background image, which CreateOsdBackground made focusable,
        /// so that OnOsdBackgroundKeyEvent receives key events.
        /// </summary>
        public void SetFakeFocus()
        {
            FocusManager.Instance.SetCurrentFocusView(_osdBackground);
        }

        #region OsdLayout
        private void CreateOsdLayout()
        {
            _osdLayout = new Layout()
            {
                UnitSize = _componentSize
            };
            Add(_osdLayout);
        }

        private void DestroyOsdLayout()
        {
            VirtualRemoteControl.TizenTV.Utils.FluxDestroyUtility.DestroyView(ref _osdLayout);
        }
        #endregion // OsdLayout

        #region OsdBackgournd
        private void CreateOsdBackground()
        {
            _osdBackground = new ImageBox();
            _osdBackground.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            _osdBackground.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;

            // The image is chosen from the smart control type before the view is added to the
            // layout.
            SetBackgroundImagePath();
            _osdLayout.Add(_osdBackground);

            // Being focusable lets SetFakeFocus move focus here; this key handler is the only key
            // input path this view sets up.
            _osdBackground.Focusable = true;
            _osdBackground.KeyEvent += OnOsdBackgroundKeyEvent;
            _osdBackground.TouchEvent += new EventHandlerWithReturnType<object, View.TouchEventArgs, bool>(OnOsdBackgroundTouchEvent);
        }

        private void DestroyOsdBackground()
        {
            _osdBackground.TouchEvent -= new EventHandlerWithReturnType<object, View.TouchEventArgs, bool>(OnOsdBackgroundTouchEvent);
            _osdBackground.KeyEvent -= OnOsdBackgroundKeyEvent;
            VirtualRemoteControl.TizenTV.Utils.FluxDestroyUtility.DestroyView(ref _osdBackground);
        }

        #region OsdBackgournd.TouchEventHandling
        /// <summary>
        /// Touches on the background itself never pick an item; a primary-button press stops the
        /// hide timer and its release starts it again, so the pad stays up while it is being
        /// touched.
        /// </summary>
        private bool OnOsdBackgroundTouchEvent(object source, View.TouchEventArgs e)
        {
            _logger.Info("touched");

            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    StopDurationTimer();
                }
                else if (e.Touch.GetState(0) == PointStateType.Up)
                {
                    StartDurationTimer();
                }
            }

            return true;
        }
        #endregion // OsdBackgournd.TouchEventHandling

        #region OsdBackgournd.KeyEventHandling
        /// <summary>
        /// Down and Up do separate work: Down stops the timer, shows the arrow's pressed image and
        /// plays the select sound, while Up restarts the timer, hides the image and runs the
        /// arrow's item. One arrow press and release therefore gives one MenuItemClickedHandler
        /// call, fired on release. Every key returns true.
        /// </summary>
        private bool OnOsdBackgroundKeyEvent(object source, View.KeyEventArgs e)
        {
            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}");

            string keyName = e.Key.KeyPressedName;
            if (e.Key.State == Key.StateType.Down)
            {
                StopDurationTimer();
                switch (keyName)
                {
                    case "Up":
                        UpdatePressedIndicatorVisible(UpIndex, true);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "Down":
                        UpdatePressedIndicatorVisible(DownIndex, true);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "Left":
                        UpdatePressedIndicatorVisible(LeftIndex, true);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "Right":
                        UpdatePressedIndicatorVisible(RightIndex, true);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    // Back and the channel-type keys only play the sound on Down; any hide they
                    // cause waits for their Up.
                    case "XF86Back":
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "XF86RaiseChannel":
                    case "XF86LowerChannel":
                    case "XF86BTVoice":
                    case "XF86ChannelGuide":
                        _audioMgr.PlaySoundForSelect();
                        break;
                    // Exit is the only key that asks for a hide on Down, with reason KEY_EXIT.
                    case "XF86Exit":
                        _audioMgr.PlaySoundForSelect();
                        RequestHideHandler?.Invoke(HideReason.KEY_EXIT);
                        break;
                    default:
                        break;
                }
            }
            else if (e.Key.State == Key.StateType.Up)
            {
                StartDurationTimer();
                switch (keyName)
                {
                    case "Up":
                        UpdatePressedIndicatorVisible(UpIndex, false);
                        ExecuteItem(UpIndex);
                        break;
                    case "Down":
                        UpdatePressedIndicatorVisible(DownIndex, false);
                        ExecuteItem(DownIndex);
                        break;
                    case "Left":
                        UpdatePressedIndicatorVisible(LeftIndex, false);
                        ExecuteItem(LeftIndex);
                        break;
                    case "Right":
                        UpdatePressedIndicatorVisible(RightIndex, false);
                        ExecuteItem(RightIndex);
                        break;
                    // These three keys hide the pad on release with reason ETC.
                    case "XF86Back":
                    case "XF86BTVoice":
                    case "XF86ChannelGuide":
                        RequestHideHandler?.Invoke(HideReason.ETC);
                        break;
                    // Channel keys hide the pad only when the full-screen app id equals the
                    // literal below; otherwise their release just restarts the timer.
                    case "XF86RaiseChannel":
                    case "XF86LowerChannel":
                        if (_sysMgr.GetFullScreenAppId() == "org.tizen.tv-viewer")
                        {
                            RequestHideHandler?.Invoke(HideReason.ETC);
                        }
                        break;
                    default:
                        break;
                }
            }

            return true;
        }
        #endregion // OsdBackgournd.KeyEventHandling

        /// <summary>
        /// Picks one of three background SVG files from the smart control type. Any type not listed
        /// falls to the default label, which shares the b_ file with the two cases under it.
        /// ImagePathUtility turns the name into the full resource path.
        /// </summary>
        private void SetBackgroundImagePath()
        {
            SmartControlType controlType = _sysMgr.GetSmartControlType();
            string imagepath;

            switch (controlType)
            {
                default:
                case SmartControlType.Model23Y_Stick:
                case SmartControlType.Model23Y_EasyStart:
                    imagepath = "b_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model23Y_StickVoice:
                    imagepath = "w_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model23Y_EasyStartVoice:
                    imagepath = "w_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model24F_EasyStart:
                    imagepath = "m_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model23Y_Sideview_EasyStart:
                case SmartControlType.Model23Y_Sideview_Stick:
                case SmartControlType.Model22Y_Sideview_EasyStart:
                    imagepath = "w_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model22Y_Touchpad:
                    imagepath = "b_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model22Y_TouchpadVoice:
                    imagepath = "w_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model21Y_Sideview_EasyStart:
                    imagepath = "b_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model21Y_Sideview_EasyStart_ColorPad:
                    imagepath = "b_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model24Y_Newcomb_Voice:
                    imagepath = "m_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model24Y_Newcomb_Inputhelpbutton:
                    imagepath = "w_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model24Y_Newcomb_Menutext:
                    imagepath = "b_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model24Y_Newcomb_Wish:
                    imagepath = "w_middle_color_osd_b.svg";
                    break;
                case SmartControlType.Model24Y_Newcomb_Wifionly:
                    imagepath = "b_middle_color_osd_b.svg";
                    break;
            }

            _osdBackground.ResourceUrl = ImagePathUtility.GetFilePath(imagepath);
        }
        #endregion // OsdBackgournd

        #region OsdPressedIndicators
        /// <summary>
        /// Each indicator is hidden right after it is created, so no press feedback shows until a
        /// key or touch arrives.
        /// </summary>
        private void CreateOsdPressedIndicators()
        {
            for (int i = 0; i < _osdPressedIndicators.Length; ++i)
            {
                AddOsdPressedIndicator(i);
                UpdatePressedIndicatorVisible(i, false);
            }
        }

        private void DestroyOsdPressedIndicators()
        {
            for (int i = 0; i < _osdPressedIndicators.Length; ++i)
            {
                RemoveOsdPressedIndicator(i);
            }
        }

        /// <summary>
        /// All four indicators share one image and the 7 by 7 size, and only their position
        /// differs. They are children of the background, so their positions are relative to it.
        /// </summary>
        private void AddOsdPressedIndicator(int index)
        {
            _osdPressedIndicators[index] = new ImageBox();
            _osdPressedIndicators[index].ResourceUrl = ImagePathUtility.GetFilePath("remote/press_feedback/control_remote_select_color_info.svg");
            _osdPressedIndicators[index].UnitSize = _buttonSize;

            GetPressedIndicatorPosition(index, out int x, out int y);
            _osdPressedIndicators[index].UnitPositionX = x;
            _osdPressedIndicators[index].UnitPositionY = y;

            _osdBackground.Add(_osdPressedIndicators[index]);
        }

        private void RemoveOsdPressedIndicator(int index)
        {
            VirtualRemoteControl.TizenTV.Utils.FluxDestroyUtility.DestroyView(ref _osdPressedIndicators[index]);
        }
        #endregion // OsdPressedIndicators

        #region OsdIndicatorTouchAreas
        /// <summary>
        /// Each touch area covers the same square as the indicator with the same index and is added
        /// after all the indicators; the loop bound is the indicator count, which equals the touch
        /// area count.
        /// </summary>
        private void CreateOsdIndicatorTouchAreas()
        {
            for (int i = 0; i < _osdPressedIndicators.Length; ++i)
            {
                AddOsdIndicatorTouchArea(i);
            }
        }

        private void DestroyOsdIndicatorTouchAreas()
        {
            for (int i = 0; i < _osdPressedIndicators.Length; ++i)
            {
                RemoveOsdIndicatorTouchArea(i);
            }
        }

        /// <summary>
        /// A plain ComponentBase with no image, used only to catch touches on one button.
        /// </summary>
        private void AddOsdIndicatorTouchArea(int index)
        {
            _indicatorTouchAreas[index] = new ComponentBase();
            _indicatorTouchAreas[index].UnitSize = _buttonSize;

            GetPressedIndicatorPosition(index, out int x, out int y);
            _indicatorTouchAreas[index].UnitPositionX = x;
            _indicatorTouchAreas[index].UnitPositionY = y;

            _indicatorTouchAreas[index].TouchEvent += new EventHandlerWithReturnType<object, View.TouchEventArgs, bool>(OnButtonTouchEvent);

            _osdBackground.Add(_indicatorTouchAreas[index]);
        }

        private void RemoveOsdIndicatorTouchArea(int index)
        {
            _indicatorTouchAreas[index].TouchEvent -= new EventHandlerWithReturnType<object, View.TouchEventArgs, bool>(OnButtonTouchEvent);
            VirtualRemoteControl.TizenTV.Utils.FluxDestroyUtility.DestroyView(ref _indicatorTouchAreas[index]);
        }

        #region OsdIndicatorTouchAreas.TouchEventhandling
        /// <summary>
        /// On Down, finds the touched area by reference and records its index before showing its
        /// indicator. On Up, it uses the recorded index rather than the source, so the item that
        /// was pressed is the one that runs. Resetting to -1 afterwards keeps a second Up from
        /// running the item again. Non-primary buttons are ignored.
        /// </summary>
        private bool OnButtonTouchEvent(object source, View.TouchEventArgs e)
        {
            _logger.Info("touched");

            if (e.Touch.GetMouseButton(0) == MouseButton.Primary)
            {
                if (e.Touch.GetState(0) == PointStateType.Down)
                {
                    StopDurationTimer();

                    ComponentBase btn = source as ComponentBase;
                    // A source that is none of the four areas leaves the index at -1 and shows
                    // nothing.
                    if (TryGetIndexOfButton(btn, out int index))
                    {
                        _lastPressedIndicatorIndex = index;
                        UpdatePressedIndicatorVisible(_lastPressedIndicatorIndex, true);
                    }
                }
                else if (e.Touch.GetState(0) == PointStateType.Up)
                {
                    StartDurationTimer();

                    if (_lastPressedIndicatorIndex != -1)
                    {
                        UpdatePressedIndicatorVisible(_lastPressedIndicatorIndex, false);
                        ExecuteItem(_lastPressedIndicatorIndex);
                        _lastPressedIndicatorIndex = -1;
                    }
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Linear reference search over the four areas; returns false with index -1 when btn
        /// matches none of them.
        /// </summary>
        private bool TryGetIndexOfButton(ComponentBase btn, out int index)
        {
            index = -1;

            for (int i = 0; i < _indicatorTouchAreas.Length; ++i)
            {
                if (btn == _indicatorTouchAreas[i])
                {
                    index = i;
                    return true;
                }
            }

            return false;
        }

        #endregion // OsdIndicatorTouchAreas

        /// <summary>
        /// Worked layout in the 33-unit pad with 7-unit buttons: Up at x 13 spans 13 to 20, leaving
        /// 13 units on each side. Left spans x 6 to 13 and Right spans 20 to 27, each 6 units from
        /// its edge, and Up and Down do the same vertically. The four buttons thus ring an empty
        /// center square from 13 to 20. An unknown index is logged and falls back to the Up spot.
        /// </summary>
        private void GetPressedIndicatorPosition(int index, out int x, out int y)
        {
            switch (index)
            {
                case UpIndex:
                    x = 13;
                    y = 6;
                    return;
                case LeftIndex:
                    x = 6;
                    y = 13;
                    return;
                case RightIndex:
                    x = 20;
                    y = 13;
                    return;
                case DownIndex:
                    x = 13;
                    y = 20;
                    return;
                default:
                    x = 13;
                    y = 6;
                    _logger.Error($"{index}");
                    return;
            }
        }

        /// <summary>
        /// Shows or hides only through opacity, so the view stays in the tree at its position.
        /// </summary>
        private void UpdatePressedIndicatorVisible(int index, bool visible)
        {
            if (visible)
            {
                _osdPressedIndicators[index].Opacity = 1.0f;
            }
            else
            {
                _osdPressedIndicators[index].Opacity = 0.0f;
            }
        }

        /// <summary>
        /// Looks up the color item for the direction index and passes it to MenuItemClickedHandler;
        /// with no handler assigned, the click is only logged.
        /// </summary>
        private void ExecuteItem(int index)
        {
            _logger.Info($"{index} clicked");

            MenuItemId id = _menuItems[index];
            MenuItemClickedHandler?.Invoke(id);
        }

        #region DurationTimer
        /// <summary>
        /// Converts seconds to the millisecond value passed to Create; for example, 5 becomes 5000.
        /// The product is a uint, so inputs above 4294967 seconds wrap around.
        /// </summary>
        public void CreateDurationTimer(uint durationInSeconds)
        {
            _durationTimer.Create(1000 * durationInSeconds, OnDurationTimeOut);
        }

        public void DestroyDurationTimer()
        {
            _durationTimer.Destroy();
        }

        /// <summary>
        /// A timeout asks for a hide with reason Timeout through the same delegate as the other
        /// hide requests.
        /// </summary>
        private void OnDurationTimeOut()
        {
            RequestHideHandler?.Invoke(HideReason.Timeout);
        }

        /// <summary>
        /// Besides being public, this is called on every key or touch release in this view, and
        /// StopDurationTimer is called on every press.
        /// </summary>
        public void StartDurationTimer()
        {
            _durationTimer.Start();
        }

        public void StopDurationTimer()
        {
            _durationTimer.Stop();
        }
        #endregion
    }
}
