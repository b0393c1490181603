using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The portrait screen's channel frame: the channel list and its tiles' templates (single line, double line,
    /// info tray). Its markup is in no file: the named elements its users read are made here; the project's Component_L_Frame_66887200Ex sets the list's template.
    /// </summary>
    public class Component_L_Frame_66887200 : Layout
    {
        public ListV _componentP_ListV_01_AB6B26F1;

        public Component_L_Frame_66887200() : base(LayoutTypes.Frame)
        {
            XamlResources.Add("DataTemplate_componentC_TextTileSingleLine_02_AABFBE5C", new DataTemplate(() => new TextTileSingleLine("C_TextTileSingleLine_02") { Name = "_componentC_TextTileSingleLine_02_AABFBE5C" }));
            XamlResources.Add("DataTemplate_componentC_TextTileDoubleLine_02_769373F3", new DataTemplate(() => new TextTileDoubleLine("C_TextTileDoubleLine_02") { Name = "_componentC_TextTileDoubleLine_02_769373F3" }));
            XamlResources.Add("DataTemplate_componentC_InfoTray_01_FF64A91F", new DataTemplate(() => new InfoTray("C_InfoTray_01") { Name = "_componentC_InfoTray_01_FF64A91F", ResourceUrlList = Component_L_Frame_11C5F317.InfoTrayIcons }));
            Name = "_componentL_Frame_66887200";
            _componentP_ListV_01_AB6B26F1 = new ListV("P_ListV_01");
            _componentP_ListV_01_AB6B26F1.Name = "_componentP_ListV_01_AB6B26F1";
            this.Add(_componentP_ListV_01_AB6B26F1);
            InitializeAppLogic();
            UpdateLayout();
        }

        /// <summary>
        /// this method provides the ability to implement application logic, and to modify user interface on this component.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }
    }
}
