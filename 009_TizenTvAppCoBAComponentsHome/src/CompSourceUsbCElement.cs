/*
 * USB-C source element that refreshes its icon path before running the shared source-state update,
 * reports one app ID of interest, and creates a current-source monitor once the base class has
 * registered its events.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    class CompSourceUsbCElement : CompSourceElementBase
    {
        public CompSourceUsbCElement(Entity entity) : base(entity, true) {}

        public override bool Update(CurrentSourceState currentSourceState)
        {
            // The icon path is set before the base update runs, and the base result is returned
            // unchanged.
            UpdateIconPath();
            return base.Update(currentSourceState);
        }

        public override List<string> GetInterestAPPIDs()
        {
            // A new single-entry list is built on every call.
            return new List<string>{
                "org.tizen.tv-viewer"
            };
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor(null);
        }
    }
}
