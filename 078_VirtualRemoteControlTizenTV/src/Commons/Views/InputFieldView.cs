/*
 * Builds a fixed-height input box whose width and background image depend on whether it is
 * centered, and exposes the text of an inner single-line TextBox through InputFieldText. Inside
 * sits a horizontal container holding an image box and a text layout that wraps the TextBox.
 * UpdateFieldView can switch the background image later for high contrast or alignment, and
 * explicit disposal destroys the inner views from the text box outward.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    internal class InputFieldView : Layout
    {
        Layout _container = null;
        ImageBox _background = null;
        TextBox _textField = null;
        Layout _textLayout = null;

        /// <summary>
        /// Reads and writes pass straight to the inner TextBox, which exists from construction
        /// until explicit disposal.
        /// </summary>
        public string InputFieldText
        {
            get => _textField.Text;
            set => _textField.Text = value;
        }

        public InputFieldView(bool isHighContrast, Aligns inputAligns, HorizontalAlignment align = HorizontalAlignment.Begin) : base(LayoutTypes.Absolute)
        {
            this.Name = "_111L_FlexH";
            this.UnitSizeHeight = 16;
            // Only Aligns.Center selects the 51-unit center style; every other alignment, such as
            // LeftCenter, gets the 63-unit left style.
            if (inputAligns == Aligns.Center)
            {
                this.UnitSizeWidth = 51;
                this.BackgroundImage = isHighContrast ? ImagePathUtility.GetFilePath("control_input_number_center_hc.png") : ImagePathUtility.GetFilePath("control_input_number_center.png");
            }
            else
            {
                this.UnitSizeWidth = 63;
                this.BackgroundImage = isHighContrast ? ImagePathUtility.GetFilePath("control_input_number_left_hc.png") : ImagePathUtility.GetFilePath("control_input_number_left.png");
            }
            this.LayoutParam.ItemGap = 0;
            this.LayoutParam.Rearrange = RearrangeRules.Off;

            this.CreateComponents(align);
        }

        /// <summary>
        /// Changes only the background image; the width set by the constructor stays as it was, so
        /// switching between center and other alignments here does not resize the view.
        /// </summary>
        public void UpdateFieldView(bool isHighContrast, Aligns inputAligns)
        {
            if (inputAligns == Aligns.Center)
            {
                this.BackgroundImage = isHighContrast ? ImagePathUtility.GetFilePath("control_input_number_center_hc.png") : ImagePathUtility.GetFilePath("control_input_number_center.png");
            }
            else
            {
                this.BackgroundImage = isHighContrast ? ImagePathUtility.GetFilePath("control_input_number_left_hc.png") : ImagePathUtility.GetFilePath("control_input_number_left.png");
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (this.Disposed) return;
            if (type == DisposeTypes.Explicit)
            {
                DestroyComponents();
            }
            base.Dispose(type);
        }

        private void CreateComponents(HorizontalAlignment align)
        {
            _container = new Layout(LayoutTypes.FlexH)
            {
                Name = "_11L_Frame",
            };
            _container.LayoutParam.Align = Aligns.Center;
            _container.LayoutParam.ItemGap = 0;
            _container.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            _container.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _container.LayoutParam.Rearrange = RearrangeRules.Off;
            this.Add(_container);

            _background = new ImageBox
            {
                Name = "_111C_ImageBox",
                ScaleType = ImageBox.ScaleTypes.Fill,
                WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent,
                HeightResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent
            };
            _container.Add(_background);

            _textLayout = new Layout()
            {
                Name = "_112C_TextLayout"
            };
            _textLayout.LayoutParam.Align = Aligns.LeftCenter;
            _textLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            _textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _container.Add(_textLayout);

            // The text box is 56 by 11 units inside the 16-unit-high view, with its text
            // vertically centered and starting empty.
            _textField = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = new UnitSize(56, 11),
                Name = "_112C_TextBox",
                PointSize = Constant.T60,
                TextWeight = "QuavilorOneUI_600",
                VerticalAlign = VerticalAlignment.Center,
                HorizontalAlign = HorizontalAlignment.Center,
                Text = "",
            };
            // Overrides the Center alignment from the initializer with the constructor argument,
            // which defaults to Begin.
            _textField.HorizontalAlign = align;
            // Text color is set by chip name and does not change with the high contrast flag,
            // unlike the background image.
            _textField.ThemeColor["TextColor"].ColorChip = "CC_Basic1100";
            _textLayout.Add(_textField);
        }

        // Input field view component들을 제거한다.
        private void DestroyComponents()
        {
            // Destroys innermost first: the text box, then its text layout, then the image box,
            // and last the container that holds them.
            FluxDestroyUtility.DestroyView(ref _textField);
            FluxDestroyUtility.DestroyView(ref _textLayout);
            FluxDestroyUtility.DestroyView(ref _background);
            FluxDestroyUtility.DestroyView(ref _container);
        }
    }
}
