// Stand-in for the TV's screen settings library (Tizen.TV.System.Screen.ScreenAPI): the lux limit of the AI picture
// is kept; 0 is the success the callers log.
namespace Tizen.TV.System.Screen
{
    public static class ScreenAPI
    {
        internal static int LuxLimit { get; private set; }

        public static int ScreenManagerSetLuxLimit(int value)
        {
            LuxLimit = value;
            return 0;
        }
    }
}
