using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The antenna row with the antenna drop-down only. Its markup is in no file: the named elements its users read are made here.
    /// </summary>
    public class Component_L_Frame_A9260F27Ex : Layout
    {
        public ButtonDropDown _componentC_ButtonDropdown_01_108D1107;

        public Component_L_Frame_A9260F27Ex() : base(LayoutTypes.Frame)
        {
            Name = "_componentL_Frame_A9260F27";
            _componentC_ButtonDropdown_01_108D1107 = new ButtonDropDown("C_ButtonDropdown_01");
            _componentC_ButtonDropdown_01_108D1107.Name = "_componentC_ButtonDropdown_01_108D1107";
            this.Add(_componentC_ButtonDropdown_01_108D1107);
            UpdateLayout();
        }
    }
}
