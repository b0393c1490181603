/*
 * Shared constants for the demo player: content folder and file-name markers, extension lists,
 * vconf key paths, display and timer values, and the enums the other classes switch on. DemoConfig
 * watches two of the key paths, the usage mode and the internal demo menu, and a change to either
 * can end the player.
 */
namespace Tizen.TV.App.DemoPlayer
{
    internal static class DemoCommon
    {
        public readonly static string DEMO_FOLDER_USB = "DEMO_AUTO";
        public readonly static string DEMO_FOLDER_INTERNAL = "demo_movie";
        public readonly static string DEMO_PORTRAIT_CONTENT = "portrait_";

        public readonly static string DEMO_PACKAGE_NAME = "com.quavilor.tv.demo-player";
        /// <summary>
        /// Each extension list is a single string of dot-led extensions joined with no separator,
        /// not an array.
        /// </summary>
        public readonly static string DEMO_PHOTO_EXTENSION = ".jpg.jpeg";
        public readonly static string DEMO_VIDEO_EXTENSION = ".ts.avi.mp4.asf.wmv.ogg.flv.mpeg.mkv.tp";
        public readonly static string DEMO_SUBTITLE_EXTENSION = ".smi.srt.sub.ttxt.txt.ssa.ass.psb.sami.mpl";

        /// <summary>
        /// The "db/" and "memory/" strings are vconf key paths and are passed as the key argument
        /// to DemoConfig.SetConfigInt and GetConfigInt.
        /// </summary>
        public readonly static string USB_DEMO_MENU_TYPE = "db/demo-player-tv/play_index";
        public readonly static string INTERNAL_DEMO_MENU_TYPE = "db/internal-demo-player-tv/demo_mode";
        public readonly static string DEMO_USAGE_MODE = "db/menu/support/use_mode";
        public readonly static string DEMO_PORTRAIT_TIMER = "db/internal-demo-player-tv/portrait_timer";
        public readonly static string DEMO_LANDSCAPE_TIMER = "db/internal-demo-player-tv/landscape_timer";
        public readonly static string DEMO_AUTO_ROTATION_MODE = "db/internal-demo-player-tv/rotation_auto_mode";
        public readonly static string DEMO_SENSOR_ROTATION_STATUS = "db/sysman/rotation_state";
        public readonly static string DEMO_PLAYBACK_STATUS = "memory/internal-demo-player-tv/playback_status";
        public readonly static string DEMO_RELAUNCH_TIMER = "memory/usb-launcher-service/start_relaunch_timer";
        /// <summary>
        /// DemoConfig sends the exit event when INTERNAL_DEMO_MENU_TYPE changes to this value.
        /// </summary>
        public const int DEMO_MENU_OFF = -1;
        public const int DEMO_MENU_ALL = 0;

        /// <summary>
        /// 240 by 135 is a 16:9 ratio, since 240 / 135 = 16 / 9.
        /// </summary>
        public const int DEMO_SCREEN_WIDTH = 240;
        public const int DEMO_SCREEN_HEIGHT = 135;

        /// <summary>
        /// Equals the ten entries of DEMO_ROTATION_TIMER below, so the two must change together.
        /// </summary>
        public const int DEMO_ROTATION_TIMER_NUM = 10;
        public readonly static uint[] DEMO_ROTATION_TIMER = { 300, 330, 360, 390, 420, 450, 480, 540, 600, 900 };

        public enum ENDEMO_NOTIFICATION_TYPE
        {
            DEMO_NOTIFICATION_ON_OFF = 0,
            DEMO_NOTIFICATION_RESET,
            DEMO_NOTIFICATION_LANDSCAPE,
            DEMO_NOTIFICATION_PORTRAIT
        };

        public enum ENDEMO_CONTENT_TYPE
        {
            DEMO_CONTENT_LANDSCAPE_VIDEO = 0,
            DEMO_CONTENT_PORTRAIT_VIDEO,
            DEMO_CONTENT_LANDSCAPE_PHOTO,
            DEMO_CONTENT_PORTRAIT_PHOTO
        };

        /// <summary>
        /// DemoVideoControl.ResetVideoRotation switches on these values each time content is
        /// loaded.
        /// </summary>
        public enum ENDEMO_WINDOW_ORIENTATION
        {
            DEMO_WINDOW_LANDSCAPE = 0,
            DEMO_WINDOW_PORTRAIT,
            DEMO_WINDOW_LANDSCAPE_INVERSE,
            DEMO_WINDOW_PORTRAIT_INVERSE,
        };

        /// <summary>
        /// DemoVideoControl.ControlPlayBack takes these as requests; PLAY_PAUSE pauses a playing
        /// video and resumes a paused one.
        /// </summary>
        public enum ENDEMO_PLAYER_STATE
        {
            DEMO_PLAYER_STOP = 0,
            DEMO_PLAYER_PLAY,
            DEMO_PLAYER_PAUSE,
            DEMO_PLAYER_PLAY_PAUSE,
        }

        /// <summary>
        /// The values start at 0 by default, so DEMO_KEY_UNKNOWN, the last, is 19.
        /// </summary>
        public enum ENDEMO_KEY_TYPE
        {
            DEMO_KEY_BACK,
            DEMO_KEY_MENU,
            DEMO_KEY_OK,
            DEMO_KEY_UP,
            DEMO_KEY_DOWN,
            DEMO_KEY_PLAY,
            DEMO_KEY_PAUSE,
            DEMO_KEY_STOP,
            DEMO_KEY_PLAYBACK,
            DEMO_KEY_REWIND,
            DEMO_KEY_FORWARD,
            DEMO_KEY_PREVIOUS,
            DEMO_KEY_NEXT,
            DEMO_KEY_COLOR,
            DEMO_KEY_PLAYBACK_GAME,
            DEMO_KEY_PANEL_ENTER,
            DEMO_KEY_CHANNEL_UP,
            DEMO_KEY_CHANNEL_DOWN,
            DEMO_KEY_CHANNEL_GUIDE,
            DEMO_KEY_UNKNOWN
        };

        public enum ENDEMO_FOLDER_TYPE
        {
            DEMO_CONTENTS_IN_USB = 0,
            DEMO_CONTENTS_IN_INTERNAL
        };

        /// <summary>
        /// Set through DemoUtil.SetDemoPlayBackStatus: PLAYING once a video starts, and ERROR when
        /// player creation, preparation or playback fails or playback is interrupted.
        /// </summary>
        public enum ENDEMO_PLAYBACK_STATUS
        {
            DEMO_PLAYBACK_STOP = 0,
            DEMO_PLAYBACK_PLAYING,
            DEMO_PLAYBACK_NO_FILES,
            DEMO_PLAYBACK_ERROR,
        };

        public enum ENDEMO_MENU_MODE
        {
            DEMO_MENU_LANDSCAPE = 0,
            DEMO_MENU_PORTRAIT,
            DEMO_MENU_ROTATION_REQUEST,
            DEMO_MENU_RESERVED,
            DEMO_MENU_DEFAULT
        }
    }

}
