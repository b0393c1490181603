/*
 * Lets a string become a Padding wherever a TypeConverter is consulted. CanConvertFrom accepts
 * strings. ConvertFrom splits the text on commas and parses four integers with the invariant
 * culture. Any other input type is passed to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Turns "left, right, top, bottom" (whole layout units, in the order of <see cref="Padding"/>'s
    /// constructor) into a <see cref="Padding"/>.</summary>
    public class PaddingTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                string[] parts = text.Split(',');
                int[] numbers = new int[4];
                // Input that does not split into exactly four parts fails, such as "1,2,3". Spaces
                // around each part are trimmed, so "2, 2, 1, 1" gives Padding(2, 2, 1, 1).
                if (parts.Length == 4)
                {
                    bool ok = true;
                    for (int i = 0; i < 4; i++)
                    {
                        ok &= int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out numbers[i]);
                    }
                    if (ok)
                    {
                        return new Padding(numbers[0], numbers[1], numbers[2], numbers[3]);
                    }
                }
                // Reached when the part count is wrong or any part is not a whole number, such as
                // "1.5".
                throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(Padding)}");
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
