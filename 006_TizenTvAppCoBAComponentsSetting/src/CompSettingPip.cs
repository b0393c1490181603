/*
 * Runs a quick-settings toggle for picture-in-picture, showing one of two elements (off or on)
 * chosen from the config value AVOC_CURR_PIP_PICTURE_MODE. Selecting the toggle flips that value
 * and redraws it. AVOC picture-mode events, PIP_MODE config changes, TV service PIP signals and
 * enable changes all go through UpdateCurrentElement, which refreshes at once and then merges
 * further events until an 800 ms timer fires. With useCache set, elements and listeners are
 * created on the first UpdateByOnShow instead of in the constructor and Run. PipElement supplies
 * the dimmable visuals, PipMenuItem opens the PIP setup page, and PipCommon shows the unavailable
 * notice.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed class CompSettingPip : CompSettingAcceleratorBase, IConfigIntListener, IEnableListener, ITvsSignalListener, ITimer
	{
		public static readonly string CLASS_ID = "s/setting.layer.pip";

		//	wait AVOC change
		static private readonly uint TIMER_UPDATE_DELAY = 800;

		/// <summary>
		/// The numeric values also serve as indexes into Elements, so Elements must list the Off
		/// element first and the On element second.
		/// </summary>
		private enum PipOnOff
		{
			Off = 0,
			On = 1
		};

		/// <summary>
		/// Created in Run; UpdateCurrentElement and OnTimer use it to throttle refreshes.
		/// </summary>
		private CSTimer updateTimer = null;
		/// <summary>
		/// True from an immediate refresh until OnTimer runs.
		/// </summary>
		private bool timerInProgress = false;
		/// <summary>
		/// Set when an event arrives while the timer is running, so that OnTimer performs one
		/// deferred refresh.
		/// </summary>
		private bool updateRequested = false;

		public CompSettingPip(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			// With caching on, the elements are built in UpdateByOnShow instead.
			if(!useCache)
			{
				Elements = new Element[] {
										new PipElement(this, ResourcePip.UIType.Off, settingEnable),
										new PipElement(this, ResourcePip.UIType.On, settingEnable)
									};

				// The enum converts to index 0 or 1; for example, a config value of 0 selects
				// Elements[0], the Off element.
				PipOnOff onOff = CurrentPipStatus();
				CurrentElement = Elements[Convert.ToInt32(onOff)];
			}
		}

		public override void UpdateByOnShow()
		{
			FSLogger.DebugC("UpdateByOnShow");

			if(useCache)
			{
				// Cached components skip registration in Run, so the listeners are attached here
				// on first show.
				RegisterUpdateHandler();

				Elements = new Element[] {
										new PipElement(this, ResourcePip.UIType.Off, settingEnable),
										new PipElement(this, ResourcePip.UIType.On, settingEnable)
									};
			}

			UpdateCurrentElement();

			// Clearing the flag makes OnExit unregister the handlers and lets OnSelected toggle.
			useCache = false;

			base.UpdateByOnShow();
		}

		~CompSettingPip()
		{
		}

		public override void Run(int syncCount = 0)
		{
			base.Run(syncCount);

			try
			{
				updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
				updateTimer.SetHandler(this);
			}
			catch(Exception e) {
				FSLogger.ErrorC("Can't create timer %s1", e.Message);
			}

			// Skipped when caching, because UpdateByOnShow registers the handlers instead.
			if(!useCache)
			{
				RegisterUpdateHandler();
			}
		}

		public override void OnExit()
		{
			base.OnExit();

			// Unregisters only when the handlers were registered, either in Run or in
			// UpdateByOnShow, which clears useCache.
			if(!useCache)
			{
				UnregisterUpdateHandler();
			}
		}

		public override void OnFocused(Element element)
		{
			base.OnFocused(element);

			// While the item is focused, changes to the current PIP picture mode are not observed;
			// OnUnfocused registers the listener again.
			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.AVOC_CURR_PIP_PICTURE_MODE, this);
		}

		public override void OnUnfocused(Element element)
		{
			base.OnUnfocused(element);

			FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.AVOC_CURR_PIP_PICTURE_MODE, this);
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompSettingPip(parent, instanceId);
		}

		public override bool WantToMaintainLastFocus()
		{
			return CheckMenuReturnType("pip-shortcuts");
		}

		public override string VoiceSelectCommandSid()
		{
			return "COM_SID_PIP";
		}

		public override void OnSelected(Element element)
		{
			base.OnSelected(element);

			// Returns true after showing the not-available message when the menu is disabled, and
			// that ends the selection without toggling.
			if(PipCommon.ShowDisableInfomation())
			{
				return;
			}

			if(useCache)
			{
				return;
			}

			TogglePipOnOff();

			// Reads the value back from config instead of assuming the write took effect.
			CurrentElement = Elements[Convert.ToInt32(CurrentPipStatus())];
			UpdateItem();

			KPIManager.SendSelect(this);
		}

		public override string AcceleratorInfo()
		{
			// Enum ToString gives "PP_Off" or "PP_On".
			return "PP_" + CurrentPipStatus();
		}

		private void RegisterUpdateHandler()
		{
			Avocd.PictureModeChanged += OnAvocPictureModeChanged;
			FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.PIP_MODE, this);
			Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.PipModeChanged, this);
			Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PIP_MENU_ID, this);
		}

		private void UnregisterUpdateHandler()
		{
			Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.PIP_MODE, this);
			Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.PipModeChanged, this);
			Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PIP_MENU_ID, this);
		}

		public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
		{
			string fmt = "CompSettingPip OnCommonConfigChanged key : %s1 /changedValue: %d1";
			string keyName = FSLogger.GetEnumName(key);
			FSLogger.DebugC(fmt, changedValue, keyName);
			UpdateCurrentElement();
		}

		public void OnTvsSignalReceived(SignalType signal)
		{
			FSLogger.DebugC("OnTvsSignalReceived signal: %s1",
								FSLogger.GetEnumName(signal));

			if(signal != SignalType.PipModeChanged)
			{
				return;
			}

			UpdateCurrentElement();
		}

		private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
		{
			FSLogger.DebugC("CompSettingPip OnAvocPictureModeChanged");
			UpdateCurrentElement();
		}

		private void UpdateCurrentElement()
		{
			// In standby, or when quick settings are not shown, the event is dropped rather than
			// deferred.
			if(IsStandByMode())
			{
				FSLogger.DebugC("CompSettingPip Skip update stand by powerstate");
				return;
			}

			if(!CompSettingCommon.QuickSettingShowState())
			{
				return;
			}

			FSLogger.DebugC("timerInProgress:%s1", timerInProgress ? "T" : "F");
			// The first event refreshes at once and starts the timer. Later events in that window
			// restart the timer and mark a pending refresh, which OnTimer runs once. For example,
			// events at 0 ms and 300 ms give one refresh at 0 ms and one more when the restarted
			// 800 ms timer expires.
			if(timerInProgress)
			{
				updateRequested = true;
				updateTimer.Stop(true);
				updateTimer.Start();
			}
			else
			{
				updateTimer.Start();
				timerInProgress = true;
				UpdateAsync();
			}
		}

		private void UpdateAsync()
		{
			CurrentElement = Elements[Convert.ToInt32(CurrentPipStatus())];
			UpdateItem();
			UpdateEnable();
		}

		private PipOnOff CurrentPipStatus()
		{
			// Only 0 counts as Off; any other value, such as 2, maps to On.
			int curr = 0;
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.AVOC_CURR_PIP_PICTURE_MODE, out curr);

			FSLogger.DebugC("pipOnOff: %d1", curr);
			if(curr == (int)PipOnOff.Off)
			{
				return PipOnOff.Off;
			}

			return PipOnOff.On;
		}

		private void TogglePipOnOff()
		{
			PipOnOff currOnOff;

			currOnOff = CurrentPipStatus();
			if(currOnOff == PipOnOff.Off)
			{
				currOnOff = PipOnOff.On;
			}
			else
			{
				currOnOff = PipOnOff.Off;
			}

			FSLogger.DebugC("Set pipOnOff: %s1",
								FSLogger.GetEnumName(currOnOff));
			// Writes 0 or 1; OnSelected then reads the value back to pick the element.
			FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.AVOC_CURR_PIP_PICTURE_MODE, Convert.ToInt32(currOnOff));
		}

		public override void UpdateEnable()
		{
			// Recomputes the cached enable flag before reading it back, so the element shows the
			// current state.
			Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.PIP_MENU_ID);

			bool curr;
			Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.PIP_MENU_ID, out curr);
			SetEnableStatus(curr);
		}

		public void OnChange(string key, bool changedValue)
		{
			FSLogger.DebugC("key: %s1, changedValue: %s2",
								key,
								changedValue ? "T" : "F");

			// Applies the new enable state directly, without going through the timer.
			SetEnableStatus(changedValue);
		}

		public bool OnTimer()
		{
			FSLogger.DebugC("OnTimer");
			// Runs the pending refresh under the inherited autoLock. With no pending request, the
			// timer only clears the in-progress flag.
			if(updateRequested)
			{
				lock(autoLock)
				{
					UpdateAsync();
				}
				updateRequested = false;
			}
			timerInProgress = false;
			return false;
		}
	}

	//	element for "refresh and update"
	internal sealed class PipElement : SettingAcceleratorElementBase
	{
		/// <summary>
		/// A disabled element starts dimmed; the flag feeds the UI data built in Update.
		/// </summary>
		public PipElement(Component parent, ResourcePip.UIType type, bool enable) : base(parent)
		{
			Menu = new List<MenuItem>();
			Menu.Add(new PipMenuItem(this, enable));

			uiType = type;
			flagDim = !enable;
		}

		public override void Update()
		{
			UIJson = ResourcePip.Data(uiType, flagDim);

			base.Update();
		}

		public override void UpdateEnable(bool enable)
		{
			// The new dim state reaches UIJson only at the next Update call.
			UpdateMenu(enable);
			flagDim = !enable;
		}

		private ResourcePip.UIType uiType;
		private bool flagDim = false;
	}

	public sealed class PipMenuItem : CompSettingMenuBase
	{
		private Element parent;

		public PipMenuItem(Element parent, bool enable)
		{
			this.parent = parent;
			ID = "PipSetting";
			Enable = true;
		}

		public override void Update()
		{
			Title = ResourcePip.Text(ResourcePip.TextType.PipSetup);
		}

		public override string VoiceMenuCommandSid()
		{
			return "TV_SID_PIP_SETUP";
		}

		public override void OnSelected()
		{
			base.OnSelected();
			KPIManager.SendMenuSelect(this, parent);

			// Opens the pip-shortcuts settings page regardless of the enable state.
			CompSettingCommon.LaunchSettingApp("pip-shortcuts", CompSettingCommon.RelocateType.Below, false, false);
		}
	}

	public sealed class PipCommon
	{
		/// <summary>
		/// Returns false when the menu is enabled or the enable query fails, so callers go on.
		/// Otherwise it shows a message box with a single OK button and returns true.
		/// </summary>
		public static bool ShowDisableInfomation()
		{
			bool flag;

			if(!Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.PIP_MENU_ID, out flag))
			{
				FSLogger.ErrorC("CompSettingEnableChecker.FlagMenuEnable return false");

				return false;
			}
			else if(flag)
			{
				return false;
			}

			List<MessageBox.Button> bList = new List<MessageBox.Button>() {
				new MessageBox.Button(ResourcePip.Text(ResourcePip.TextType.Ok), null),
			};
			string text = ResourcePip.Text(ResourcePip.TextType.PipIsNotAvaliable);

			CompSettingCommon.ShowMessageBox(text, bList, null);

			return true;
		}
	}
}
