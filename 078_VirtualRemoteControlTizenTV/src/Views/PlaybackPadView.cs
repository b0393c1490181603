/*
 * Builds an on-screen playback pad. It shows a background image of a remote's middle keys, six
 * stacked press-indicator images and six invisible touch areas, with a guide text strip beside
 * them. Physical key events that reach the focused background, and primary-button touches on the
 * touch areas, both become ControlUIKeyId values passed to the pressed and released callbacks the
 * owner assigns. The constructor builds the view tree parent first, and Dispose tears it down
 * child first. The index constants tie each touch area, indicator image and touch key id together,
 * and GrabKeys and UnGrabKeys register and release the same key list with the window.
 */
using System;
using Tizen;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Utils;
using Tizen.TV.UIFW.UIConfig;

namespace VirtualRemoteControl.TizenTV.Views
{
    /// <summary>
    /// The root is a linear layout filling its parent. Its single child, _layout11, holds the
    /// playback pad and the guide strip.
    /// </summary>
    internal class PlaybackPadView : Layout
    {
        /// <summary>
        /// These constants form the shared index space for _osdTouchButtons, _osdPressedIndicators
        /// and _keyIdArray. Changing a value means reordering _keyIdArray and the switch cases to
        /// match.
        /// </summary>
        public const int UpIndex = 0;
        public const int LeftIndex = 1;
        public const int RightIndex = 2;
        public const int DownIndex = 3;
        public const int CenterIndex = 4;
        public const int BackIndex = 5;
        /// <summary>
        /// Sizes both per-index arrays. It must stay equal to the count of index constants (0
        /// through 5) and to the length of _keyIdArray.
        /// </summary>
        private const int PressedIndicatorCount = 6;

        /// <summary>
        /// Services are taken from the service manager once, in the constructor.
        /// </summary>
        private IServiceManager _svcMgr;
        private ILogger _logger;
        private ISystemInfoManager _sysMgr;
        private IAudioFeedbackManager _audioMgr;

        /// <summary>
        /// References to every created view are kept so that Dispose can destroy each one
        /// explicitly.
        /// </summary>
        private Layout _layout11;
        private Layout _osdLayout;
        private Layout _osdFrameLayout;
        private ImageBox _osdBackground;
        private ComponentBase _osdTouchButtonsContainer;
        private Layout _guideLayout;
        private TextBox _guideTextBox;

        /// <summary>
        /// Maps an index constant to the key id sent for touches. Position 0 is KeyUp for UpIndex,
        /// position 4 is KeyOK for CenterIndex and position 5 is KeyBack for BackIndex, so the
        /// order here must follow the constants.
        /// </summary>
        private ControlUIKeyId[] _keyIdArray =
        {
            ControlUIKeyId.KeyUp,
            ControlUIKeyId.KeyLeft,
            ControlUIKeyId.KeyRight,
            ControlUIKeyId.KeyDown,
            ControlUIKeyId.KeyOK,
            ControlUIKeyId.KeyBack
        };

        /// <summary>
        /// The frame layout and the touch container share this size, so the touch areas are laid
        /// out over the same 32 by 32 unit region as the images.
        /// </summary>
        private UnitSize _componentSize = new UnitSize(32, 32);
        private ImageBox[] _osdPressedIndicators = new ImageBox[PressedIndicatorCount];
        private ComponentBase[] _osdTouchButtons = new ComponentBase[PressedIndicatorCount];
        /// <summary>
        /// Index of the touch area last pressed; it is -1 until the first press. The release path
        /// reads this field rather than the event source, so the released key matches the pressed
        /// one.
        /// </summary>
        private int _lastPressedIndicatorIndex = -1;
        /// <summary>
        /// Callbacks assigned by the owner. Every invocation uses ?., so a null handler just skips
        /// the notification.
        /// </summary>
        public Action<ControlUIKeyId> ControlUIKeyPressedHandler;
        public Action<ControlUIKeyId> ControlUIKeyReleasedHandler;

        public bool GuideVisible
        {
            // Reads the guide layout's visibility; the setter switches it with Show or Hide.
            get { return _guideLayout.Visibility; }
            set
            {
                if (value)
                {
                    _guideLayout.Show();
                }
                else
                {
                    _guideLayout.Hide();
                }
            }
        }

        public string GuideText
        {
            // Write-only. It replaces the default guide sentence set in CreateGuideTextBox.
            set { _guideTextBox.Text = value; }
        }

        public PlaybackPadView(IServiceManager svcMgr) : base(LayoutTypes.Linear)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _sysMgr = _svcMgr.SystemInfoManager;
            _audioMgr = _svcMgr.AudioFeedbackManager;

            Name = "_1L_FlexV";
            LayoutParam.Align = Aligns.TopCenter;
            LayoutParam.ItemGap = 0;
            LayoutParam.ExpandWidthToUIArea = true;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            // Order matters here, because each Create step adds its view to a parent made by an
            // earlier step. _layout11 comes first, the frame layout precedes everything placed in
            // it, and the guide layout must exist before its text box.
            CreateLayout11();
            CreateOsdLayout();
            CreateOsdFrameLayout();
            // The background, the indicators and the touch container go into the same frame in
            // this order, so the indicators are added over the background and the touch container
            // is added after both.
            CreateOsdBackground();
            CreateOsdPressedIndicators();
            CreateOsdTouchButtonsContainer();
            CreateOsdTouchButtons();
            CreateGuideLayout();
            CreateGuideTextBox();
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Returns early once disposed, so a repeated Dispose does nothing more.
            if (Disposed)
            {
                return;
            }

            // Views are destroyed only on explicit disposal, children before parents. The guide
            // text goes before its layout, the touch buttons before their container, and the
            // frame's children before the frame, the OSD layout and _layout11.
            if (type == DisposeTypes.Explicit)
            {
                DestroyGuideTextBox();
                DestroyGuideLayout();
                
                DestroyOsdTouchButtons();
                DestroyOsdtouchButtonsContainer();
                
                DestroyOsdPressedIndicators();
                DestroyOsdBackground();
                DestroyOsdFrameLayout();
                DestroyOsdLayout();

                DestroyLayout11();
            }

            // Base disposal runs for both explicit and implicit disposal.
            base.Dispose(type);
        }

        public void SetFakeFocus()
        {
            // Moves focus to the focusable background image, because OnOsdBackgroundKeyEvent runs
            // only while that view holds focus.
            FocusManager.Instance.SetCurrentFocusView(_osdBackground);
        }

        private void CreateLayout11()
        {
            // Row 47 units high that holds the OSD layout and then the guide layout. It fills the
            // parent's width minus 8 units of right padding.
            _layout11 = new Layout(LayoutTypes.Linear);
            _layout11.UnitSizeHeight = 47;
            _layout11.LayoutParam.Align = Aligns.TopLeft;
            _layout11.LayoutParam.Padding.Right = 8;
            _layout11.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _layout11.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            Add(_layout11);
        }

        private void DestroyLayout11()
        {
            FluxDestroyUtility.DestroyView(ref _layout11);
        }

        private void CreateOsdLayout()
        {
            // A 43 by 34 unit block centred at the top of _layout11; it holds only the frame
            // layout.
            _osdLayout = new Layout(LayoutTypes.Linear);
            _osdLayout.UnitSizeWidth = 43;
            _osdLayout.UnitSizeHeight = 34;
            _osdLayout.LayoutParam.Align = Aligns.TopCenter;
            _osdLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            _osdLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            _layout11.Add(_osdLayout);
        }

        private void DestroyOsdLayout()
        {
            FluxDestroyUtility.DestroyView(ref _osdLayout);
        }

        private void CreateGuideLayout()
        {
            // Frame layout, 43 by 13 units, aligned bottom-centre, with a nine-patch background so
            // the image can stretch to the text.
            _guideLayout = new Layout(LayoutTypes.Frame);
            _guideLayout.UnitSizeWidth = 43;
            _guideLayout.UnitSizeHeight = 13;
            _guideLayout.LayoutParam.Align = Aligns.BottomCenter;
            _guideLayout.LayoutParam.ItemGap = 0;
            _guideLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            _guideLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            _guideLayout.BackgroundImage = ImagePathUtility.GetFilePath("control_remote_guide_bg.9.png");
            _layout11.Add(_guideLayout);
        }

        private void DestroyGuideLayout()
        {
            FluxDestroyUtility.DestroyView(ref _guideLayout);
        }

        private void CreateGuideTextBox()
        {
            // Multi-line text box, 38 by 13 units, centred both ways. Its default text stays until
            // GuideText is set.
            _guideTextBox = new TextBox("C_TextBoxMultiLine_01");
            _guideTextBox.UnitSize = new UnitSize(38, 13);
            _guideTextBox.PointSize = Constant.T20;
            _guideTextBox.TextWeight = "QuavilorOneUI_400";
            _guideTextBox.HorizontalAlign = Tizen.NUI.HorizontalAlignment.Center;
            _guideTextBox.VerticalAlign = Tizen.NUI.VerticalAlignment.Center;
            _guideTextBox.OverflowOption = 2;
            _guideTextBox.ThemeColor["TextColor"].ColorChip = "CC_Basic170";
            _guideTextBox.Text = "Press and hold the icon button to exit the screen";
            _guideLayout.Add(_guideTextBox);
        }

        private void DestroyGuideTextBox()
        {
            FluxDestroyUtility.DestroyView(ref _guideTextBox);
        }

        private void CreateOsdFrameLayout()
        {
            // Frame layout that stacks the background, the six indicators and the touch container
            // in one region of _componentSize.
            _osdFrameLayout = new Layout(LayoutTypes.Frame);
            _osdFrameLayout.UnitSize = _componentSize;
            _osdFrameLayout.LayoutParam.Align = Aligns.BottomCenter;
            _osdFrameLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            _osdFrameLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            _osdFrameLayout.LayoutParam.ExpandWidthToUIArea = true;
            _osdLayout.Add(_osdFrameLayout);
        }

        private void DestroyOsdFrameLayout()
        {
            FluxDestroyUtility.DestroyView(ref _osdFrameLayout);
        }

        private void CreateOsdBackground()
        {
            _osdBackground = new ImageBox();
            // The background fills the frame, so its image sets the visual extent of the pad.
            _osdBackground.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _osdBackground.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            SetBackgroundImagePath();
            // Being focusable is what lets SetFakeFocus hand it focus and route key events to
            // OnOsdBackgroundKeyEvent.
            _osdBackground.Focusable = true;
            _osdBackground.KeyEvent += OnOsdBackgroundKeyEvent;
            _osdFrameLayout.Add(_osdBackground);
        }

        private void DestroyOsdBackground()
        {
            // Unsubscribes before destroying, mirroring the subscription made in
            // CreateOsdBackground.
            _osdBackground.KeyEvent -= OnOsdBackgroundKeyEvent;
            FluxDestroyUtility.DestroyView(ref _osdBackground);
        }

        /// <summary>
        /// Attached to the touch container rather than the background. Returning true consumes the
        /// touches that reach the container, including those that touch buttons pass up unconsumed.
        /// </summary>
        private bool OnOsdBackgroundTouchEvent(object source, View.TouchEventArgs e)
        {
            return true;
        }

        private bool OnOsdBackgroundKeyEvent(object source, View.KeyEventArgs e)
        {
            // Logs every key event, whether or not a case below matches it.
            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}");
            string key = e.Key.KeyPressedName;
            // Down events fire the pressed callback and play the select sound, and Up events fire
            // only the released callback. Any other state is ignored.
            if (e.Key.State == Key.StateType.Down)
            {
                // A key without a case, such as XF86Home or XF86PlayBack (both grabbed in
                // GrabKeys), falls through with no callback and no sound.
                switch (key)
                {
                    case "Up":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyUp);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "Down":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyDown);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "Left":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyLeft);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "Right":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyRight);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "Return":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyOK);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "XF86Back":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyBack);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    // The Exit, channel, voice and guide keys map to key ids with no index
                    // constant, so they have no touch area or indicator in this view.
                    case "XF86Exit":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyExit);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "XF86RaiseChannel":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyRaiseChannel);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "XF86LowerChannel":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyLowerChannel);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "XF86BTVoice":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyBTVoice);
                        _audioMgr.PlaySoundForSelect();
                        break;
                    case "XF86ChannelGuide":
                        ControlUIKeyPressedHandler?.Invoke(ControlUIKeyId.KeyChannelGuide);
                        _audioMgr.PlaySoundForSelect();
                        break;
                }
            }
            else if (e.Key.State == Key.StateType.Up)
            {
                switch (key)
                {
                    case "Up":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyUp);
                        break;
                    case "Down":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyDown);
                        break;
                    case "Left":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyLeft);
                        break;
                    case "Right":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyRight);
                        break;
                    case "Return":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyOK);
                        break;
                    case "XF86Back":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyBack);
                        break;
                    case "XF86Exit":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyExit);
                        break;
                    case "XF86RaiseChannel":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyRaiseChannel);
                        break;
                    case "XF86LowerChannel":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyLowerChannel);
                        break;
                    case "XF86BTVoice":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyBTVoice);
                        break;
                    case "XF86ChannelGuide":
                        ControlUIKeyReleasedHandler?.Invoke(ControlUIKeyId.KeyChannelGuide);
                        break;
                }
            }

            // Returns true for every key, handled or not, so no key event goes on past the
            // background.
            return true;
        }

        private void SetBackgroundImagePath()
        {
            // Picks one of three background images by the reported control type. An unlisted type
            // is logged and gets the same image as STV.
            SmartControlType controlType = _sysMgr.GetSmartControlType();
            string src;

            switch (controlType)
            {
                case SmartControlType.STV:
                    src = "remote_keyguide/b_middle_playback_key";
                    break;
                case SmartControlType.CBX:
                    src = "remote_keyguide/b_middle_playback_key";
                    break;
                case SmartControlType.NTX467:
                    src = "remote_keyguide/w_middle_playback_key";
                    break;
                case SmartControlType.NTX446:
                    src = "remote_keyguide/w_middle_playback_key";
                    break;
                case SmartControlType.OFR_BG:
                    src = "remote_keyguide/m_middle_playback_key";
                    break;
                case SmartControlType.OFR_BG2:
                case SmartControlType.OFR_BG3:
                case SmartControlType.OFR_BG4:
                    src = "remote_keyguide/w_middle_playback_key";
                    break;
                case SmartControlType.TOC_B:
                    src = "remote_keyguide/b_middle_playback_key";
                    break;
                case SmartControlType.TOC_W:
                    src = "remote_keyguide/w_middle_playback_key";
                    break;
                case SmartControlType.NBX2020_B:
                    src = "remote_keyguide/b_middle_playback_key";
                    break;
                case SmartControlType.NBX2021_B:
                    src = "remote_keyguide/b_middle_playback_key";
                    break;
                case SmartControlType.NTX520_C11:
                    src = "remote_keyguide/m_middle_playback_key";
                    break;
                case SmartControlType.NTX520_W11:
                    src = "remote_keyguide/w_middle_playback_key";
                    break;
                case SmartControlType.NTX520_B11:
                    src = "remote_keyguide/b_middle_playback_key";
                    break;
                case SmartControlType.NTX520_W12:
                    src = "remote_keyguide/w_middle_playback_key";
                    break;
                case SmartControlType.NTX618_WKR:
                    src = "remote_keyguide/b_middle_playback_key";
                    break;
                default:
                    _logger.Error($"{controlType}");
                    src = "remote_keyguide/b_middle_playback_key";
                    break;
            }

            // The path is resolved through the common resource path, unlike the indicator images,
            // which go through ImagePathUtility.
            _osdBackground.ResourceUrl = ResourceUtility.GetCommonResourcePath(src);
        }

        private void CreateOsdPressedIndicators()
        {
            // Creates one full-size indicator per index in the frame and hides each one at once
            // with opacity 0, so none shows until UpdatePressedIndicatorVisible is called.
            for (int i = 0; i < _osdPressedIndicators.Length; ++i)
            {
                _osdPressedIndicators[i] = new ImageBox();
                _osdPressedIndicators[i].LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                _osdPressedIndicators[i].LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                // The array slot is filled before this call because
                // SetOsdPressedIndicatorImagePath writes through _osdPressedIndicators[index].
                SetOsdPressedIndicatorImagePath(i);
                _osdFrameLayout.Add(_osdPressedIndicators[i]);
                UpdatePressedIndicatorVisible(i, false);
            }
        }

        private void DestroyOsdPressedIndicators()
        {
            for (int i = 0; i < _osdPressedIndicators.Length; ++i)
            {
                FluxDestroyUtility.DestroyView(ref _osdPressedIndicators[i]);
            }
        }

        private void SetOsdPressedIndicatorImagePath(int index)
        {
            string src;
            // Each index constant has its own image. Any other index is logged and given the
            // CenterIndex image.
            switch (index)
            {
                case UpIndex:
                    src = "remote/press_feedback/control_remote_select_next.svg";
                    break;
                case DownIndex:
                    src = "remote/press_feedback/control_remote_select_pre.svg";
                    break;
                case LeftIndex:
                    src = "remote/press_feedback/control_remote_select_rewind.svg";
                    break;
                case RightIndex:
                    src = "remote/press_feedback/control_remote_select_fastforward.svg";
                    break;
                case CenterIndex:
                    src = "remote/press_feedback/control_remote_select_playpause_l.svg";
                    break;
                case BackIndex:
                    src = "remote/press_feedback/control_remote_select_return.svg";
                    break;
                default:
                    _logger.Error($"{index}");
                    src = "remote/press_feedback/control_remote_select_playpause_l.svg";
                    break;
            }
            _osdPressedIndicators[index].ResourceUrl = ImagePathUtility.GetFilePath(src);
        }

        private void CreateOsdTouchButtonsContainer()
        {
            // A container sized like the frame that parents the six touch areas. Its touch handler
            // ends the touches passed up from them.
            _osdTouchButtonsContainer = new ComponentBase();
            _osdTouchButtonsContainer.UnitSize = _componentSize;
            _osdTouchButtonsContainer.TouchEvent += OnOsdBackgroundTouchEvent;
            _osdFrameLayout.Add(_osdTouchButtonsContainer);
        }

        private void DestroyOsdtouchButtonsContainer()
        {
            _osdTouchButtonsContainer.TouchEvent -= OnOsdBackgroundTouchEvent;
            FluxDestroyUtility.DestroyView(ref _osdTouchButtonsContainer);
        }

        private void CreateOsdTouchButtons()
        {
            // Must run after CreateOsdTouchButtonsContainer, because each button is added to that
            // container.
            for (int i = 0; i < _osdTouchButtons.Length; ++i)
            {
                AddOsdTouchButton(i);
            }
        }

        private void DestroyOsdTouchButtons()
        {
            for (int i = 0; i < _osdTouchButtons.Length; ++i)
            {
                RemoveOsdTouchButton(i);
            }
        }

        private void AddOsdTouchButton(int index)
        {
            // Creates one invisible touch area. Its size is in units from GetTouchAreaUnitSize and
            // its position is in pixels from GetTouchAreaPosition, relative to the container.
            _osdTouchButtons[index] = new ComponentBase();
            GetTouchAreaUnitSize(index, out int unitSizeWidth, out int unitSizeHeight);
            _osdTouchButtons[index].UnitSizeWidth = unitSizeWidth;
            _osdTouchButtons[index].UnitSizeHeight = unitSizeHeight;
            GetTouchAreaPosition(index, out int positionX, out int positionY);
            _osdTouchButtons[index].PositionX = positionX;
            _osdTouchButtons[index].PositionY = positionY;
            _osdTouchButtons[index].TouchEvent += OnButtonTouchEvent;
            _osdTouchButtonsContainer.Add(_osdTouchButtons[index]);
        }

        private void RemoveOsdTouchButton(int index)
        {
            // Unsubscribes before destroying, matching the subscription in AddOsdTouchButton.
            _osdTouchButtons[index].TouchEvent -= OnButtonTouchEvent;
            FluxDestroyUtility.DestroyView(ref _osdTouchButtons[index]);
        }

        private bool OnButtonTouchEvent(object source, View.TouchEventArgs e)
        {
            // Only the first touch point is examined. A button other than the primary one is
            // consumed with no callback.
            if (e.Touch.GetMouseButton(0) != MouseButton.Primary)
            {
                return true;
            }

            // On Down, the touched area's index is recorded and its key id from _keyIdArray goes
            // to the pressed callback. A source not among the six areas is ignored.
            if (e.Touch.GetState(0) == PointStateType.Down)
            {
                if (source is ComponentBase btn)
                {
                    if (TryGetIndexOfButton(btn, out int index))
                    {
                        _lastPressedIndicatorIndex = index;
                        ControlUIKeyPressedHandler?.Invoke(GetControlUIKeyIdByIndex(_lastPressedIndicatorIndex));
                    }
                }
            }
            else if (e.Touch.GetState(0) == PointStateType.Up)
            {
                // On Up, the recorded index is released whichever area the release lands on.
                // Nothing is sent before the first press.
                if (_lastPressedIndicatorIndex != -1)
                {
                    ControlUIKeyReleasedHandler?.Invoke(GetControlUIKeyIdByIndex(_lastPressedIndicatorIndex));
                }
            }

            // Returning false leaves the touch unconsumed, so it goes on to the container, whose
            // handler consumes it.
            return false;
        }

        private bool TryGetIndexOfButton(ComponentBase btn, out int index)
        {
            // Linear search by reference over the six areas. It returns the first match, or false
            // with index -1 when the view is not one of them.
            index = -1;

            for (int i = 0; i < _osdTouchButtons.Length; i++)
            {
                if (btn == _osdTouchButtons[i])
                {
                    index = i;
                    return true;
                }
            }

            return false;
        }

        private void GetTouchAreaUnitSize(int index, out int w, out int h)
        {
            // Sizes are in units: 5 by 5 for the four arrows, 7 by 7 for the centre and 6 by 6 for
            // back. Any other index is logged and gets 5 by 5.
            switch (index)
            {
                case UpIndex:
                case LeftIndex:
                case RightIndex:
                case DownIndex:
                    w = 5;
                    h = 5;
                    break;
                case CenterIndex:
                    w = 7;
                    h = 7;
                    break;
                case BackIndex:
                    w = 6;
                    h = 6;
                    break;
                default:
                    _logger.Error($"{index}");
                    w = 5;
                    h = 5;
                    break;
            }
        }

        private void GetTouchAreaPosition(int index, out int x, out int y)
        {
            // Positions convert units to pixels, and the halves use integer division. For example,
            // if UnitToPixel(27) returned 243, Up's x would be 121. Up and Down share x and differ
            // only in y (3 against 16 units), while Left and Right share a y of 10 units at x 7
            // and 20.
            switch (index)
            {
                case UpIndex:
                    x = DisplayMetrics.Instance.UnitToPixel(27) / 2;
                    y = DisplayMetrics.Instance.UnitToPixel(3);
                    break;
                case LeftIndex:
                    x = DisplayMetrics.Instance.UnitToPixel(7);
                    y = DisplayMetrics.Instance.UnitToPixel(10);
                    break;
                case RightIndex:
                    x = DisplayMetrics.Instance.UnitToPixel(20);
                    y = DisplayMetrics.Instance.UnitToPixel(10);
                    break;
                case DownIndex:
                    x = DisplayMetrics.Instance.UnitToPixel(27) / 2;
                    y = DisplayMetrics.Instance.UnitToPixel(16);
                    break;
                case CenterIndex:
                    x = DisplayMetrics.Instance.UnitToPixel(25) / 2;
                    y = DisplayMetrics.Instance.UnitToPixel(17) / 2;
                    break;
                case BackIndex:
                    x = DisplayMetrics.Instance.UnitToPixel(6);
                    y = DisplayMetrics.Instance.UnitToPixel(43) / 2;
                    break;
                default:
                    _logger.Error($"{index}");
                    x = DisplayMetrics.Instance.UnitToPixel(25) / 2;
                    y = DisplayMetrics.Instance.UnitToPixel(17) / 2;
                    break;
            }
        }

        public void UpdatePressedIndicatorVisible(int index, bool visible)
        {
            // Visibility is set through opacity, 1 or 0, rather than Show or Hide. The index must
            // be 0 to 5, or the array access throws.
            if (visible)
            {
                _osdPressedIndicators[index].Opacity = 1;
            }
            else
            {
                _osdPressedIndicators[index].Opacity = 0;
            }
        }

        public bool IsPressedIndicatorVisible(int index)
        {
            // Only an opacity of exactly 1 counts as visible, so any value in between reads as
            // hidden.
            return _osdPressedIndicators[index].Opacity == 1;
        }

        /// <summary>
        /// Maps a touch index to its key id through _keyIdArray. Callers in this view pass only
        /// indexes found by TryGetIndexOfButton.
        /// </summary>
        private ControlUIKeyId GetControlUIKeyIdByIndex(int index)
        {
            if (index < 0 && index >= PressedIndicatorCount)
            {
                _logger.Error($"{index} is out of range!");
                return ControlUIKeyId.KeyOK;
            }
            return _keyIdArray[index];
        }

        public void GrabKeys()
        {
            // PlayBack and Back are grabbed with the topmost-position mode and the rest with the
            // default mode. UnGrabKeys must release the same names with the same modes, so the two
            // lists are edited together.
            TVWindow.GrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.GrabKey(Window.Instance, "XF86Back", TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.GrabKey(Window.Instance, "XF86Exit");
            TVWindow.GrabKey(Window.Instance, "XF86Home");
            TVWindow.GrabKey(Window.Instance, "XF86Netflix");
            TVWindow.GrabKey(Window.Instance, "XF86Amazon");
            TVWindow.GrabKey(Window.Instance, "XF86WWW");
            TVWindow.GrabKey(Window.Instance, "XF86KeyTVPlus");
            TVWindow.GrabKey(Window.Instance, "XF86LowerChannel");
            TVWindow.GrabKey(Window.Instance, "XF86RaiseChannel");
            TVWindow.GrabKey(Window.Instance, "XF86BTVoice");
            TVWindow.GrabKey(Window.Instance, "XF86ChannelGuide");
        }

        public void UnGrabKeys()
        {
            // Mirrors GrabKeys key for key and mode for mode, so each grab made there is released
            // here.
            TVWindow.UnGrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.UnGrabKey(Window.Instance, "XF86Back", TVKeyGrabModes.TopmostPositionGrab);
            TVWindow.UnGrabKey(Window.Instance, "XF86Exit");
            TVWindow.UnGrabKey(Window.Instance, "XF86Home");
            TVWindow.UnGrabKey(Window.Instance, "XF86Netflix");
            TVWindow.UnGrabKey(Window.Instance, "XF86Amazon");
            TVWindow.UnGrabKey(Window.Instance, "XF86WWW");
            TVWindow.UnGrabKey(Window.Instance, "XF86KeyTVPlus");
            TVWindow.UnGrabKey(Window.Instance, "XF86LowerChannel");
            TVWindow.UnGrabKey(Window.Instance, "XF86RaiseChannel");
            TVWindow.UnGrabKey(Window.Instance, "XF86BTVoice");
            TVWindow.UnGrabKey(Window.Instance, "XF86ChannelGuide");
        }
    }
}
