/*
 * Declares the Picker control and its Attributes: background and separator images, the size and
 * gap of each spin, margins, the string list and the attributes handed to the spins. OnUpdate only
 * records the attributes and stores null when they are not Picker.Attributes.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A date or time picker: spin controls side by side on a background, a separator image between them.</summary>
    public class Picker : Control
    {
        public Picker() : base()
        {
        }

        public Picker(string style, string name = null) : base(style, name)
        {
        }

        public new class Attributes : Control.Attributes
        {
            public ImageAttributes PickerBgAttr;
            public ImageAttributes SlashAttr;
            public Size SpinSize;
            public int SpinGap;
            public int MarginX;
            public int MarginY;
            public string[] StringArray;
            public SpinControl.Attributes SpinAttributes;

            public Attributes() : base()
            {
            }

            /// <summary>
            /// Copies field by field: StringArray is shared with the source, and the nested
            /// attribute objects are assigned without being cloned. A null source leaves every
            /// field at its default.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                PickerBgAttr = attrs.PickerBgAttr;
                SlashAttr = attrs.SlashAttr;
                SpinSize = attrs.SpinSize;
                SpinGap = attrs.SpinGap;
                MarginX = attrs.MarginX;
                MarginY = attrs.MarginY;
                StringArray = attrs.StringArray;
                SpinAttributes = attrs.SpinAttributes;
            }

            /// <summary>
            /// Builds a new Picker.Attributes from this one, so a clone keeps the derived type and
            /// its fields.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>Keeps the attributes in force.</summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            this.attrs = attrs as Attributes;
        }
    }
}
