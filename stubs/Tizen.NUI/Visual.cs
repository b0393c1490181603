// Stand-in for the OS UI toolkit (Tizen.NUI): the keys of a visual's property map (what a view draws with) and the kinds
// of visual. The toolkit's own numbers for them are not given by any file: these are placeholders, distinct from each
// other and from the other visual keys here; nothing draws, so a map only keeps what is put in.
namespace Tizen.NUI
{
    public class Visual
    {
        public enum Type
        {
            Border,
            Image,
            NPatch,
            AnimatedImage,
            AnimatedVectorImage,
        }

        public static class Property
        {
            public const int Type = 0;
            public const int MixColor = 1;
            public const int Opacity = 2;
            public const int CornerRadius = 3;
            public const int CornerRadiusPolicy = 4;
            public const int BorderlineWidth = 5;
            public const int BorderlineColor = 6;
            public const int BorderlineOffset = 7;
            public const int VisualFittingMode = 8;
        }
    }
}
