// Stand-in for the OS UI toolkit (Tizen.NUI): the keys of a border visual's property map (placeholder numbers, see Visual).
namespace Tizen.NUI
{
    public static class BorderVisualProperty
    {
        public const int Color = 100;
        public const int Size = 101;
    }
}
