/*
 * Equips the channel list with a ChannelItemDataTemplateSelector whose single-line, double-line
 * and info-tray templates are looked up in the inherited XamlResources dictionary.
 */
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;

 namespace Tizen.TV.Prism.CH_Manager
{
    public class Component_P_ListV_01_6FD0AC9BEx : Component_P_ListV_01_6FD0AC9B
    {
        /// <summary>
        /// Overrides the base construction hook. Each lookup casts with as, so a resource that is
        /// not a DataTemplate leaves that slot of the selector null.
        /// </summary>
        protected override void InitializeAppLogic()
        {
            ChannelItemDataTemplateSelector itemTemplate = new ChannelItemDataTemplateSelector();
            itemTemplate.SingleLineDataTemplate = XamlResources[ "DataTemplate_componentC_TextTileSingleLine_02_C7086007" ] as DataTemplate;
            itemTemplate.DoubleLineDataTemplate = XamlResources[ "DataTemplate_componentC_TextTileSingleLine_02_C7086007" ] as DataTemplate;
            itemTemplate.InfoTrayDataTemplate = XamlResources[ "DataTemplate_componentC_InfoTray_01_5AC38622" ] as DataTemplate;
            ItemTemplate = itemTemplate;
        }
    }
}
