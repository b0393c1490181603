/*
 * Builds the universal remote tile's UI JSON from source data whose fields are all left at their
 * defaults, then updates default focus, the multi-source layer and the raw title.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal partial class CompSourceUniversalRemoteElement : CompSourceElementBase
    {
        public CompSourceUniversalRemoteElement(Entity entity) : base(entity, true)
        {

        }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            // The base result is not used; this override always returns true.
            base.Update(currentSourceState);

            // No fields are set, so each resource call below works from default source data.
            ResourceSource.SourceCommonData commonData = new ResourceSource.SourceCommonData();
            
            var IsMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            UIJson = IsMovableState?
                ResourceSource.SourceLauncherMovable(commonData) : ResourceSource.SourcePreview(commonData);
            UIJson = ResourceSource.SourceLauncher(commonData, ResourceSource.ComponentType.SourceLauncherIcon);
            UpdateDefaultFocus();
            UpdateMSLayer();

            rawTitle = ResourceSource.SourceRawTitle(commonData);

            return true;
        }
    }
}
