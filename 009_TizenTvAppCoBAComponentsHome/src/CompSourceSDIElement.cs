/*
 * Source element that refreshes its icon path before each base update, reports one application ID
 * of interest and creates a current-source monitor once base registration has run.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceSDIElement : CompSourceElementBase
    {
        public CompSourceSDIElement(Tizen.TV.Service.CoBA.BPI.Entity entity) : base(entity, true)
        {

        }

        /// <summary>
        /// The icon path is updated first, and whatever the base update returns is passed back as
        /// is.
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
