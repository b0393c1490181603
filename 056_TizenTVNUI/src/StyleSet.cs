using System;
using System.Linq;
using System.Reflection;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' styles by name: the style tables (the Style classes of this library) are asked in turn, the
    /// one named after the widget (NAMEStyle) first, and the first that knows the style gives its attributes.
    /// A style is made at size 0 (no widget size is known when it is looked up).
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

        public static Control.Attributes GetAttribute(string style, string name = null, bool enlargeState = false, EnlargeType enlargeType = EnlargeType.TextOnly, bool highContrastState = false)
        {
            if (style == null)
            {
                return null;
            }
            Size size = new Size(0, 0, 0);
            foreach (Style table in Tables.OrderBy(t => name != null && t.GetType().Name == name + "Style" ? 0 : 1))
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
