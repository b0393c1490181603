// Stand-in for the OS UI toolkit (Tizen.NUI): a text's shadow, made from a property map and kept as it.
using System;

namespace Tizen.NUI
{
    public class TextShadow
    {
        public TextShadow(PropertyMap propertyMap)
        {
            PropertyMap = propertyMap;
        }

        internal PropertyMap PropertyMap { get; }

        /// <summary>The shadow as a property value (its map).</summary>
        internal static PropertyValue ToPropertyValue(TextShadow shadow) => new PropertyValue(shadow?.PropertyMap);
    }
}
