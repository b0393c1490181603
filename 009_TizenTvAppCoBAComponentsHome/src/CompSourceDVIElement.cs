/*
 * DVI source element that watches the tv-viewer app: each update refreshes the icon path before
 * the base update, and event registration adds a current-source monitor.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.SourceList;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using static Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceDVIElement : CompSourceElementBase
    {
        public CompSourceDVIElement(Entity entity) : base(entity, true) { }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            UpdateIconPath();
            return base.Update(currentSourceState);
        }
        public override List<string> GetInterestAPPIDs() => new List<string> { "org.tizen.tv-viewer" };
        public override void RegisterEvent()
        {
            base.RegisterEvent();
            // Runs only after the base registration has completed.
            CreateCurrentSourceMonitor();
        }
    }
}
