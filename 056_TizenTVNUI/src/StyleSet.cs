using System;
using System.Linq;
using System.Reflection;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' styles by name: the style tables (the Style classes of this library) are asked in turn, and
    /// the first that knows the style gives its attributes, made for the size given (0 when none is).
    /// </summary>
    internal static class StyleSet
    {
        private static Style[] tables;

        private static Style[] Tables
        {
            get
            {
                if (tables == null)
                {
                    tables = typeof(Style).Assembly.GetTypes()
                        .Where(t => typeof(Style).IsAssignableFrom(t) && !t.IsAbstract)
                        .Select(t => t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as Style)
                        .Where(s => s != null)
                        .ToArray();
                }
                return tables;
            }
        }

        public static Control.Attributes GetAttribute(string style, Size newSize = null, bool enlargeState = false, EnlargeType enlargeType = EnlargeType.TextOnly, bool highContrastState = false)
        {
            if (style == null)
            {
                return null;
            }
            Size size = newSize ?? new Size(0, 0, 0);
            foreach (Style table in Tables)
            {
                Control.Attributes attrs = table.GetAttr(style, size, enlargeState, enlargeType, highContrastState);
                if (attrs != null)
                {
                    return attrs;
                }
            }
            return null;
        }
    }
}
