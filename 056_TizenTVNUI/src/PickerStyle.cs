/*
 * Supplies layout attributes for the white date picker and time picker. Both styles use the same
 * 582 by 128 nine-patch background, three sizes (spin, gap, margins) and spin-control attributes
 * taken from StyleSet under "C_SpinControl_White". They differ only in the separator image (slash
 * or colon) and in the AM/PM strings the time picker gets. An unrecognised style still returns an
 * attributes object, left with its default values, instead of null.
 */
using Tizen.NUI;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class PickerStyle : Style
    {
        private static PickerStyle instance = null;
        public static PickerStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PickerStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// The attributes depend only on the style name. The size, enlarge and high-contrast
        /// arguments given here are not passed on to the spin-control lookup.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Picker.Attributes attr = new Picker.Attributes();
            switch (style)
            {
                case "C_DatePicker_White":
                    {
                        // The background height matches the spin area: a spin height of 84 plus
                        // the 22 margin twice gives 84 + 44 = 128.
                        attr.PickerBgAttr = new ImageAttributes()
                        {
                            ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_datepicker/c_picker_white_bg_9patch.png"),
                            Size = new Size(582.0f, 128.0f, 0.0f),
                            Border = new Rectangle(8, 8, 10, 10),
                        };
                        // The separator is 13 wide and as tall as a spin (84), so it sits level
                        // with the spins.
                        attr.SlashAttr = new ImageAttributes()
                        {
                            ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_datepicker/c_datepicker_white_slash.png"),
                            Size = new Size(13.0f, 84.0f, 0.0f),
                        };
                        attr.SpinSize = new Size(160.0f, 84.0f, 0.0f);
                        attr.SpinGap = 8;
                        attr.MarginX = 22;
                        attr.MarginY = 22;
                        // Spin attributes are looked up with a null size, enlarge off, TextOnly
                        // and high contrast off. The `as` cast gives null if that lookup does not
                        // return SpinControl.Attributes.
                        attr.SpinAttributes = StyleSet.GetAttribute("C_SpinControl_White", null, false, EnlargeType.TextOnly, false) as SpinControl.Attributes;
                        break;
                    }
                case "C_TimePicker_White":
                    {
                        attr.PickerBgAttr = new ImageAttributes()
                        {
                            ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_datepicker/c_picker_white_bg_9patch.png"),
                            Size = new Size(582.0f, 128.0f, 0.0f),
                            Border = new Rectangle(8, 8, 10, 10),
                        };
                        // The time picker keeps the date picker's background and sizes but uses a
                        // colon image from the c_timepicker folder as its separator.
                        attr.SlashAttr = new ImageAttributes()
                        {
                            ResourceURL = ResourceUtility.GetCommonResourcePath("component/c_timepicker/c_timepicker_white_colon.png"),
                            Size = new Size(13.0f, 84.0f, 0.0f),
                        };
                        attr.SpinSize = new Size(160.0f, 84.0f, 0.0f);
                        attr.SpinGap = 8;
                        attr.MarginX = 22;
                        attr.MarginY = 22;
                        // The time picker alone gets a string array, holding the two half-day
                        // labels.
                        attr.StringArray = new string[] { "AM", "PM" };
                        attr.SpinAttributes = StyleSet.GetAttribute("C_SpinControl_White", null, false, EnlargeType.TextOnly, false) as SpinControl.Attributes;
                        break;
                    }
            }

            return attr;
        }
    }
}
