// Stand-in for the TV's picture library (Tizen.TV.System.Avoc.Avocd): the picture mode is kept here, none until set.
using static Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.TV.System.Avoc
{
    public static class Avocd
    {
        private static AvocPictureModee pictureMode = AvocPictureModee.AVOC_PICTURE_MODE_NONE;

        public static int AvocGetPictureMode(out AvocPictureModee mode, AvocSaveTypee saveType)
        {
            mode = pictureMode;
            return (int)AvocError.AVOC_ERROR_NONE;
        }
    }
}
