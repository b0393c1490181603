using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The landscape screen's channel column (MainCHList.Layout_3): the channel list with its tiles' templates.
    /// Its markup and class name are in no file (named here after its list).
    /// </summary>
    public class Component_L_Frame_11C5F317 : Layout
    {
        public ListV _componentP_ListV_01_11C5F317;

        public Component_L_Frame_11C5F317() : base(LayoutTypes.Frame)
        {
            XamlResources.Add("DataTemplate_componentC_TextTileSingleLine_02_006BA2CD", new DataTemplate(() => new TextTileSingleLine("C_TextTileSingleLine_02") { Name = "_componentC_TextTileSingleLine_02_006BA2CD" }));
            XamlResources.Add("DataTemplate_componentC_TextTileDoubleLine_02_9BBCF9D3", new DataTemplate(() => new TextTileDoubleLine("C_TextTileDoubleLine_02") { Name = "_componentC_TextTileDoubleLine_02_9BBCF9D3" }));
            XamlResources.Add("DataTemplate_componentC_InfoTray_01_11C5F317", new DataTemplate(() => new InfoTray(3, "C_InfoTray_01") { Name = "_componentC_InfoTray_01_11C5F317", ResourceUrlList = InfoTrayIcons }));
            Name = "_componentL_Frame_11C5F317";
            UnitSize = new UnitSize(70, 150);
            _componentP_ListV_01_11C5F317 = new ListV("P_ListV_01");
            _componentP_ListV_01_11C5F317.Name = "_componentP_ListV_01_11C5F317";
            _componentP_ListV_01_11C5F317.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _componentP_ListV_01_11C5F317.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            this.Add(_componentP_ListV_01_11C5F317);
            _componentP_ListV_01_11C5F317.ItemTemplate = new Tizen.TV.App.ChannelList.Common.ChannelItemDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_006BA2CD"] as DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileDoubleLine_02_9BBCF9D3"] as DataTemplate,
                InfoTrayDataTemplate = XamlResources["DataTemplate_componentC_InfoTray_01_11C5F317"] as DataTemplate,
            };
            UpdateLayout();
        }

        /// <summary>The info tray's image list (common icons, as 003's channel list gives its tray): a tile's icons go in its boxes.</summary>
        internal static List<string> InfoTrayIcons => new List<string> { "i_icon_info_favorite.svg", "i_icon_info_dynamicadd.svg", "i_icon_info_lock.svg", "i_icon_info_series.svg" }.ConvertAll(icon => ResourceUtility.GetCommonResourcePath(icon));
    }
}
