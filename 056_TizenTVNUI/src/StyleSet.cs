using System;
using System.Linq;
using System.Reflection;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' styles by name: the style tables (the Style classes of this library) are asked in turn, and
    /// the first that knows the style gives its attributes, made for the size given (0 when none is). A table that
    /// asks for another style while it makes its own (a dropdown its list's) is not asked again for that one.
    /// </summary>
    internal static class StyleSet
    {
        private static Style[] tables;

        [ThreadStatic]
        private static global::System.Collections.Generic.HashSet<Style> asking;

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
            asking = asking ?? new global::System.Collections.Generic.HashSet<Style>();
            foreach (Style table in Tables)
            {
                if (!asking.Add(table))
                {
                    continue;
                }
                Control.Attributes attrs;
                try
                {
                    attrs = table.GetAttr(style, size, enlargeState, enlargeType, highContrastState);
                }
                finally
                {
                    asking.Remove(table);
                }
                if (attrs != null)
                {
                    return attrs;
                }
            }
            return null;
        }
    }
}
