// Stand-in for the OS UI toolkit (Tizen.NUI): reads Extents written in XAML as "start, end, top, bottom".
using System;
using System.ComponentModel;
using System.Globalization;

namespace Tizen.NUI
{
    /// <summary>Turns "start, end, top, bottom" (four whole numbers) into <see cref="Extents"/>.</summary>
    public class ExtentsTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                string[] parts = text.Split(',');
                var numbers = new ushort[4];
                if (parts.Length == 4 && Array.TrueForAll(new[] { 0, 1, 2, 3 },
                    i => ushort.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out numbers[i])))
                {
                    return new Extents(numbers[0], numbers[1], numbers[2], numbers[3]);
                }
                throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(Extents)}");
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
