/*
 * Builds the USB storage tile's UI JSON. The connection state comes from the device path and the
 * multi-view flag comes from the multiview monitor, and a movable copy gets the movable layout
 * instead of the preview.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.ScreenOnScreen.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal partial class CompSourceUsbElement : CompSourceElementBase
    {
        public CompSourceUsbElement(Entity entity) : base(entity, true) { }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            base.Update(currentSourceState);

            ResourceSource.SourceCommonData common = new ResourceSource.SourceCommonData();

            var IsMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            common.source = "USB";
            // Any multiview state other than single counts as multi-view.
            common.is_multi_view = (Singleton<MultiviewMonitor>.GetInstance().State != MultiviewState.STATE_SINGLE);

            // The original component counts as connected when its path exists; a copy needs the
            // path to be accessible.
            common.connection_state = parent.IsOriginalComponent() ? SourceInfo!.IsExistPath : SourceInfo!.IsAccessiblePath;

            UIJson = IsMovableState ?
                ResourceSource.SourceLauncherMovable(common) : ResourceSource.SourcePreview(common);
            UpdateDefaultFocus();
            UpdateMSLayer();

            rawTitle = ResourceSource.SourceRawTitle(common);

            return true;
        }
    }
}
