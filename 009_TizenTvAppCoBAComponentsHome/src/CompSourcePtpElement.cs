/*
 * Source element that reports three application IDs of interest and adds a current-source monitor
 * after base event registration, while updates stay with the base class.
 */
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourcePtpElement : CompSourceElementBase
    {
        public CompSourcePtpElement(Tizen.TV.Service.CoBA.BPI.Entity entity) : base(entity, true)
        {
        }

        public override List<string> GetInterestAPPIDs()
        {
            // Each call builds a new list, so a caller's changes never reach other callers.
            return new List<string>() {
                "com.quavilor.tv.mycontents",
                "org.tizen.mycontent-photo-player-tv",
                "org.tizen.mycontent-video-player-tv"
            };
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor();
        }
    }
}
