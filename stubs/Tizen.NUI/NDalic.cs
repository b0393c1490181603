// Stand-in for the OS UI toolkit (Tizen.NUI): the native image visual keys (the same numbers as ImageVisualProperty's).
namespace Tizen.NUI
{
    internal static class NDalic
    {
        public const int ImageVisualUrl = ImageVisualProperty.URL;
        public const int ImageVisualAlphaMaskUrl = ImageVisualProperty.AlphaMaskURL;
        public const int ImageVisualAuxiliaryImageUrl = 215;
    }
}
