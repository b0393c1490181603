using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    class CompSourceUsbCamElement : CompSourceElementBase
    {
        public CompSourceUsbCamElement(Entity entity) : base(entity, true) {}

        /// <summary>
        /// A new single-entry list per call, so callers may change it freely.
        /// </summary>
        public override List<string> GetInterestAPPIDs()
        {
            return new List<string>{
                "com.quavilor.tv.UsbCameraApp"
            };
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();
            // Created after base registration.
            CreateCurrentSourceMonitor(null);
        }
    }
}
