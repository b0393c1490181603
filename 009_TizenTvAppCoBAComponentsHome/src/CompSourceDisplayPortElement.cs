/*
 * DisplayPort source element with the same flow as the other source elements here: icon path
 * refresh, then base update, then a current-source monitor once base event registration is done.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceDisplayPortElement : CompSourceElementBase
    {
        public CompSourceDisplayPortElement(Entity entity) : base(entity, true) { }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            UpdateIconPath();
            // Returns the base result unchanged.
            return base.Update(currentSourceState);
        }
        public override List<string> GetInterestAPPIDs() => new List<string> { "org.tizen.tv-viewer" };
        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor();
        }
    }
}
