/*
 * Source element tied to the tv-viewer app: each update refreshes the icon path and then defers to
 * the base update, and event registration adds a current-source monitor.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.SourceList;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceComponentElement : CompSourceElementBase
    {
        public CompSourceComponentElement(Entity entity) : base(entity, true) { }
        public override bool Update(CurrentSourceState currentSourceState)
        {
            UpdateIconPath();
            return base.Update(currentSourceState);
        }
        /// <summary>
        /// Builds a new single-entry list on every call.
        /// </summary>
        public override List<string> GetInterestAPPIDs() => new List<string> { "org.tizen.tv-viewer" };
        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor();
        }
    }
}
