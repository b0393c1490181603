using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The portrait screen's no-channel view: its image (in a frame of its own), the message and the scan and cancel
    /// buttons. Its markup is in no file: the named elements its users read are made here.
    /// </summary>
    public class Component_L_Frame_681B901D : Layout
    {
        public ImageBox ImageBox_3;
        public TextBox _componentC_TextBoxMultiLine_01_8486CCC4;
        public ButtonBasicText _componentC_ButtonBasicText_01_C92E41BC;
        public ButtonBasicText _componentC_ButtonBasicText_01_AAE0D5F0;

        public Component_L_Frame_681B901D() : base(LayoutTypes.Frame)
        {
            Name = "Component_L_Frame_681B901D";
            var column = new Layout(LayoutTypes.FlexV);
            Add(column);
            var imageFrame = new Layout(LayoutTypes.Frame);
            column.Add(imageFrame);
            ImageBox_3 = new ImageBox();
            imageFrame.Add(ImageBox_3);
            _componentC_TextBoxMultiLine_01_8486CCC4 = new TextBox("C_TextBoxMultiLine_01");
            _componentC_TextBoxMultiLine_01_8486CCC4.Name = "_componentC_TextBoxMultiLine_01_8486CCC4";
            column.Add(_componentC_TextBoxMultiLine_01_8486CCC4);
            var buttons = new Layout(LayoutTypes.FlexH);
            column.Add(buttons);
            _componentC_ButtonBasicText_01_C92E41BC = new ButtonBasicText("C_ButtonBasicText_01");
            _componentC_ButtonBasicText_01_C92E41BC.Name = "_componentC_ButtonBasicText_01_C92E41BC";
            buttons.Add(_componentC_ButtonBasicText_01_C92E41BC);
            _componentC_ButtonBasicText_01_AAE0D5F0 = new ButtonBasicText("C_ButtonBasicText_01");
            _componentC_ButtonBasicText_01_AAE0D5F0.Name = "_componentC_ButtonBasicText_01_AAE0D5F0";
            buttons.Add(_componentC_ButtonBasicText_01_AAE0D5F0);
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
