// Stand-in for the TV's picture library (Tizen.TV.System.Avoc.Avocd): the picture mode (standard until set), the game mode (off) and the new-home state are kept here.
using static Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.TV.System.Avoc
{
    public static partial class Avocd
    {
        private static AvocPictureModee pictureMode = AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL;

        public static int AvocGetPictureMode(out AvocPictureModee mode, AvocSaveTypee saveType)
        {
            mode = pictureMode;
            return (int)AvocError.AVOC_ERROR_NONE;
        }

        private static int newHome;
        private static AvocGameModee gameMode = AvocGameModee.AVOC_GAME_MODE_OFF;

        /// <summary>The game mode: off until set.</summary>
        public static int AvocGetGameMode(AvocSaveTypee saveType, out AvocGameModee mode)
        {
            mode = gameMode;
            return (int)AvocError.AVOC_ERROR_NONE;
        }

        /// <summary>Tells the picture library the home is shown full (1) or not (0); kept.</summary>
        public static int AvocSetNewHome(int onoff)
        {
            newHome = onoff;
            return (int)AvocError.AVOC_ERROR_NONE;
        }
    }
}
