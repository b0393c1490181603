/*
 * USB source element that reports the app IDs it is interested in and, when events are registered,
 * creates a current-source monitor after the base class's own registration.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    partial class CompSourceUsbElement : CompSourceElementBase
    {
        // The same constructor is in the class's other file:
        // public CompSourceUsbElement(Entity entity) : base(entity, true) {}

        public override List<string> GetInterestAPPIDs()
        {
            // These four app IDs are returned in a new list on every call.
            return new List<string>{
                "com.quavilor.tv.mycontents",
                "org.tizen.mycontent-photo-player-tv",
                "org.tizen.mycontent-video-player-tv",
                "org.tizen.pvrplayer"
            };
        }

        public override void RegisterEvent()
        {
            // Base registration completes before the monitor is created with a null argument.
            base.RegisterEvent();
            CreateCurrentSourceMonitor(null);
        }
    }
}
