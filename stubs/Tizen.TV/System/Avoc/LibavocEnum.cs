// Stand-in for the TV picture library's picture and game modes (Tizen.TV.System.Avoc.LibavocEnum); no file gives their numbers:
// declared in the order their caller names them, from 0.
namespace Tizen.TV.System.Avoc
{
    public static class LibavocEnum
    {
        public enum AvocPictureModee
        {
            AVOC_PICTURE_MODE_NONE,
            AVOC_PICTURE_MODE_DYNAMIC_ALL,
            AVOC_PICTURE_MODE_DYNAMIC_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_DYNAMIC_ALL_RGB_INTERLACE,
            AVOC_PICTURE_MODE_DYNAMIC_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_STANDARD_ALL,
            AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_STANDARD_ALL_RGB_INTERLACE,
            AVOC_PICTURE_MODE_STANDARD_ALL_PC,
            AVOC_PICTURE_MODE_STANDARD_ALL_RGB_PROGRESSIVE,
            AVOC_PICTURE_MODE_STANDARD_ALL_VDIN_CVBS,
            AVOC_PICTURE_MODE_NATURAL_ALL,
            AVOC_PICTURE_MODE_NATURAL_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_MOVIE_ALL,
            AVOC_PICTURE_MODE_MOVIE_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_MOVIE_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_GAME_ALL,
            AVOC_PICTURE_MODE_GAME_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_GAME_ALL_PC,
            AVOC_PICTURE_MODE_GAME_ALL_RGB_PROGRESSIVE,
            AVOC_PICTURE_MODE_GAME_ALL_LOCAL_RGB,
            AVOC_PICTURE_MODE_GAME_ALL_ANDROID,
            AVOC_PICTURE_MODE_HDR_PLUS_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_HDR_PLUS_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_FILMMAKER_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_FILMMAKER_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_INTELLIGENT_ALL_VDIN_DTV,
            AVOC_PICTURE_MODE_INTELLIGENT_ALL_VDIN_HDMI,
            AVOC_PICTURE_MODE_RETAIL_BRIGHT,
            AVOC_PICTURE_MODE_RETAIL_DARK,
            AVOC_PICTURE_MODE_SEAMLESS,
            AVOC_PICTURE_MODE_STANDARD_NOT_2D,
            AVOC_PICTURE_MODE_ECO_ALL,
        }

        public enum AvocGameModee
        {
            AVOC_GAME_MODE_OFF,
        }

        public enum AvocSaveTypee
        {
            AVOC_SAVE_TYPE_CURRENT,
        }

        public enum AvocError
        {
            AVOC_ERROR_NONE,
        }
    }
}
