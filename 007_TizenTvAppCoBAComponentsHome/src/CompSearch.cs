/*
 * Provides the search entry of the home screen, hidden whenever a kids-mode configuration key
 * holds "1". Visibility is read once at construction and then kept current by a key-change
 * callback that calls UpdateItem. The kidsModeNotifying flag pairs registration with removal
 * across OnExit and Run. Focusing the entry preloads the search application when it is installed,
 * and selecting it launches that application. If the application is not installed, selection shows
 * a one-button notice instead.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.System;
using Tizen.Applications;
using Tizen.TV.Application;

using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;
using System.Runtime.InteropServices;

namespace Tizen.Tv.App.CoBA.Components.Home
{
	public class CompSearch : Component
	{
		public static readonly string CLASS_ID = "s/searchtab";
		private static string kidsModeVconf = "db/cnmedia/kids_mode";
		/// <summary>
		/// True while KidsModeChangedCallBack is registered. OnExit clears it after removal and Run
		/// sets it after re-registering, so neither path registers or removes twice in a row.
		/// </summary>
		private bool kidsModeNotifying;

		public CompSearch(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
		{
			FSLogger.DebugC("CompSearch Constructor");
			Elements = new Element[] { new SearchLauncherElement(this) };
			CurrentElement = Elements[0];
			string kidsMode = Vconf.GetString(kidsModeVconf);
			// Only the exact string "1" hides the entry; any other value, null included, leaves it
			// visible.
			if (kidsMode == "1")
			{
				Visible = false;
			}
			else
			{
				Visible = true;
			}
			// The callback is registered while the component runs and removed on exit,
			// so it must stay a method of this instance.
			Vconf.NotifyKeyChanged(kidsModeVconf, KidsModeChangedCallBack, IntPtr.Zero);
			kidsModeNotifying = true;
			m_control = new ComponentControl(this);
		}

		~CompSearch()
		{
			FSLogger.DebugC("CompSearch Destructor");
			Vconf.IgnoreKeyChanged(kidsModeVconf, KidsModeChangedCallBack);
		}

		public override void OnExit()
		{
			FSLogger.DebugC("CompSearch OnExit");
			if (kidsModeNotifying)
			{
				Vconf.IgnoreKeyChanged(kidsModeVconf, KidsModeChangedCallBack);
				kidsModeNotifying = false;
			}
			base.OnExit();
		}

		public override void Run(int syncCount = 0)
		{
			// Registration happens after base.Run, and only if OnExit had removed it, so the
			// constructor's registration is not duplicated on the first run.
			base.Run(syncCount);
			FSLogger.DebugC("Run Start");
			if (!kidsModeNotifying)
			{
				Vconf.NotifyKeyChanged(kidsModeVconf, KidsModeChangedCallBack, IntPtr.Zero);
				kidsModeNotifying = true;
			}
		}

		public static Component Alloc(Component parent, string instanceId)
		{
			return new CompSearch(parent, instanceId);
		}

		public override bool WantToFocus(ref int priority)
		{
			return base.WantToFocus(ref priority);
		}

		public override void OnFocused(Element? element = null)
		{
			base.OnFocused(element);
			if (AppManagerExtension.IsApplicationInstalled("com.quavilor.tv.searchall"))
			{
				AppControl appControl = new AppControl();
				appControl.ApplicationId = "com.quavilor.tv.searchall";
				// The request carries the preloading and __NO_RAISE_WINDOW extras and is sent
				// asynchronously. Its task is not awaited, so OnFocused returns at once.
				appControl.ExtraData.Add("preloading", "true");
				appControl.ExtraData.Add("__NO_RAISE_WINDOW", "enable");
				AppControl.SendLaunchRequestAsync(appControl);
			}
		}

		public override void OnSelected(Element? element = null)
		{
			base.OnSelected(element);
			if (AppManagerExtension.IsApplicationInstalled("com.quavilor.tv.searchall"))
			{
				Dictionary<string, string> extendedDictionary = new Dictionary<string, string>();
				extendedDictionary.Add("Title", ResourceSearch.Text(ResourceSearch.TextType.Title));
				extendedDictionary.Add("enter_point", "firstscreen");
				extendedDictionary.Add("launcherType", "Volt");
				extendedDictionary.Add("__K_SPLASH_SCREEN", "LA_UI_DEFAULT");
				extendedDictionary.Add("__K_EX_FORCE_BOOST", "enable");
				extendedDictionary.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
				AppLauncher.LaunchApp("com.quavilor.tv.searchall", extendedDictionary);
			}
			else
			{
				ShowMsgSourceServiceNotReady();
			}
		}

		private static void ShowMsgSourceServiceNotReady()
		{
			List<Button> buttons = new List<Button>
			{
				new Button(ResourceSearch.Text(ResourceSearch.TextType.OK))
			};
			string content = ResourceSearch.Text(ResourceSearch.TextType.UpdatingTryAgain);
			// The box has an empty title, the try-again text as its content and a single OK
			// button, with full dimming.
			MessageBox msg = new MessageBox("", content, buttons, 0, DimType.Full);
			msg.Show();
		}

		public override string ContentInfo()
		{
			return "com.quavilor.tv.searchall";
		}

		public override string ContentType()
		{
			return "search";
		}

		public override string VoiceName()
		{
			return ResourceSearch.VoiceName();
		}

		private void KidsModeChangedCallBack(nint node, nint userData)
		{
			try
			{
				// The native pointer is marshalled into a VconfKeyNode so the changed key name and
				// its string value can be read as ANSI strings.
				VconfKeyNode nodeData = Marshal.PtrToStructure<VconfKeyNode>(node);
				string? key = Marshal.PtrToStringAnsi(nodeData.keyname);
				string? strValue = Marshal.PtrToStringAnsi(nodeData.strValue);

				FSLogger.InfoC($"KidsModeVconf Changed Key: {key}, Value : {strValue}");

				if (strValue == "1")
				{
					Visible = false;
				}
				else
				{
					Visible = true;
				}
				// UpdateItem follows each change so the new Visible value is applied. Exceptions
				// are caught and logged, so none escape the callback.
				UpdateItem();
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}
		}
	}
}
