/*
 * Runs a two-page on-screen number pad: remote keys or touch taps on five pad areas send digits
 * 1–5 on the first page and 6–0 on the second through the virtual key manager, and a sixth area
 * flips between the pages. The constructor builds one focusable inner layout, then the two page
 * backgrounds and six pressed-indicator images inside it, and finally shows the first page. A
 * key-down shows the matching indicator and plays a select sound, while the key-up hides it and
 * runs the item. Each executed item restarts the optional exit timer and speaks the digit or the
 * new page's range.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Utils;
using VirtualRemoteControl.TextResources;

namespace VirtualRemoteControl.TizenTV.Views;

/// <summary>
/// Absolute root layout whose only direct child is _layout; every image and event handler hangs off
/// that inner layout.
/// </summary>
class SecurePadView : Layout
{
	/// <summary>
	/// Page indexes are also the values _visiblePageIndex takes; page 0 holds digits 1–5 and page 1
	/// holds digits 6–0.
	/// </summary>
	private const int Page1BackgroundIndex = 0;
	private const int Page2BackgroundIndex = 1;
	/// <summary>
	/// These indexes serve both as positions in _pressedIndicators and as item codes for
	/// ExecuteItem, so they must stay 0..5 with no gaps. CreatePressedIndicators maps each array
	/// slot through GetIndicatorImagePath, and UpdatePressedIndicatorVisible bounds-checks against
	/// the array length.
	/// </summary>
	private const int UpPressedIndicatorIndex = 0;
	private const int LeftPressedIndicatorIndex = 1;
	private const int DownPressedIndicatorIndex = 2;
	private const int RightPressedIndicatorIndex = 3;
	private const int CenterPressedIndicatorIndex = 4;
	private const int SwitchPagePressedIndicatorIndex = 5;
	/// <summary>
	/// Array lengths must equal the number of page and indicator indexes above.
	/// </summary>
	private const int PAGE_SIZE = 2;
	private const int PRESSED_INDICATOR_SIZE = 6;
	/// <summary>
	/// Milliseconds handed to _exitTimer.ReStart after each executed item: 60000 when opened from
	/// the solo number entry (the constructor default), 10000 otherwise.
	/// </summary>
	private const uint SoloExitAppTimeInMS = 60000;
	private const uint ComplexExitAppTimeInMS = 10000;

	/// <summary>
	/// Compared with the full-screen app id when a channel key is released.
	/// </summary>
	private const string TvViewerAppId = "org.tizen.tv-viewer";

	/// <summary>
	/// Matched against KeyPressedName in OnLayoutKeyEvent; the XF86 names among them are also
	/// grabbed in GrabKeys so they reach this view.
	/// </summary>
	private const string UpKey = "Up";
	private const string DownKey = "Down";
	private const string LeftKey = "Left";
	private const string RightKey = "Right";
	private const string EnterKey = "Return";
	private const string RecKey = "XF86PlayBack";
	private const string RedButtonKey = "XF86AndroidMenu";
	private const string EmanualKey = "XF86More";
	private const string ReturnKey = "XF86Back";
	private const string ChannelUpKey = "XF86RaiseChannel";
	private const string ChannelDownKey = "XF86LowerChannel";
	private const string VoiceKey = "XF86BTVoice";
	private const string GuideKey = "XF86ChannelGuide";
	private const string ExitKey = "XF86Exit";

	/// <summary>
	/// Inclusive touch boxes in _layout's local coordinates. Up, Center and Down share X 100–158
	/// and split Y into 17–54, 60–122 and 126–160; Left and Right lie at X 56–92 and 166–202. No
	/// two boxes overlap, so check order never decides a hit, and points in the gaps, such as (95,
	/// 80), do nothing.
	/// </summary>
	private const float SecureViewTouchXStart = 100f;
	private const float SecureViewTouchXEnd = 158f;
	private const float SecureViewTouchUpYStart = 17f;
	private const float SecureViewTouchUpYEnd = 54f;
	private const float SecureViewTouchDownYStart = 126f;
	private const float SecureViewTouchDownYEnd = 160f;
	private const float SecureViewTouchLeftXStart = 56f;
	private const float SecureViewTouchLeftXEnd = 92f;
	private const float SecureViewTouchLeftYStart = 60f;
	private const float SecureViewTouchLeftYEnd = 116f;
	private const float SecureViewTouchRightXStart = 166f;
	private const float SecureViewTouchRightXEnd = 202f;
	private const float SecureViewTouchRightYStart = 60f;
	private const float SecureViewTouchRightYEnd = 116f;
	private const float SecureViewTouchCenterYStart = 60f;
	private const float SecureViewTouchCenterYEnd = 122f;
	private const float SecureViewTouchPlayPauseXStart = 162f;
	private const float SecureViewTouchPlayPauseXEnd = 208f;
	private const float SecureViewTouchPlayPauseYStart = 165f;
	private const float SecureViewTouchPlayPauseYEnd = 212f;

	/// <summary>
	/// Background pairs per remote style; the plain names resolve through
	/// ResourceUtility.GetCommonResourcePath, the CN svg files through
	/// ImagePathUtility.GetFilePath.
	/// </summary>
	private const string DarkSecurePad1ImagePath = "remote_keyguide/b_middle_secure_1";
	private const string DarkSecurePad2ImagePath = "remote_keyguide/b_middle_secure_2";
	private const string WhiteSecurePad1ImagePath = "remote_keyguide/w_middle_secure_1";
	private const string WhiteSecurePad2ImagePath = "remote_keyguide/w_middle_secure_2";
	private const string MiddleSecureMetalPad1ImagePath = "remote_keyguide/m_middle_secure_1";
	private const string MiddleSecureMetalPad2ImagePath = "remote_keyguide/m_middle_secure_2";
	private const string DarkSecurePad1ImagePathCN = "remote/b_middle_secure_1_cn.svg";
	private const string DarkSecurePad2ImagePathCN = "remote/b_middle_secure_2_cn.svg";
	private const string WhiteSecurePad1ImagePathCN = "remote/w_middle_secure_1_cn.svg";
	private const string WhiteSecurePad2ImagePathCN = "remote/w_middle_secure_2_cn.svg";

	/// <summary>
	/// One image per indicator index, chosen in GetIndicatorImagePath.
	/// </summary>
	private const string SecurePad1UpPressedIndicatorImagePath = "remote/press_feedback/control_remote_select_1.svg";
	private const string SecurePad1LeftPressedIndicatorImagePath = "remote/press_feedback/control_remote_select_2.svg";
	private const string SecurePad1DownPressedIndicatorImagePath = "remote/press_feedback/control_remote_select_3.svg";
	private const string SecurePad1RightPressedIndicatorImagePath = "remote/press_feedback/control_remote_select_4.svg";
	private const string SecurePad1CenterPressedIndicatorImagePath = "remote/press_feedback/control_remote_select_5.svg";
	private const string SecurePadPressedIndicatorImagePath = "remote/press_feedback/control_remote_select_playpause_s.svg";

	/// <summary>
	/// Shared by the inner layout and every ImageBox so all children get the same unit size.
	/// </summary>
	private readonly UnitSize _componentSize = new(32, 32);
	private IServiceManager _svcMgr;
	private ILogger _logger;
	private ISystemInfoManager _sysMgr;
	private IVirtualKeyManager _vkMgr;
	private ITtsService _tts;
	private IAudioFeedbackManager _audioMgr;
	/// <summary>
	/// Optional; when null, executed items simply do not restart any timer.
	/// </summary>
	private ITimer _exitTimer;
	private ImageBox[] _pageBackgrounds = new ImageBox[PAGE_SIZE];
	private ImageBox[] _pressedIndicators = new ImageBox[PRESSED_INDICATOR_SIZE];
	/// <summary>
	/// Always 0 or 1, kept in range by the modulo in ExecuteItem and reset by SetFakeFocus.
	/// </summary>
	private int _visiblePageIndex = 0;
	private bool _isFromNumSolo;
	private Layout _layout = null;
	/// <summary>
	/// Replaced in the constructor according to isFromNumSolo.
	/// </summary>
	private uint ExitAppTimeInMS = ComplexExitAppTimeInMS;
	/// <summary>
	/// Called on key-up of the e-manual or back key; a null handler makes those keys do nothing.
	/// </summary>
	public Action RequestSwithFromSecureToMainHandler;

	public SecurePadView(IServiceManager svcMgr, ITimer exitTimer = null, bool isFromNumSolo = true) : base(LayoutTypes.Absolute)
	{
		_svcMgr = svcMgr;
		_logger = _svcMgr.Logger;
		_sysMgr = _svcMgr.SystemInfoManager;
		_vkMgr = _svcMgr.VirtualKeyManager;
		_audioMgr = _svcMgr.AudioFeedbackManager;
		_tts = _svcMgr.TtsService;
		_exitTimer = exitTimer;
		_isFromNumSolo = isFromNumSolo;
		// Example: new SecurePadView(mgr) keeps isFromNumSolo true, so the timer restarts with
		// 60000 ms.
		ExitAppTimeInMS = isFromNumSolo ? SoloExitAppTimeInMS : ComplexExitAppTimeInMS;

		Name = "_1L_FlexV";
		LayoutParam.Align = Aligns.BottomCenter;
		LayoutParam.ItemGap = 0;
		LayoutParam.Padding.Left = 7;
		LayoutParam.Padding.Bottom = 4;
		LayoutParam.ExpandWidthToUIArea = true;
		LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
		LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
		// CreateLayout must run first because the next two steps add their images to _layout;
		// UpdatePageVisible runs last so only page 0 starts opaque.
		CreateLayout();
		CreatePageBackgrounds();
		CreatePressedIndicators();
		UpdatePageVisible();
	}

	/// <summary>
	/// Shows or hides only the inner layout, not this root view.
	/// </summary>
	public void ShowSecurePadView()
	{
		_layout.Show();
	}

	public void HideSecurePadView()
	{
		_layout.Hide();
	}

	/// <summary>
	/// Skips work if already disposed; on explicit disposal the child images are destroyed before
	/// the layout that holds them, then the base class finishes.
	/// </summary>
	protected override void Dispose(DisposeTypes type)
	{
		if (Disposed)
		{
			return;
		}

		if (type == DisposeTypes.Explicit)
		{
			DestroyPressedIndicators();
			DestroyPageBackgrounds();
			DestroyLayout();
		}

		base.Dispose(type);
	}

	/// <summary>
	/// Puts focus on the inner layout so its KeyEvent handler receives remote keys, and always
	/// returns to the first page.
	/// </summary>
	public void SetFakeFocus()
	{
		FocusManager.Instance.SetCurrentFocusView(_layout);

		_visiblePageIndex = 0;
		UpdatePageVisible();
	}

	/// <summary>
	/// Topmost-position grabs are used for the record, red, e-manual and color keys, exclusive
	/// grabs for the rest; results are ignored. UnGrabKeys must release the same names with the
	/// same modes, so the two lists need to change together. Keys here without a case in
	/// OnLayoutKeyEvent, such as XF86Home, are still consumed there without action.
	/// </summary>
	public void GrabKeys()
	{
		_ = TVWindow.GrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TopmostPositionGrab); // REC
		_ = TVWindow.GrabKey(Window.Instance, "XF86AndroidMenu", TVKeyGrabModes.TopmostPositionGrab); // RED_BUTTON
		_ = TVWindow.GrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
		_ = TVWindow.GrabKey(Window.Instance, "XF86Color", TVKeyGrabModes.TopmostPositionGrab);
		_ = TVWindow.GrabKey(Window.Instance, "XF86Home", TVKeyGrabModes.Exclusive);
		_ = TVWindow.GrabKey(Window.Instance, "XF86Netflix", TVKeyGrabModes.Exclusive);
		_ = TVWindow.GrabKey(Window.Instance, "XF86Amazon", TVKeyGrabModes.Exclusive);
		_ = TVWindow.GrabKey(Window.Instance, "XF86WWW", TVKeyGrabModes.Exclusive);
		_ = TVWindow.GrabKey(Window.Instance, "XF86KeyTVPlus", TVKeyGrabModes.Exclusive);
		_ = TVWindow.GrabKey(Window.Instance, "XF86LowerChannel", TVKeyGrabModes.Exclusive);
		_ = TVWindow.GrabKey(Window.Instance, "XF86RaiseChannel", TVKeyGrabModes.Exclusive);
		_ = TVWindow.GrabKey(Window.Instance, "XF86BTVoice", TVKeyGrabModes.Exclusive);
		_ = TVWindow.GrabKey(Window.Instance, "XF86ChannelGuide", TVKeyGrabModes.Exclusive);
	}

	public void UnGrabKeys()
	{
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86PlayBack", TVKeyGrabModes.TopmostPositionGrab); // REC
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86AndroidMenu", TVKeyGrabModes.TopmostPositionGrab); // RED_BUTTON
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.TopmostPositionGrab);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86Color", TVKeyGrabModes.TopmostPositionGrab);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86Home", TVKeyGrabModes.Exclusive);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86Netflix", TVKeyGrabModes.Exclusive);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86Amazon", TVKeyGrabModes.Exclusive);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86WWW", TVKeyGrabModes.Exclusive);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86KeyTVPlus", TVKeyGrabModes.Exclusive);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86LowerChannel", TVKeyGrabModes.Exclusive);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86RaiseChannel", TVKeyGrabModes.Exclusive);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86BTVoice", TVKeyGrabModes.Exclusive);
		_ = TVWindow.UnGrabKey(Window.Instance, "XF86ChannelGuide", TVKeyGrabModes.Exclusive);
	}

	/// <summary>
	/// Speaks the introductory hint for secure input.
	/// </summary>
	public void ReadAppearText()
	{
		_tts.Read(Resources.TV_SID_ONSCREEN_SECURE_INPUT_EXAMPLE_MSG);
	}

	public void StopReadText()
	{
		_tts.Stop();
	}

	/// <summary>
	/// Announces the digit range of whichever page is now visible; any other index speaks nothing.
	/// </summary>
	private void ReadCurrentPage()
	{
		if (_visiblePageIndex == Page1BackgroundIndex)
		{
			_tts.Read(Resources.TV_SID_ENTER_NUMBER_1_TO_5_EXAMPLE_MSG);
		}
		else if (_visiblePageIndex == Page2BackgroundIndex)
		{
			_tts.Read(Resources.TV_SID_ENTER_NUMBER_6_TO_0_EXAMPLE_MSG);
		}
	}

	/// <summary>
	/// Reserved resize policies plus the shared unit size fix the pad's size; Focusable is required
	/// for SetFakeFocus to route key events here. The layout is added to the root and shown at
	/// once.
	/// </summary>
	private void CreateLayout()
	{
		_layout = new Layout(LayoutTypes.FlexV);
		_layout.UnitSize = _componentSize;
		_layout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
		_layout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
		_layout.LayoutParam.Align = Aligns.Center;
		_layout.LayoutParam.Padding.All = 0;
		_layout.Focusable = true;
		_layout.KeyEvent += OnLayoutKeyEvent;
		_layout.TouchEvent += OnLayoutTouchEvent;
		Add(_layout);
		ShowSecurePadView();
	}

	/// <summary>
	/// Handlers are detached before the view is destroyed so no event reaches a disposed layout.
	/// </summary>
	private void DestroyLayout()
	{
		_layout.KeyEvent -= OnLayoutKeyEvent;
		_layout.TouchEvent -= OnLayoutTouchEvent;
		FluxDestroyUtility.DestroyView(ref _layout);
	}

	/// <summary>
	/// Only the primary button is considered, and only a release of the first point triggers a hit
	/// test; presses, moves and other buttons are consumed without action. A tap runs the item
	/// directly, without the indicator or sound that key presses give, and every position is
	/// logged.
	/// </summary>
	private bool OnLayoutTouchEvent(object source, View.TouchEventArgs e)
	{
		if (MouseButton.Primary != e.Touch.GetMouseButton(0))
		{
			return true;
		}

		if (PointStateType.Down != e.Touch.GetState(0) && PointStateType.Up == e.Touch.GetState(0))
		{
			var position = e.Touch.GetLocalPosition(0);
			_logger.Info($"{position.X}, {position.Y}");

			if (position.X >= SecureViewTouchXStart && position.X <= SecureViewTouchXEnd &&
				position.Y >= SecureViewTouchUpYStart && position.Y <= SecureViewTouchUpYEnd)
			{
				ExecuteItem(UpPressedIndicatorIndex);
			}
			else if (position.X >= SecureViewTouchXStart && position.X <= SecureViewTouchXEnd &&
				position.Y >= SecureViewTouchDownYStart && position.Y <= SecureViewTouchDownYEnd)
			{
				ExecuteItem(DownPressedIndicatorIndex);
			}
			else if (position.X >= SecureViewTouchLeftXStart && position.X <= SecureViewTouchLeftXEnd &&
				position.Y >= SecureViewTouchLeftYStart && position.Y <= SecureViewTouchLeftYEnd)
			{
				ExecuteItem(LeftPressedIndicatorIndex);
			}
			else if (position.X >= SecureViewTouchRightXStart && position.X <= SecureViewTouchRightXEnd &&
				position.Y >= SecureViewTouchRightYStart && position.Y <= SecureViewTouchRightYEnd)
			{
				ExecuteItem(RightPressedIndicatorIndex);
			}
			else if (position.X >= SecureViewTouchXStart && position.X <= SecureViewTouchXEnd &&
				position.Y >= SecureViewTouchCenterYStart && position.Y <= SecureViewTouchCenterYEnd)
			{
				ExecuteItem(CenterPressedIndicatorIndex);
			}
			else if (position.X >= SecureViewTouchPlayPauseXStart && position.X <= SecureViewTouchPlayPauseXEnd &&
				position.Y >= SecureViewTouchPlayPauseYStart && position.Y <= SecureViewTouchPlayPauseYEnd)
			{
				ExecuteItem(SwitchPagePressedIndicatorIndex);
			}
		}

		return true;
	}

	/// <summary>
	/// Creates both page images in _layout, then assigns their pictures from the remote type.
	/// </summary>
	private void CreatePageBackgrounds()
	{
		for (var i = 0; i < _pageBackgrounds.Length; i++)
		{
			_pageBackgrounds[i] = new ImageBox
			{
				UnitSize = _componentSize,
			};
			_layout.Add(_pageBackgrounds[i]);
		}

		SetBackgroundImagePath();
	}

	private void DestroyPageBackgrounds()
	{
		for (var i = 0; i < _pageBackgrounds.Length; i++)
		{
			FluxDestroyUtility.DestroyView(ref _pageBackgrounds[i]);
		}
	}

	/// <summary>
	/// Maps the reported remote type to dark, white, metal or Chinese svg backgrounds; several
	/// types share a pair. An unrecognized type is logged as an error and falls back to the dark
	/// pair.
	/// </summary>
	private void SetBackgroundImagePath()
	{
		var smartControlType = _sysMgr.GetSmartControlType();
		switch (smartControlType)
		{
			case SmartControlType.STD_MODEL:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_B:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_W:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_B_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_09_M:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(MiddleSecureMetalPad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(MiddleSecureMetalPad2ImagePath);
				break;
			case SmartControlType.STD_MODEL_NON_LTE:
			case SmartControlType.SYSCON_W_LTE:
			case SmartControlType.SYS_CON_W_09_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_B_NON_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_W_NON_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_09_B_NON_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_09_BT_NON_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad2ImagePath);
				break;
			case SmartControlType.SYS_CON_09_M_BT_NON_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(MiddleSecureMetalPad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(MiddleSecureMetalPad2ImagePath);
				break;
			case SmartControlType.SYS_CON_09_W_BT_NON_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(WhiteSecurePad2ImagePath);
				break;
			case SmartControlType.STD_MODEL_CHN:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ImagePathUtility.GetFilePath(DarkSecurePad1ImagePathCN);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ImagePathUtility.GetFilePath(DarkSecurePad2ImagePathCN);
				break;
			case SmartControlType.STD_MODEL_WHITE_CHN:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ImagePathUtility.GetFilePath(WhiteSecurePad1ImagePathCN);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ImagePathUtility.GetFilePath(WhiteSecurePad2ImagePathCN);
				break;
			case SmartControlType.SYS_CON_09_B_LTE:
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad2ImagePath);
				break;
			default:
				_logger.Error($"{smartControlType}");
				_pageBackgrounds[Page1BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad1ImagePath);
				_pageBackgrounds[Page2BackgroundIndex].ResourceUrl = ResourceUtility.GetCommonResourcePath(DarkSecurePad2ImagePath);
				break;
		}
	}

	/// <summary>
	/// Key-down gives feedback only: indicator plus select sound, or just the sound for the
	/// e-manual, back, channel, voice and guide keys. Key-up performs the action. Keys with no case
	/// do nothing, and the handler always returns true.
	/// </summary>
	private bool OnLayoutKeyEvent(object source, View.KeyEventArgs e)
	{
		_logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}");
		var keyName = e.Key.KeyPressedName;
		if (e.Key.State == Key.StateType.Down)
		{
			switch (keyName)
			{
				case UpKey:
					UpdatePressedIndicatorVisible(UpPressedIndicatorIndex, true);
					_audioMgr.PlaySoundForSelect();
					break;
				case DownKey:
					UpdatePressedIndicatorVisible(DownPressedIndicatorIndex, true);
					_audioMgr.PlaySoundForSelect();
					break;
				case LeftKey:
					UpdatePressedIndicatorVisible(LeftPressedIndicatorIndex, true);
					_audioMgr.PlaySoundForSelect();
					break;
				case RightKey:
					UpdatePressedIndicatorVisible(RightPressedIndicatorIndex, true);
					_audioMgr.PlaySoundForSelect();
					break;
				case EnterKey:
					UpdatePressedIndicatorVisible(CenterPressedIndicatorIndex, true);
					_audioMgr.PlaySoundForSelect();
					break;
				case RecKey:
				case RedButtonKey:
					UpdatePressedIndicatorVisible(SwitchPagePressedIndicatorIndex, true);
					_audioMgr.PlaySoundForSelect();
					break;
				case EmanualKey:
				case ReturnKey:
				case ChannelUpKey:
				case ChannelDownKey:
				case VoiceKey:
				case GuideKey:
					_audioMgr.PlaySoundForSelect();
					break;
				// Exit hides the app already on key-down; its key-up has no case.
				case ExitKey:
					_audioMgr.PlaySoundForSelect();
					_sysMgr.RequestHide();
					break;
			}
		}
		else if (e.Key.State == Key.StateType.Up)
		{
			switch (keyName)
			{
				// The indicator is hidden before the item runs so the pad returns to its resting
				// look even when the item flips the page.
				case UpKey:
					UpdatePressedIndicatorVisible(UpPressedIndicatorIndex, false);
					ExecuteItem(UpPressedIndicatorIndex);
					break;
				case DownKey:
					UpdatePressedIndicatorVisible(DownPressedIndicatorIndex, false);
					ExecuteItem(DownPressedIndicatorIndex);
					break;
				case LeftKey:
					UpdatePressedIndicatorVisible(LeftPressedIndicatorIndex, false);
					ExecuteItem(LeftPressedIndicatorIndex);
					break;
				case RightKey:
					UpdatePressedIndicatorVisible(RightPressedIndicatorIndex, false);
					ExecuteItem(RightPressedIndicatorIndex);
					break;
				case EnterKey:
					UpdatePressedIndicatorVisible(CenterPressedIndicatorIndex, false);
					ExecuteItem(CenterPressedIndicatorIndex);
					break;
				case RecKey:
				case RedButtonKey:
					UpdatePressedIndicatorVisible(SwitchPagePressedIndicatorIndex, false);
					ExecuteItem(SwitchPagePressedIndicatorIndex);
					break;
				case EmanualKey:
				case ReturnKey:
					RequestSwithFromSecureToMainHandler?.Invoke();
					break;
				case ChannelUpKey:
				case ChannelDownKey:
					// Channel keys hide the app only when the pad was not opened from solo entry
					// and the TV viewer holds the full screen; otherwise the release is ignored.
					if (!_isFromNumSolo && _sysMgr.GetFullScreenAppId() == TvViewerAppId)
					{
						_sysMgr.RequestHide();
					}
					break;
				// Voice and guide always hide the app on release.
				case VoiceKey:
				case GuideKey:
					_sysMgr.RequestHide();
					break;
			}
		}
		return true;
	}

	/// <summary>
	/// Both backgrounds stay in the layout; only the one at _visiblePageIndex gets opacity 1 and
	/// the other 0.
	/// </summary>
	private void UpdatePageVisible()
	{
		for (var i = 0; i < _pageBackgrounds.Length; ++i)
		{
			if (i == _visiblePageIndex)
			{
				_pageBackgrounds[i].Opacity = 1f;
			}
			else
			{
				_pageBackgrounds[i].Opacity = 0f;
			}
		}
	}

	/// <summary>
	/// Each indicator starts fully transparent and becomes visible only while its key is held.
	/// </summary>
	private void CreatePressedIndicators()
	{
		for (var i = 0; i < _pressedIndicators.Length; i++)
		{
			_pressedIndicators[i] = new ImageBox()
			{
				UnitSize = _componentSize,
				Opacity = 0f,
				ResourceUrl = GetIndicatorImagePath(i),
			};
			_layout.Add(_pressedIndicators[i]);
		}
	}

	private void DestroyPressedIndicators()
	{
		for (var i = 0; i < _pressedIndicators.Length; i++)
		{
			FluxDestroyUtility.DestroyView(ref _pressedIndicators[i]);
		}
	}

	/// <summary>
	/// Indexes outside 0..5 are ignored instead of throwing.
	/// </summary>
	private void UpdatePressedIndicatorVisible(int index, bool visible)
	{
		if (index < UpPressedIndicatorIndex || index >= _pressedIndicators.Length)
		{
			return;
		}
		_pressedIndicators[index].Opacity = visible ? 1f : 0f;
	}

	/// <summary>
	/// An unknown index is logged and falls back to the page-switch indicator image.
	/// </summary>
	private string GetIndicatorImagePath(int index)
	{
		if (index == UpPressedIndicatorIndex)
		{
			return ImagePathUtility.GetFilePath(SecurePad1UpPressedIndicatorImagePath);
		}
		else if (index == LeftPressedIndicatorIndex)
		{
			return ImagePathUtility.GetFilePath(SecurePad1LeftPressedIndicatorImagePath);
		}
		else if (index == DownPressedIndicatorIndex)
		{
			return ImagePathUtility.GetFilePath(SecurePad1DownPressedIndicatorImagePath);
		}
		else if (index == RightPressedIndicatorIndex)
		{
			return ImagePathUtility.GetFilePath(SecurePad1RightPressedIndicatorImagePath);
		}
		else if (index == CenterPressedIndicatorIndex)
		{
			return ImagePathUtility.GetFilePath(SecurePad1CenterPressedIndicatorImagePath);
		}
		else if (index == SwitchPagePressedIndicatorIndex)
		{
			return ImagePathUtility.GetFilePath(SecurePadPressedIndicatorImagePath);
		}

		_logger.Error($"{index}");
		return ImagePathUtility.GetFilePath(SecurePadPressedIndicatorImagePath);
	}

	/// <summary>
	/// Pad positions turn into digits by page: page 0 gives Up 1, Left 2, Down 3, Right 4, Center
	/// 5, and page 1 gives Up 6, Left 7, Down 8, Right 9, Center 0. For example Right on page 1
	/// sends Numeric_9. The page switch computes (1 + 1) % 2 = 0, redraws and speaks the new range.
	/// </summary>
	private void ExecuteItem(int index)
	{
		MenuItemId menuItem = MenuItemId.None;
		switch (index)
		{
			case UpPressedIndicatorIndex:
				menuItem = _visiblePageIndex == Page1BackgroundIndex ? MenuItemId.Numeric_1 : MenuItemId.Numeric_6;
				_vkMgr.SendVKForMenuItemId(menuItem, false);
				break;
			case LeftPressedIndicatorIndex:
				menuItem = _visiblePageIndex == Page1BackgroundIndex ? MenuItemId.Numeric_2 : MenuItemId.Numeric_7;
				_vkMgr.SendVKForMenuItemId(menuItem, false);
				break;
			case DownPressedIndicatorIndex:
				menuItem = _visiblePageIndex == Page1BackgroundIndex ? MenuItemId.Numeric_3 : MenuItemId.Numeric_8;
				_vkMgr.SendVKForMenuItemId(menuItem, false);
				break;
			case RightPressedIndicatorIndex:
				menuItem = _visiblePageIndex == Page1BackgroundIndex ? MenuItemId.Numeric_4 : MenuItemId.Numeric_9;
				_vkMgr.SendVKForMenuItemId(menuItem, false);
				break;
			case CenterPressedIndicatorIndex:
				menuItem = _visiblePageIndex == Page1BackgroundIndex ? MenuItemId.Numeric_5 : MenuItemId.Numeric_0;
				_vkMgr.SendVKForMenuItemId(menuItem, false);
				break;
			case SwitchPagePressedIndicatorIndex:
				_visiblePageIndex = ((_visiblePageIndex + 1) % _pageBackgrounds.Length);
				UpdatePageVisible();
				ReadCurrentPage();
				break;
			default:
				_logger.Error($"{index} is out of range");
				break;
		}

		// The timer restarts for every call, including the page switch and out-of-range indexes;
		// only digit items are read aloud, because the page switch leaves menuItem as None.
		_exitTimer?.ReStart(ExitAppTimeInMS);
		if (menuItem != MenuItemId.None)
		{
			_tts.Read(GetItemText(menuItem));
		}
	}

	/// <summary>
	/// Returns the spoken text for a digit; any other id is logged and yields a single space.
	/// </summary>
	private string GetItemText(MenuItemId menuItemId)
	{
		_logger.Info($"{menuItemId}");
		switch (menuItemId)
		{
			case MenuItemId.Numeric_0:
				return Resources.TV_SID_TTS_ZERO;
			case MenuItemId.Numeric_1:
				return Resources.TV_SID_POPUP_INDEX_ONE;
			case MenuItemId.Numeric_2:
				return Resources.TV_SID_POPUP_INDEX_TWO;
			case MenuItemId.Numeric_3:
				return Resources.TV_SID_POPUP_INDEX_THREE;
			case MenuItemId.Numeric_4:
				return Resources.TV_SID_POPUP_INDEX_FOUR;
			case MenuItemId.Numeric_5:
				return Resources.TV_SID_POPUP_INDEX_FIVE;
			case MenuItemId.Numeric_6:
				return Resources.COM_MAPP_SID_REMOTE_SIX;
			case MenuItemId.Numeric_7:
				return Resources.COM_MAPP_SID_REMOTE_SEVEN;
			case MenuItemId.Numeric_8:
				return Resources.COM_MAPP_SID_REMOTE_EIGHT;
			case MenuItemId.Numeric_9:
				return Resources.COM_MAPP_SID_REMOTE_NINE;
			default:
				_logger.Error($"{menuItemId}");
				return " ";
		}
	}
}
