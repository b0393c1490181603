using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The antenna row with the antenna drop-down and the sort button. Its markup is in no file: the named elements its users read are made here.
    /// </summary>
    public class Component_L_Frame_3E6472E8Ex : Layout
    {
        public ButtonDropDown _componentC_ButtonDropdown_01_05B26D1A;
        public ButtonBasicIcon _componentC_ButtonBasicIcon_01_BF5C0245;

        public Component_L_Frame_3E6472E8Ex() : base(LayoutTypes.Frame)
        {
            Name = "_componentL_Frame_3E6472E8";
            var row = new Layout(LayoutTypes.FlexH);
            Add(row);
            _componentC_ButtonDropdown_01_05B26D1A = new ButtonDropDown("C_ButtonDropdown_01");
            _componentC_ButtonDropdown_01_05B26D1A.Name = "_componentC_ButtonDropdown_01_05B26D1A";
            row.Add(_componentC_ButtonDropdown_01_05B26D1A);
            _componentC_ButtonBasicIcon_01_BF5C0245 = new ButtonBasicIcon("C_ButtonBasicIcon_01");
            _componentC_ButtonBasicIcon_01_BF5C0245.Name = "_componentC_ButtonBasicIcon_01_BF5C0245";
            row.Add(_componentC_ButtonBasicIcon_01_BF5C0245);
            UpdateLayout();
        }
    }
}
