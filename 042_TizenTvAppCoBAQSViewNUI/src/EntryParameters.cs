/*
 * Holds launch arguments as static strings shared app-wide; AppStates reads launch_mode to skip
 * reshowing the window when it is "init".
 */
using Log = Tizen.Log;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    public class EntryParameters
    {
        public static string type;
        public static string cmd;
        public static string tts;
        public static string appID;
        public static string force_exit;
        public static string launch_mode;
    }
}
