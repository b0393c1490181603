using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The landscape screen's no-channel view: its image (in a frame of its own), the message and the scan and cancel
    /// buttons. Its markup is in no file: the named elements its users read are made here.
    /// </summary>
    public class Component_L_FlexV_7714C5F6 : Layout
    {
        public ImageBox ImageBox_1;
        public TextBox _componentC_TextBoxMultiLine_01_939FFD1C;
        public ButtonBasicText _componentC_ButtonBasicText_01_C51E46B4;
        public ButtonBasicText _componentC_ButtonBasicText_01_5574D3C7;

        public Component_L_FlexV_7714C5F6() : base(LayoutTypes.FlexV)
        {
            Name = "Component_L_FlexV_7714C5F6";
            var column = new Layout(LayoutTypes.FlexV);
            Add(column);
            var imageFrame = new Layout(LayoutTypes.Frame);
            column.Add(imageFrame);
            ImageBox_1 = new ImageBox();
            imageFrame.Add(ImageBox_1);
            _componentC_TextBoxMultiLine_01_939FFD1C = new TextBox("C_TextBoxMultiLine_01");
            _componentC_TextBoxMultiLine_01_939FFD1C.Name = "_componentC_TextBoxMultiLine_01_939FFD1C";
            column.Add(_componentC_TextBoxMultiLine_01_939FFD1C);
            var buttons = new Layout(LayoutTypes.FlexH);
            column.Add(buttons);
            _componentC_ButtonBasicText_01_C51E46B4 = new ButtonBasicText("C_ButtonBasicText_01") { UnitSizeWidth = 30, UnitSizeHeight = 8 };
            _componentC_ButtonBasicText_01_C51E46B4.Name = "_componentC_ButtonBasicText_01_C51E46B4";
            buttons.Add(_componentC_ButtonBasicText_01_C51E46B4);
            _componentC_ButtonBasicText_01_5574D3C7 = new ButtonBasicText("C_ButtonBasicText_01") { UnitSizeWidth = 30, UnitSizeHeight = 8 };
            _componentC_ButtonBasicText_01_5574D3C7.Name = "_componentC_ButtonBasicText_01_5574D3C7";
            buttons.Add(_componentC_ButtonBasicText_01_5574D3C7);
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
