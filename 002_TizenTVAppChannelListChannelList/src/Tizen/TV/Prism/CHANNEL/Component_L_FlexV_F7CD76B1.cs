using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The floating channel number over a tile: one text box. Its markup is in no file: the named elements its users read are made here (the text box's name too).
    /// </summary>
    public class Component_L_FlexV_F7CD76B1 : Layout
    {
        public TextBox _componentC_TextBoxSingleLine_01_F7CD76B1;

        public Component_L_FlexV_F7CD76B1() : base(LayoutTypes.FlexV)
        {
            Name = "_componentL_FlexV_F7CD76B1";
            _componentC_TextBoxSingleLine_01_F7CD76B1 = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_F7CD76B1.Name = "_componentC_TextBoxSingleLine_01_F7CD76B1";
            this.Add(_componentC_TextBoxSingleLine_01_F7CD76B1);
            UpdateLayout();
        }
    }
}
