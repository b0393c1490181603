// Stand-in for the OS UI toolkit (Tizen.NUI): puts a value of any kind into a property map under a text key.
namespace Tizen.NUI
{
    internal static class PropertyMapSetterHelper
    {
        public static PropertyMap Add<T>(PropertyMap map, string key, T value) => map.Add(key, new PropertyValue(value));
    }
}
