/*
 * Defines a context-menu entry that launches the PVR recorder app with a payload from the supplied
 * delegate. Its title is the fixed text "HDD Format" rather than a localized ResourceSource title.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class ManualHddFormatMenuItem : SourceMenuItemBase
    {
        public DelegateGetPayloadForHddFormat Handler { get; set; }

        public ManualHddFormatMenuItem(DelegateGetPayloadForHddFormat handler)
        {
            this.ID = "HDDFormat";
            SourceMenuType = SourceMenuCreator.MenuItemType.HDDFormat;
            Handler = handler;
            Update();
        }

        public override void OnSelected()
        {
            // Selection is logged at error level before the base selection step runs.
            FSLogger.Error("HDD Format menu selected");
            base.OnSelected();
            Dictionary<string, string> payload;
            Handler(out payload);
            AppLauncher.LaunchApp("org.tizen.pvrrecorder", payload);
        }

        public override void Update()
        {
            this.Title = "HDD Format";
        }
    }
}
