/*
 * Overrides the component's app-logic setup so its list view picks a visual template per item
 * through a selector holding three templates taken from the component's XAML resources.
 */
using System.Text.Json;
using Tizen.Applications;
using Tizen.NUI.Binding;
using Tizen.TV.System;


namespace Tizen.TV.Prism.CHANNEL
{
    public class Component_L_Frame_66887200Ex : Component_L_Frame_66887200
    {
        protected override void InitializeAppLogic()
        {
            // Each lookup uses an as cast, so a resource value that is not a DataTemplate leaves
            // that selector property null.
            _componentP_ListV_01_AB6B26F1.ItemTemplate = new Tizen.TV.App.ChannelList.Common.ChannelItemDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_AABFBE5C"] as DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileDoubleLine_02_769373F3"] as DataTemplate,
                InfoTrayDataTemplate = XamlResources["DataTemplate_componentC_InfoTray_01_FF64A91F"] as DataTemplate
            };
        }
    }
}
