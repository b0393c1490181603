/*
 * Builds the UI JSON for the TV logo tile and refreshes it as channels change. A channel monitor
 * calls UpdateItem on every channel update. The current source monitor gets a handler only on
 * copies of the component, and that handler refreshes the item when the tile has become the
 * current source. Update always reports the tile as connected and flags a TV key operator when the
 * TV type includes TV and an operator is installed.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    internal partial class CompSourceTVOplLogoElement : CompSourceElementBase
    {
        public CompSourceTVOplLogoElement(Entity entity) : base(entity, true)
        {
            CreateCurrentChannelMonitor(OnChannelInfoUpdated);
        }

        private void OnChannelInfoUpdated(Tizen.TVWindow.Channel? obj)
        {
            UpdateItem();
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();
            CreateCurrentSourceMonitor(parent.IsOriginalComponent()?null:OnTVOpenedMonitor);
        }

        private void OnTVOpenedMonitor(object? sender, CurrentSourceChangedArgs args)
        {
            if(IsCurrentSource(CurrentSourceState.Unknown))
                UpdateItem();
        }

        public override bool Update(CurrentSourceState currentSourceState)
        {
            bool IsMovableState = CompSourceCommon.IsMovableState(parent.IsOriginalComponent(), parent);
            ResourceSource.SourceCommonData common = new ResourceSource.SourceCommonData();
            common.current_source = IsCurrentSource(currentSourceState);
            common.connection_state = true;
            common.isTVKeyOperatorEnable = IsValidTVKeyOperator()? true : false;
            UIJson = IsMovableState ?
                ResourceSource.SourceLauncherMovable(common) :
                ResourceSource.SourcePreview(common);

            UpdateDefaultFocus();
            UpdateMSLayer();

            rawTitle = ResourceSource.SourceRawTitle(common);

            return true;
        }

        private bool IsValidTVKeyOperator()
        {
            // A missing TVKeyManager instance makes the comparison with true fail, so the result
            // is false rather than an exception.
            return CompSourceCommon.GetTVTypeFromComponent(parent).HasFlag(Globals.TVType.TV) &&
                TVKeyManager.GetInstance()?.IsinstalledOperatorExist() == true;
        }
    }
}
