/*
 * Replaces the base list's empty setup hook with a template selector that picks item templates
 * from the XAML resources.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Xaml;
using Tizen.TV.App.ChannelList.Common;

namespace Tizen.TV.Prism.CH_Manager
{
    public class ChannelList_P_ListV_01_C0222EE4Ex : ChannelList_P_ListV_01_C0222EE4
    {
        protected override void InitializeAppLogic()
        {
            ChannelItemDataTemplateSelector channelItemDataTemplateSelector = new ChannelItemDataTemplateSelector();

            // Single-line and double-line items get the same resource key, so both kinds render
            // identically; info tray items use their own template.
            channelItemDataTemplateSelector.SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_79F2E89E"] as DataTemplate;
            channelItemDataTemplateSelector.DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_79F2E89E"] as DataTemplate;
            channelItemDataTemplateSelector.InfoTrayDataTemplate = XamlResources["DataTemplate_componentC_InfoTray_01_F5D0D7AB"] as DataTemplate;

            ItemTemplate = channelItemDataTemplateSelector;
        }
    }
}
