/*
 * Builds the WIDI tile's UI JSON as a source of type WIDI that is always reported as connected. It
 * picks the movable layout for movable copies and the preview layout otherwise, then refreshes
 * default focus, the multi-source layer and the raw title.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal partial class CompSourceWIDIElement : CompSourceElementBase
    {
        public CompSourceWIDIElement(Entity entity) : base(entity, true)
        {

        }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            // The base return value is not used; this override always returns true.
            base.Update(currentSourceState);

            ResourceSource.SourceCommonData common = new ResourceSource.SourceCommonData();
            common.source = "WIDI";
            common.connection_state = true;

            var IsMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            UIJson = IsMovableState ?
                ResourceSource.SourceLauncherMovable(common) : ResourceSource.SourcePreview(common);
            UpdateDefaultFocus();
            UpdateMSLayer();

            rawTitle = ResourceSource.SourceRawTitle(common);

            return true;
        }
    }
}
