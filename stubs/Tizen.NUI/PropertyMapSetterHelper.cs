// Stand-in for the OS UI toolkit (Tizen.NUI): adds a value to a property map under a string key.
namespace Tizen.NUI
{
    internal static class PropertyMapSetterHelper
    {
        internal static void Add(PropertyMap map, string key, object value) => map.Add(key, new PropertyValue(value));
    }
}
