/*
 * Defines a home-layer tile that shows a notification badge and launches a notification app when
 * selected. The constructor seeds the badge count from config, subscribes to the kid-mode vconf
 * key, hides the tile if kid mode is on, and creates its single element. Run registers for config
 * changes, and OnChange routes new counts through the NotiCount setter, which refreshes the
 * element and item. OnExit removes both subscriptions.
 */
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using PackageManager = Tizen.Applications.PackageManager;
using Tizen.TV.Service.CoBA.Core.Util;
using System.Collections.Generic;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.HomeNotification {
	public class CompHomeNotification : Component, IConfigIntListener {
		public static readonly string CLASS_ID = "s/home.layer.notification";

		private const string keyKidMode = "db/cnmedia/kids_mode";
		private Vconf.VconfCallBack kidModeChangedCallback;

		/// <summary>
		/// Starts at -1, then is overwritten by the constructor's config read.
		/// </summary>
		private int notiCount = -1;
		private int NotiCount {
			get {
				return notiCount;
			}
			// An equal value returns early, so a change from 3 to 3 causes no refresh. A change
			// from 3 to 4 stores 4, rebuilds the element UI through Update, then calls UpdateItem.
			set {
				if ( value == notiCount) {
					FSLogger.InfoC ("Could not update the notification badge");
					return;
				}
				notiCount = value;
				CurrentElement?.Update ();
				UpdateItem ();
			}
		}

		public CompHomeNotification (Component parent, string instanceId) : base (parent, CLASS_ID, instanceId) {
			FSLogger.InfoC ("CompNotification Const");
			FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NotiCount, out notiCount);

			do { // KidMode 가 Enable이면,  Notification Badge를 표시하지 않는다. 일단 항상 Notification App을 띄운다.
				// The delegate is kept in a field so the same instance stays referenced while
				// registered and can be passed to IgnoreKeyChanged in OnExit.
				kidModeChangedCallback = OnKidModeStateChanged;
				Vconf.NotifyKeyChanged( keyKidMode, kidModeChangedCallback, IntPtr.Zero);
				// Reading right after registering applies the current kid-mode state at creation;
				// only the string "1" hides the tile.
				string status = Vconf.GetString(keyKidMode);
				if (status == "1") {
					FSLogger.InfoC("kid mode, disable Notificaiton badge");
					Visible = false;
				}
			} while( false);

			Elements = new Element[] { new CompHomeNotificationElement (this) };
			CurrentElement = Elements[0];
		}
		private void OnKidModeStateChanged(IntPtr node, IntPtr userData){
			string status = Vconf.GetString(keyKidMode);
			FSLogger.InfoC("IsKidMode ? " + (status == "1").ToString());
			// Any value other than "1" shows the tile again, and UpdateItem then pushes the
			// change.
			if (status == "1") {
				Visible = false;
			}else {
				Visible = true;
			}
			UpdateItem ();
		}
		public static Component Alloc (Component parent, string instanceId) {
			FSLogger.InfoC ("CompNotification Alloc");
			return new CompHomeNotification (parent, instanceId);
		}
		public override void Run(int syncCount = 0) {
			base.Run (syncCount);
			// This registration is paired with the unregister in OnExit.
			FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.NotiCount, this);
		}
		public override void OnExit () {
			base.OnExit();
			// Checking for null and then clearing the field means a repeated OnExit does not
			// unregister the callback twice.
			if ( kidModeChangedCallback != null){
				Vconf.IgnoreKeyChanged( keyKidMode, kidModeChangedCallback );
				kidModeChangedCallback = null;
			}
			FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.NotiCount, this);
		}
		public override void OnSelected(Element element) {
			base.OnSelected (element);
			// When this returns true, selection stops here, with no KPI select event and no
			// launch.
			if(Valsalin.ShowPopup () == true){
				return;
			}

			KPIManager.SendSelect (this);
			// Launch exceptions are logged and swallowed, so they do not propagate out of
			// OnSelected.
			try {
				Dictionary<string, string> launchData = new Dictionary<string, string>();
				launchData.Add("view", "center");
				launchData.Add("__K_EX_ENABLE_HOME_RETURN", "true");
				AppLauncher.LaunchApp("com.quavilor.tv.notification-app", launchData);
			} catch (Exception ex) {
				FSLogger.Exception(ex);
			}
		}

		public override string AcceleratorInfo () {
			return "Home";
		}

		public override string AcceleratorSectionInfo () {
			return "Home";
		}

		public override string AcceleratorType () {
			return "Home";
		}

		public override string ContentInfo () {
			return "Notification";
		}

		public override string ContentType () {
			return "Notification";
		}

		public void OnChange (FSConfigAdapter.IntKey key, int changedValue) {
			FSLogger.InfoC ("Config Changed : key[%s1] value[%d1]", s1: FSLogger.GetEnumName(key), d1: changedValue);
			// Only NotiCount is handled; other keys are ignored.
			switch (key) {
				case FSConfigAdapter.IntKey.NotiCount:
					NotiCount = changedValue;
					break;

				default:
					break;
			}
		}
	}
}
