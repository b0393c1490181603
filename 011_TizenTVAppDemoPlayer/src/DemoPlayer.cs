/*
 * Demo player application on Tizen NUI/FLUX. Main creates the single instance and runs its
 * lifecycle. OnCreate registers the exit handler and initialises the app manager, config keys and
 * app context manager. OnAppControlReceived reads launch extras to pick the content folder and
 * mode before asking the app manager to prepare content. Pausing, terminate requests and factory
 * stop all end the app by sending the exit event, whose handler stops playback and calls Exit on
 * the stored instance.
 */
using DemoTextResources;
using System;
using System.Globalization;
using Tizen.NUI;
using Tizen.System;
using Tizen.TV.FLUX.Component;
using Tizen.Applications;
using static Tizen.TV.App.DemoPlayer.DemoCommon;

namespace Tizen.TV.App.DemoPlayer
{
    class DemoPlayer : Tizen.TV.FLUX.FluxApplication
    {
		private static DemoPlayer DemoPlayerInstance = null;
		private static DemoAppManager AppManager = new DemoAppManager();

		public DemoPlayer() : base(NUIApplication.WindowMode.Opaque)
		{
		}

		protected override void OnCreate()
		{
			DemoLog.Info();
			try
			{
				base.OnCreate();
				ComponentEntry.Initialize();
				DemoEventManager.Initialize();
				// The handler is registered before the app manager is initialised, so exit events
				// sent from later steps reach it.
				DemoEventManager.AddEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, OnExitDemoPlayer);
				AppManager.Initialize();
				DemoConfig.RegisterVconfKey();
				Interop.DemoAppContextManager.InitAppContextManager();
			}
			catch (global::System.Exception e)
			{
				DemoLog.Error($"OnCreate : [{e.Message}]");
			}
		}

		protected override void OnAppControlReceived(Tizen.Applications.AppControlReceivedEventArgs e)
		{
			try
			{
				base.OnAppControlReceived(e);
				DemoLog.Info($"Demo Player is launched by {e.ReceivedAppControl.CallerApplicationId}");

				var extra = ((AppControl)e.ReceivedAppControl).ExtraData;

				// A launch without extra data prepares no content.
				if (extra == null) { return; } ;

				string strValue;

				ENDEMO_FOLDER_TYPE folderType = ENDEMO_FOLDER_TYPE.DEMO_CONTENTS_IN_INTERNAL;

				// The second TryGet runs only when the first test fails and overwrites strValue.
				// Either match ends the app without preparing content.
				if ((extra.TryGet("terminate_demo_player", out strValue) && (strValue.CompareTo("true") == 0)) ||
					extra.TryGet("mode", out strValue) && strValue.CompareTo("factory_stop") == 0)
				{
					DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
					return;
				}

				// Unrecognised folder values keep the internal-folder default.
				if (extra.TryGet("demo_content_folder", out strValue))
				{
					DemoLog.Info(strValue);
					if (strValue.CompareTo("demo_content_in_usb") == 0)
					{
						folderType = ENDEMO_FOLDER_TYPE.DEMO_CONTENTS_IN_USB;
					}
					else if (strValue.CompareTo("demo_content_in_internal") == 0)
					{
						folderType = ENDEMO_FOLDER_TYPE.DEMO_CONTENTS_IN_INTERNAL;
					}
				}

				if (extra.TryGet("demo_player_mode", out strValue))
				{
					if(strValue.CompareTo("folder_contents_player") == 0)
					{
						DemoConfig.SetConfigInt(INTERNAL_DEMO_MENU_TYPE, 0); // setting menu path to 0
					}
				}
				AppManager.PrepareDemoContent(folderType);
			}
			catch (global::System.Exception err)
			{
				DemoLog.Error($"OnAppControlReceived : [{err.Message}]");
			}
		}

		protected override void OnPause()
		{
			DemoLog.Info();
			base.OnPause();
			AppManager.StopPlayback();
			// Pausing does not just suspend; it also ends the app through the exit handler.
			DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER, null);
		}

		protected override void OnResume()
		{
			DemoLog.Info();
			base.OnResume();
			DemoUtil.SetMenuItems(bDisable: true);
			// Playback is not started while a panel rotation is in progress.
			if (!DemoAutoRotation.GetInstance().PanelRotating)
				AppManager.PlayDemoContent();
		}

		protected override void OnTerminate()
		{
			DemoLog.Info();
			try
			{
				ComponentEntry.CleanUp();

				DemoUtil.SetMenuItems(bDisable: false);
				DemoConfig.SetConfigInt(DEMO_RELAUNCH_TIMER, 1);
				DemoWindowManager.GetInstance().HideWindow();

				Interop.DemoAppContextManager.DestroyAppContextManager();
				AppManager.Destroy();
				base.OnTerminate();
			}
			catch (global::System.Exception e)
			{
				DemoLog.Error($"OnTerminate : [{e.Message}]");
			}
		}

		protected override void OnLowMemory(Tizen.Applications.LowMemoryEventArgs e)
		{
			DemoLog.Info();
			base.OnLowMemory(e);
		}

		protected override void OnLocaleChanged(Tizen.Applications.LocaleChangedEventArgs e)
		{
			DemoLog.Info();
			base.OnLocaleChanged(e);

			try
			{
				// An unknown locale name makes the CultureInfo constructor throw, which falls back
				// to en-US below.
				DemoTextResources.TextResources.DemoResources.Culture = new CultureInfo(e.Locale);
			}
			catch (global::System.Exception err)
			{
				DemoLog.Error($"Failed to change language  error: [{err.Message}]");
				DemoTextResources.TextResources.DemoResources.Culture = new CultureInfo("en-US");
			}
		}

		///A custom OnExitDemoPlayer Event
		private static void OnExitDemoPlayer(DEMO_EVENT_ID eventID, object eventData)
		{
			// Unregisters itself and the key-down handler, then stops playback. Exit is skipped
			// when no instance has been stored.
			DemoLog.Info();
			DemoEventManager.RemoveEvent(DEMO_EVENT_ID.DEMO_EVENT_EXIT_DEMO_PLAYER);
			DemoEventManager.RemoveEvent(DEMO_EVENT_ID.DEMO_EVENT_WINDOW_KEYDOWN);

			AppManager.StopPlayback();
			DemoPlayerInstance?.Exit();
		}
		private static void Main(string[] args)
		{
			DemoLog.Info();
			try
			{
				DemoPlayerInstance = new DemoPlayer();
				// Run returns only when the main loop ends, after which the instance is disposed.
				DemoPlayerInstance.Run(args);
				DemoPlayerInstance.Dispose();
			}
			catch (global::System.Exception e)
			{
				DemoLog.Error($"Main : [{e.Message}]");
			}
		}
	}
}
