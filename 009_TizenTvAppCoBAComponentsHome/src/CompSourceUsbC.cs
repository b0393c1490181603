/*
 * Represents a USB-C source tile that is always editable. It can open the USB input port setup
 * only for dual-mode ports on platforms that support that setup. DoSourceChange builds the title
 * and icon passed to the shared source change call.
 */
using System;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompSourceUsbC : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.usb_c";

        public CompSourceUsbC(Component parent, string instanceId, SourceInfo sourceInfo) : 
            base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[] { new CompSourceUsbCElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceUsbC), parent, instanceId);
        }

        public override void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                // Without source info there is no type to build the title from, so the change is
                // refused with an exception.
                throw new Exception("Invalid Source Info : [" + base.ID + "]");
            }

            var c_symbol = CurrentElement as CompSourceUsbCElement;

            ResourceSource.GetResourceInfoWithFullPath
                (ResourceSource.ComponentType.SourceLauncherText, SourceInfo.SourceType.ToString(), out var sourceInfo);

            var id = InstanceID;
            // With no detected device name the resource title is used; when a name was detected,
            // the source type name is shown instead.
            var icon_title = SourceInfo.DetectedName == null ?
                sourceInfo.Item1 : SourceInfo.SourceType.ToString(); // RULE for UI TEAM
            // The element's icon path takes priority; the resource icon is the fallback when it is
            // null.
            var icon = c_symbol?.sourceIconPath ?? sourceInfo.Item2;

            CompSourceCommon.ChangeSource(id, new(icon_title, icon), c_symbol?.prefixTitle, IsSupportMSLayer);
        }

        public override bool IsEditable()
        {
            return true;
        }

        public override bool IsUsbInputPortSetUp()
        {
            if (CompSourceCommon.IsUsbInputPortSetUpSupport && 
                SourceInfo?.SourceCategory == SourceCategory.USB_DUAL_MODE)
                return true;

            return false;
        }
    }
}
