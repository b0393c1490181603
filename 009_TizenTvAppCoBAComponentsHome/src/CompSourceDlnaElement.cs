/*
 * DLNA source element that watches three media-content apps; updates go through the base
 * three-argument overload, and event registration adds a current-source monitor.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal class CompSourceDlnaElement : CompSourceElementBase
    {
        public CompSourceDlnaElement(Entity entity) : base(entity, true) { }
        /// <summary>
        /// Passes true for both flags and does no icon refresh before the call.
        /// </summary>
        public override bool Update(CurrentSourceState currentSourceState) => Update(currentSourceState, true, true);
        public override List<string> GetInterestAPPIDs() => new List<string> {
                "com.quavilor.tv.mycontents", "org.tizen.mycontent-photo-player-tv", "org.tizen.mycontent-video-player-tv"};
        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor();
        }
    }
}
