/*
 * Drives the remote control's overlay window: it sets up FLUX, the window and a root layout, then
 * shows content pages in response to commands. ProcessCommand asks ContentPageFactory for the page
 * that matches the requested category and passes it to SwitchContentPage, which keeps one current
 * page attached to the root layout. Create must run before any command, because it builds the root
 * layout and the blur view that page switching uses, and Destroy tears them down. Window,
 * orientation, key and touch callbacks forward changes to the current page or hide the window.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.Core.Utils;
using VirtualRemoteControl.TizenTV.Views;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.ContentPages;

public class ContentPageManager
{
	private IServiceManager _svcMgr;
	private ISystemInfoManager _sysMgr;
	private ILogger _logger;
	private IUserStorage _userStorage;

	private RootLayout _rootLayout;
	private Timer _keySendTimer;

	/// <summary>
	/// The page attached to the root layout; it stays null until the first Show command.
	/// </summary>
	private IContentPage _currContentPage;
	private ContentPageFactory _factory;
	private BlurViewWrapper _blurViewWrapper;

	public ContentPageManager(IServiceManager svcMgr)
	{
		_svcMgr = svcMgr;
		_logger = _svcMgr.Logger;
		_sysMgr = svcMgr.SystemInfoManager;
		_userStorage = _svcMgr.UserStorage;
		
		_factory = new ContentPageFactory(_svcMgr);
	}
	
	/// <summary>
	/// Order matters here: CreateBlurViewWrapper adds to the root layout, so it has to follow
	/// CreateRootLayout, and the FLUX presets are registered before the root layout is built.
	/// </summary>
	public void Create()
	{
		_logger.TraceBegin();

		// FLUX
		FluxComponentCreate();

		// Window
		ConfigWindow();

		CreateRootLayout();
		CreateBlurViewWrapper();
		GrabKeys();

		// 최초실행시 화면을 숨긴다.
		Tizen.NUI.Window.Instance.Hide();
		
		_logger.TraceEnd();
	}

	/// <summary>
	/// Stops the key timer and releases the grabbed keys first, then destroys the cached pages, the
	/// blur view and the root layout, and cleans up FLUX only after all of these are gone.
	/// </summary>
	public void Destroy()
	{
		_logger.TraceBegin();

		DestroyKeySendTimer();

		UngrabKeys();
		_factory.Clear();

		DestroyBlurViewWrapper();
		DestroyRootLayout();

		FluxComponentDestroy();
		
		_logger.TraceEnd();
	}

	/// <summary>
	/// Only Show and Hide take effect. Terminate and OnWindow do nothing, and since there is no
	/// default case, any other value also does nothing.
	/// </summary>
	public void ProcessCommand(ControlUICommand cmd)
	{
		_logger.TraceBegin();

		switch (cmd.kind)
		{
			case CommandKind.Show:

				ShowReason showReason = cmd.showReason;
				CategoryKind category = cmd.category;
				LayoutKind layout = cmd.layout;
				MenuItemId menuItemId = cmd.menuItemId;
				CallerKind caller = cmd.caller;

				// content page 선택
				IContentPage contenPage = _factory.GetContentPage(category, layout);

				// window visibility 에 따라서 분기처리
				if (Tizen.NUI.Window.Instance.IsVisible() == true)
				{
					// The window is already on screen, so the page is told directly that the
					// window has shown. In the hidden branch below, only the window is raised and
					// shown, and OnWindowDidShow is not called there.
					SwitchContentPage(contenPage, showReason, caller, category, layout);
					
					if (_currContentPage != null)
					{
						_currContentPage.OnWindowDidShow();
					}
				}
				else
				{
					SwitchContentPage(contenPage, showReason, caller, category, layout);

					Tizen.NUI.Window.Instance.Raise();
					Tizen.NUI.Window.Instance.Show();
				}
				break;

			case CommandKind.Hide:
				Tizen.NUI.Window.Instance.Hide();
				break;

			case CommandKind.Terminate:
				break;

			case CommandKind.OnWindow:
				break;
		}
		
		_logger.TraceEnd();
	}

	/// <summary>
	/// This handler and OnWindowHide use the current page without a null check, so they expect a
	/// Show command to have set one first.
	/// </summary>
	public void OnWindowShow()
	{
		_logger.TraceBegin();

		_currContentPage.OnWindowDidShow();
		
		_logger.TraceEnd();
	}
	
	public void OnWindowHide()
	{
		_logger.TraceBegin();

		_currContentPage.Hide();
		
		_logger.TraceEnd();
	}

	// display 상황에 따라 root layout 상태를 갱신하는데, 최초1회는 update 하지 않고 만든다.
	private void UpdateRootLayout()
	{
		// On a first launch the root layout gets opacity 0 instead of an update. The [DBG_TEST]
		// error lines only log which branch ran.
		_logger.Error($"[DBG_TEST]: {_sysMgr.IsFirstLaunch()}");
		if (_sysMgr.IsFirstLaunch() == false)
		{
			_logger.Error($"[DBG_TEST]: _rootLayout.UpdateLayout");
			_rootLayout.UpdateLayout();
		}
		else
		{
			_logger.Error($"[DBG_TEST]: _rootLayout.Opacity = 0");
			_rootLayout.Opacity = 0f;
		}
	}
	
	/// <summary>
	/// The old page is hidden and its FLUX layout removed before the new one is attached, so the
	/// root layout holds only one page at a time. The new page processes the show request, which
	/// passes it the shared blur view, before its layout is added and Show is called.
	/// </summary>
	private void SwitchContentPage(IContentPage page, ShowReason showReason, CallerKind caller, CategoryKind category, LayoutKind layout)
	{
		_logger.TraceBegin();
		
		// The same page is reused across categories (for example NumericPad and OptionPadWithColor), so it only
		// re-processes the request instead of being removed and re-added.
		if (page == _currContentPage)
		{
			_currContentPage.ProcessShowRequest(showReason, caller, category, layout, _blurViewWrapper);
			_currContentPage.Show();
		}
		else
		{
			if (_currContentPage != null)
			{
				_currContentPage.Hide();
				_rootLayout.Remove(_currContentPage.GetFluxLayout() as Layout);
			}

			_currContentPage = page;
			_currContentPage.ProcessShowRequest(showReason, caller, category, layout, _blurViewWrapper);

			_rootLayout.Add(_currContentPage.GetFluxLayout() as Layout);
			_currContentPage.Show();
		}
		
		UpdateRootLayout();
		
		_logger.TraceEnd();
	}
	
	#region flux
	/// <summary>
	/// Initializes the FLUX component library, loads the custom color chip table from a JSON file,
	/// and registers the color and card presets under string names.
	/// </summary>
	private void FluxComponentCreate()
	{
        _logger.TraceBegin();

        ComponentEntry.Initialize();

        // color chip, control option
        ColorChipTable.Instance.UpdateColorChipTable(ImagePathUtility.GetFilePath("custom_colochip/CC_Control_Custom_Option_BG.json"));
        ColorPresetManager.RegisterColorPreset("CP_Control_Option", new Commons.Views.ControlOptionColorPreset());
        ColorPresetManager.RegisterColorPreset("CP_Control_Resource_Change_Option", new Commons.Views.ControlOptionResourceChangeColorPreset());
        ColorPresetManager.RegisterColorPreset("CP_Control290", new Commons.Views.DoneButtonColorPreset());
        
        // digit card
        PresetManager.RegisterPreset("C_DigitCard_01", typeof(Views.DigitCardPreset));

        _logger.TraceEnd();
	}

    private void FluxComponentDestroy()
    {
        _logger.TraceBegin();
        ComponentEntry.CleanUp();
        _logger.TraceEnd();
    }
    #endregion
    
    #region window
	/// <summary>
	/// Makes the window transparent, unable to take focus, and a notification-type window at the
	/// base notification level. Pointing mode is turned on for FLUX.
	/// </summary>
	private void ConfigWindow()
	{
		_logger.TraceBegin();

		// FLUX
		UIConfig.SupportPointingMode = UIConfig.PointingMode.Visible;

		// window
		Tizen.NUI.Window wnd = Tizen.NUI.Window.Instance;

		wnd.SetTransparency(true);
		wnd.BackgroundColor = Color.Transparent;

		wnd.SetAcceptFocus(false);
		
		wnd.Title = "VirtualRemoteControl";
		wnd.AddAuxiliaryHint("wm.comp.win.effect.enable", "0");	// close animation
		wnd.AddAuxiliaryHint("wm.policy.win.iconify", "enable");	// enable key home
		wnd.AddAuxiliaryHint("wm.ambient.app.type", "overlay");	// apps privileges in background

		wnd.Type = WindowType.Notification;
		wnd.SetNotificationLevel(Tizen.NUI.NotificationLevel.Base);
		
		_logger.TraceEnd();
	}
	
	/// <summary>
	/// Grabs the four arrow keys and Return with topmost-position grabs. UngrabKeys releases the
	/// same five keys in the same mode, so the two lists have to be kept in step.
	/// </summary>
	private void GrabKeys()
	{
		_logger.TraceBegin();

		TVWindow.GrabKey(Tizen.NUI.Window.Instance, "Up", TVKeyGrabModes.TopmostPositionGrab);
		TVWindow.GrabKey(Tizen.NUI.Window.Instance, "Down", TVKeyGrabModes.TopmostPositionGrab);
		TVWindow.GrabKey(Tizen.NUI.Window.Instance, "Left", TVKeyGrabModes.TopmostPositionGrab);
		TVWindow.GrabKey(Tizen.NUI.Window.Instance, "Right", TVKeyGrabModes.TopmostPositionGrab);
		TVWindow.GrabKey(Tizen.NUI.Window.Instance, "Return", TVKeyGrabModes.TopmostPositionGrab);
		
		_logger.TraceEnd();
	}

	private void UngrabKeys()
	{
		_logger.TraceBegin();

		TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, "Up", TVKeyGrabModes.TopmostPositionGrab);
		TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, "Down", TVKeyGrabModes.TopmostPositionGrab);
		TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, "Left", TVKeyGrabModes.TopmostPositionGrab);
		TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, "Right", TVKeyGrabModes.TopmostPositionGrab);
		TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, "Return", TVKeyGrabModes.TopmostPositionGrab);
		
		_logger.TraceEnd();
	}
	
    /// <summary>
    /// Builds the root layout only once, on the window's default layer, and subscribes to
    /// orientation, UI direction, key and touch events.
    /// </summary>
    private void CreateRootLayout()
    {
        if (_rootLayout == null)
        {
            _rootLayout = new RootLayout(Tizen.NUI.Window.Instance.GetDefaultLayer());
			// rootlayout 을 화면가득 채워서 Y position에 바텀Y값이 제대로 나오게 한다.
			_rootLayout.LayoutParam.ExpandWidthToUIArea = true;

			_rootLayout.LandscapeHandler += OnLandscapeChanged;
			_rootLayout.PortraitHandler += OnPortraitChanged;
			_rootLayout.UIDirectionChangedEvent += OnUIDirectionChanged;
			
			_rootLayout.KeyEvent += OnRootLayoutKeyEvent;
			_rootLayout.TouchEvent += OnRootLayoutTouchEvent;
        }
    }

    /// <summary>
    /// Detaches the root layout from the default layer and clears the field, so a later
    /// CreateRootLayout builds a fresh one.
    /// </summary>
    private void DestroyRootLayout()
    {
        if (_rootLayout != null)
        {
			_rootLayout.TouchEvent -= OnRootLayoutTouchEvent;
			_rootLayout.KeyEvent -= OnRootLayoutKeyEvent;

			_rootLayout.LandscapeHandler -= OnLandscapeChanged;
			_rootLayout.PortraitHandler -= OnPortraitChanged;

			Tizen.NUI.Window.Instance.GetDefaultLayer().Remove(_rootLayout);
			_rootLayout = null;
        }
    }
    
    /// <summary>
    /// High-contrast mode is read only when the wrapper is created. The wrapper is added to the
    /// root layout, so the root layout must already exist.
    /// </summary>
    private void CreateBlurViewWrapper()
    {
	    _blurViewWrapper = new BlurViewWrapper(_svcMgr.SystemInfoManager.IsHighContrast());
	    _rootLayout.Add(_blurViewWrapper);
    }

    private void DestroyBlurViewWrapper()
    {
	    FluxDestroyUtility.DestroyView(ref _blurViewWrapper);
    }

#endregion
    
	#region callbacks
	// eventHandler

	// window event handler
	private void OnLandscapeChanged(object sender, Tizen.NUI.Window.ResizedEventArgs e)
	{
		_logger.Info("00"); // LOGGING
		
		// The orientation is stored in the system info manager before the current page is
		// notified, and the root layout is refreshed last.
		_svcMgr.SystemInfoManager.SetOrientation(ContentPageOrientation.Landscape);
		_currContentPage?.OnOrientationChanged(ContentPageOrientation.Landscape);

		UpdateRootLayout();
	}

	private void OnPortraitChanged(object sender, Tizen.NUI.Window.ResizedEventArgs e)
	{
		_logger.Info("00"); // LOGGING
		_svcMgr.SystemInfoManager.SetOrientation(ContentPageOrientation.Portrait);
		_currContentPage?.OnOrientationChanged(ContentPageOrientation.Portrait);

		UpdateRootLayout();
	}

	private void OnUIDirectionChanged(object sender, FluxView.DirectionChangedEventArgs e)
	{
		_logger.Info($"UIDirection Change, current UIDirection: {SystemProperty.Instance.UIDirection}"); // LOGGING
		_currContentPage?.OnUIDirectionChanged();
	}

	/// <summary>
	/// Only the Up event of the back key has an effect: it hides the window if the window is
	/// visible. Returning true marks every key event as consumed.
	/// </summary>
	private bool OnRootLayoutKeyEvent(object source, View.KeyEventArgs e)
	{
		_logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}");

		string keyCode = e.Key.KeyPressedName;
		var state = e.Key.State;

		if (state == Key.StateType.Down)
		{
			switch (keyCode)
			{
				case "XF86Back":
					break;
			}
		}
		else if (state == Key.StateType.Up)
		{
			if (keyCode == "XF86Back")
			{
				if (Tizen.NUI.Window.Instance.IsVisible() == true)
				{
					Tizen.NUI.Window.Instance.Hide();
				}
			}
		}

		return true;
	}
	
	/// <summary>
	/// A primary-button press anywhere on the root layout feeds a full back key press, Down then
	/// Up, into the window. The 300 ms timer suppresses repeats: taps at 0, 200 and 450 ms send one
	/// key, because each tap restarts the timer and the later two taps find it still running.
	/// </summary>
	private bool OnRootLayoutTouchEvent(object source, View.TouchEventArgs e)
	{
		// 누르면 back key 전송
		if (e.Touch.GetMouseButton(0) == MouseButton.Primary && e.Touch.GetState(0) == PointStateType.Down)
		{
			CreateKeySendTimer();

			// Timer 가 running 상태가 아닌 경우에만 back key 전송
			if (_keySendTimer.IsRunning() == false)
			{
				var key = new Key();
				key.KeyPressedName = "XF86Back";
				key.State = Key.StateType.Down;
				Tizen.NUI.Window.Instance.FeedKey(key);

				key.State = Key.StateType.Up;
				Tizen.NUI.Window.Instance.FeedKey(key);
			}

			_keySendTimer.Start();
		}

		return true;
	}

	private void CreateKeySendTimer()
	{
		if (_keySendTimer == null)
		{
			_keySendTimer = new Timer(300);
			_keySendTimer.Tick += OnKeySendTimerTick;
		}
	}

	/// <summary>
	/// Unsubscribes and disposes the timer, and does nothing if no timer was created.
	/// </summary>
	private void DestroyKeySendTimer()
	{
		if (_keySendTimer != null)
		{
			_keySendTimer.Tick -= OnKeySendTimerTick;
			_keySendTimer.Dispose();
			_keySendTimer = null;
		}
	}

	/// <summary>
	/// Returning false stops the timer after its tick, so IsRunning turns false 300 ms after the
	/// last Start.
	/// </summary>
	private bool OnKeySendTimerTick(object source, Timer.TickEventArgs e)
	{
		return false;
	}
	#endregion
}
