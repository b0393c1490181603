/*
 * Adds debug logging around the item-view lifecycle of a bindable bridge. Creating, binding and
 * destroying an item view each log, then hand the real work to the base implementation, so
 * behaviour otherwise matches the base bridge.
 */
using System.ComponentModel;
using Flux = Tizen.TV.FLUX;
using bc = Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.NUI.BaseComponents;
using static System.Net.Mime.MediaTypeNames;

namespace Tizen.TV.App.ChannelList.ChannelManager.ViewModel
{
    class SearchItemBridge : Flux.Component.BindableBridge
    {
        public override void OnBindItemView(Flux.Component.Component itemView, int groupIndex, int itemIndex)
        {
            Logger.Debug($"OnBindItemView... groupIndex: {groupIndex}, itemIndex: {itemIndex} - START");
            // The base class does the binding; the log lines on either side show whether the call
            // returned.
            base.OnBindItemView(itemView, groupIndex, itemIndex);
            Logger.Debug($"after base.OnBindItemView");
        }

        public override Flux.Component.Component OnCreateItemView(string viewType)
        {
            Logger.Debug($"start viewType=" + viewType);
            var component = base.OnCreateItemView(viewType);
            Logger.Debug($"component={component}");
            // Requires the created component to be a NUI View, because the explicit cast is used
            // to read its Name.
            Logger.Debug($"component.Name=" + ((Tizen.NUI.BaseComponents.View)component).Name);
            
            return component;
        }

        public override void OnDestroyItemView(Flux.Component.Component itemView)
        {
            Logger.Debug($"OnDestroyViewHolder... viewID:");
            base.OnDestroyItemView(itemView);
        }
    }
}
