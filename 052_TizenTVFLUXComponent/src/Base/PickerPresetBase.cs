/*
 * Builds a picker row in two steps. The constructor makes only the centered horizontal root.
 * CreatePicker later fills it with spin controls and delimiter texts and keeps them in SpinArray
 * and DelimiterArray. Destroy runs the base teardown and then clears the root and both arrays.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a picker: a root row ("1") of vertical spin controls ("1-1", "1-3", ...) with a delimiter text
    /// between each two ("1-2", "1-4", ...), made by <see cref="CreatePicker"/>.
    /// </summary>
    public class PickerPresetBase : PresetBase
    {
        internal Layout RootLayout = null;
        internal SpinControlV[] SpinArray = null;
        internal TextBox[] DelimiterArray = null;

        public PickerPresetBase() : base()
        {
            RootLayout = new Layout(LayoutTypes.FlexH) { Name = "RootLayout" };
            RootLayout.LayoutParam.Align = Aligns.Center;
            RootLayout.LayoutParam.ItemGap = 1;
            AddToElementTree("1", RootLayout, "RootLayout");
        }

        /// <summary>Makes a number of spin controls with the delimiter text between each two.</summary>
        internal void CreatePicker(int spinCount, string delimiter)
        {
            // A count below one leaves both arrays null and adds no elements.
            if (spinCount < 1)
            {
                return;
            }
            SpinArray = new SpinControlV[spinCount];
            DelimiterArray = new TextBox[spinCount - 1];
            // child numbers the root's children in order, counting spins and delimiters alike. For
            // spinCount 3 the ids are Spin1 "1-1", Delimiter1 "1-2", Spin2 "1-3", Delimiter2 "1-4"
            // and Spin3 "1-5", so DelimiterArray holds spinCount - 1 entries.
            int child = 1;
            for (int i = 0; i < spinCount; i++)
            {
                if (i > 0)
                {
                    var delimiterText = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T28, HorizontalAlignment.Center);
                    delimiterText.Name = "Delimiter" + i;
                    delimiterText.Text = delimiter;
                    DelimiterArray[i - 1] = delimiterText;
                    AddToElementTree("1-" + child++, delimiterText, delimiterText.Name);
                }
                var spin = new SpinControlV() { Name = "Spin" + (i + 1) };
                SpinArray[i] = spin;
                AddToElementTree("1-" + child++, spin, spin.Name);
            }
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            SpinArray = null;
            DelimiterArray = null;
        }
    }
}
