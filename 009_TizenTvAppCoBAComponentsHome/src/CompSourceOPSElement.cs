/*
 * Source element that refreshes its icon path on each current-source update, reports one
 * application ID of interest and adds a current-source monitor after base event registration.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceOPSElement : CompSourceElementBase
    {
        public CompSourceOPSElement(Tizen.TV.Service.CoBA.BPI.Entity entity) : base(entity, true)
        {

        }

        /// <summary>
        /// The icon path is refreshed before delegating, and the base result is returned unchanged.
        /// </summary>
        public override bool Update(CurrentSourceState currentSourceState)
        {
            UpdateIconPath();
            return base.Update(currentSourceState);
        }

        public override List<string> GetInterestAPPIDs()
        {
            return new List<string>()
            {
                "org.tizen.tv-viewer"
            };
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor();
        }
    }
}
