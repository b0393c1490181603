// Stand-in for the TV's picture library (Tizen.TV.System.Avoc.Avocd): the picture mode (standard until set) and the game mode (off) are kept in the settings store (Vconf), the new-home state here.
using static Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.TV.System.Avoc
{
    public static partial class Avocd
    {
        public static int AvocGetPictureMode(out AvocPictureModee mode, AvocSaveTypee saveType)
        {
            mode = (AvocPictureModee)Kept("PictureMode", (int)AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_ALL);
            return (int)AvocError.AVOC_ERROR_NONE;
        }

        private static int newHome;

        /// <summary>The game mode: off until set.</summary>
        public static int AvocGetGameMode(AvocSaveTypee saveType, out AvocGameModee mode)
        {
            mode = (AvocGameModee)Kept("GameMode", (int)AvocGameModee.AVOC_GAME_MODE_OFF);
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
