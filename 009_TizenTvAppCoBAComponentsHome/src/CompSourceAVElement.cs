/*
 * Source-list element for the AV input that refreshes its icon path before each base update, lists
 * one app ID of interest, and starts a current-source monitor after the base event registration.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.System.Hdmicec;
using Tizen.TV.Service.SourceList;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    class CompSourceAVElement : CompSourceElementBase
    {
        public CompSourceAVElement(Entity entity) : base(entity, true)
        {

        }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            // The icon path is refreshed first; the base update's result is returned unchanged.
            UpdateIconPath();
            return base.Update(currentSourceState);
        }

        public override List<string> GetInterestAPPIDs()
        {
            return new List<string> {"org.tizen.tv-viewer"};
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();

            // Runs after the base registration, with a null argument.
            CreateCurrentSourceMonitor(null);
        }
    }
}
