// Stand-in for the OS UI toolkit (Tizen.NUI): the keys of an image visual's property map (placeholder numbers, see Visual).
namespace Tizen.NUI
{
    public static class ImageVisualProperty
    {
        public const int URL = 200;
        public const int AlphaMaskURL = 201;
        public const int SynchronousLoading = 202;
        public const int DesiredWidth = 203;
        public const int DesiredHeight = 204;
        public const int WrapModeU = 205;
        public const int WrapModeV = 206;
        public const int ReleasePolicy = 207;
        public const int OrientationCorrection = 208;
        public const int FastTrackUploading = 209;
        public const int BorderOnly = 210;
        public const int Border = 211;
        public const int MaskingMode = 212;
        public const int FittingMode = 213;
        public const int CropToMask = 214;
    }
}
