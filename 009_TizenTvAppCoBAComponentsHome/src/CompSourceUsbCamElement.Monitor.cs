using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    partial class CompSourceUsbCamElement : CompSourceElementBase
    {
        // The same constructor is in the class's other file:
        // public CompSourceUsbCamElement(Entity entity) : base(entity, true) {}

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
