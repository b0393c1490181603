// Stand-in for the OS UI toolkit (Tizen.NUI): the keys of a nine-patch image visual (the same numbers as ImageVisualProperty's).
namespace Tizen.NUI
{
    internal static class NpatchImageVisualProperty
    {
        public const int BorderOnly = ImageVisualProperty.BorderOnly;
        public const int Border = ImageVisualProperty.Border;
    }
}
