// Stand-in for the TV picture library's picture and game modes (Tizen.TV.System.Avoc.LibavocEnum). 006 casts a picture
// mode to its own PictureMode, whose numbers it shares: the modes 006 names take its numbers; no file gives the others,
// numbered apart from 0x00FF0000. The other enums: declared in the order their caller names them, from 0.
namespace Tizen.TV.System.Avoc
{
    public static partial class LibavocEnum
    {
        public enum AvocPictureModee
        {
            AVOC_PICTURE_MODE_NONE,
            AVOC_PICTURE_MODE_DYNAMIC_ALL = 0x00010000,
            AVOC_PICTURE_MODE_DYNAMIC_ALL_VDIN_HDMI = 0x00FF0000,
            AVOC_PICTURE_MODE_DYNAMIC_ALL_RGB_INTERLACE,
            AVOC_PICTURE_MODE_DYNAMIC_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_STANDARD_ALL = 0x00010001,
            AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_DTV = 0x00FF0003,
            AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_STANDARD_ALL_RGB_INTERLACE,
            AVOC_PICTURE_MODE_STANDARD_ALL_PC = 0x00070001,
            AVOC_PICTURE_MODE_STANDARD_ALL_RGB_PROGRESSIVE = 0x00FF0006,
            AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_CVBS,
            AVOC_PICTURE_MODE_NATURAL_ALL,
            AVOC_PICTURE_MODE_NATURAL_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_MOVIE_ALL = 0x00010002,
            AVOC_PICTURE_MODE_MOVIE_ALL_VDIN_DTV = 0x00FF000A,
            AVOC_PICTURE_MODE_MOVIE_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_GAME_ALL = 0x0001000B,
            AVOC_PICTURE_MODE_GAME_ALL_VDIN_HDMI = 0x00FF000C,
            AVOC_PICTURE_MODE_GAME_ALL_PC = 0x00070002,
            AVOC_PICTURE_MODE_GAME_ALL_RGB_PROGRESSIVE = 0x00FF000D,
            AVOC_PICTURE_MODE_GAME_ALL_LOCAL_RGB,
            AVOC_PICTURE_MODE_GAME_ALL_ANDROID,
            AVOC_PICTURE_MODE_HDR_PLUS_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_HDR_PLUS_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_FILMMAKER_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_FILMMAKER_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_INTELLIGENT_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_INTELLIGENT_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_RETAIL_BRIGHT = 0x00050009,
            AVOC_PICTURE_MODE_RETAIL_DARK = 0x0005000A,
            AVOC_PICTURE_MODE_SEAMLESS = 0x00FF0016,
            AVOC_PICTURE_MODE_STANDARD_NOT_2D,
            AVOC_PICTURE_MODE_ECO_ALL,
        }

        public enum AvocGameModee
        {
            AVOC_GAME_MODE_OFF,
            On,
            Auto,
            Pls,
            Cloud,
        }

        public enum AvocSaveTypee
        {
            AVOC_SAVE_TYPE_CURRENT,
            Live,
            API_SAVE,
            EASM,
            SettingValueOnly,
            User,
            FOREGROUND,
            AVOC_SAVETYPE_MOTION,
        }

        public enum AvocError
        {
            AVOC_ERROR_NONE,
            AVOC_ERROR_NOT_SUPPORTED,
            AVOC_ERROR_SOUND_MODE_BLOCK,
        }
    }
}
