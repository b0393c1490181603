/*
 * Builds the USB camera tile's UI JSON as a connected source of type UCAM, marking whether it is
 * the current source and passing the device mount path.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal partial class CompSourceUsbCamElement : CompSourceElementBase
    {
        public CompSourceUsbCamElement(Entity entity) : base(entity, true) { }
        public override bool Update(CurrentSourceState currentSourceState)
        {   
            base.Update(currentSourceState);

            ResourceSource.SourceCommonData common = new ResourceSource.SourceCommonData();
            common.current_source = IsCurrentSource(currentSourceState);
            common.connection_state = true;
            common.source = "UCAM";
            // A null device path or a null SourceInfo gives an empty mount path rather than null.
            common.mount_path = SourceInfo?.UsbDevicePath == null ? "" : SourceInfo?.UsbDevicePath;

            var IsMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            // Movable copies use the movable layout; all others use the preview layout.
            UIJson = IsMovableState ?
                ResourceSource.SourceLauncherMovable(common) : ResourceSource.SourcePreview(common);
            UpdateDefaultFocus();
            UpdateMSLayer();

            rawTitle = ResourceSource.SourceRawTitle(common);

            return true;
        }
    }
}
