/*
 * Builds the badge UI: each Update rereads the count from config instead of using the component's
 * cached value, then passes it to the resource library's JSON builder.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using R = ResourceHomeNotification;

namespace Tizen.Tv.App.CoBA.Components.HomeNotification {
	public class CompHomeNotificationElement : Element {
		public CompHomeNotificationElement (Entity parent) : base (parent) {
			FSLogger.DebugC ("CompNotificationElement C");
		}

		public override void Update () {
			FSLogger.InfoC ("CompNotificationElement Update");
			int notiCount = -1;
			bool getConfig = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NotiCount, out notiCount);
			UIJson = R.CreateNotificationUIJsonData (notiCount);
		}
	}
}
