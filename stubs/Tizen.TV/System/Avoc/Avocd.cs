// Stand-in for the TV's picture library (Tizen.TV.System.Avoc.Avocd): the picture mode (none until set) and the new-home state are kept here.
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

        private static int newHome;

        /// <summary>Tells the picture library the home is shown full (1) or not (0); kept.</summary>
        public static int AvocSetNewHome(int onoff)
        {
            newHome = onoff;
            return (int)AvocError.AVOC_ERROR_NONE;
        }
    }
}
