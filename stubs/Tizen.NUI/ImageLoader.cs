// Stand-in for the OS UI toolkit (Tizen.NUI): an image file's size (no image is decoded here: zero).
namespace Tizen.NUI
{
    public static class ImageLoader
    {
        public static Size2D GetOriginalImageSize(string filename, bool orientationCorrection = true) => new Size2D(0, 0);
    }
}
