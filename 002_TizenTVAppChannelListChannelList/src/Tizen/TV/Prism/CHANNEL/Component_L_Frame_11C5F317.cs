using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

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
            };
            UpdateLayout();
        }
    }
}
