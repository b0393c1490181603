// Stand-in for the TV's UI framework (FLUX): reads a UnitSize written in XAML as "width, height".
using System;
using System.ComponentModel;
using System.Globalization;

namespace Tizen.TV.FLUX
{
    /// <summary>Turns "width, height" (two whole numbers of layout units) into a <see cref="UnitSize"/>.</summary>
    public class UnitSizeTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                string[] parts = text.Split(',');
                if (parts.Length == 2
                    && int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int width)
                    && int.TryParse(parts[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int height))
                {
                    return new UnitSize(width, height);
                }
                throw new InvalidOperationException($"Cannot convert \"{text}\" into {typeof(UnitSize)}");
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
