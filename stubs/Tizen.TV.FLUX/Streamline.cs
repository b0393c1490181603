// Stand-in for the TV's UI framework (FLUX): profiler annotations (Streamline); an annotation is only counted, nothing records it here.
namespace Tizen.TV.FLUX.Component
{
    public static class Streamline
    {
        public enum AnnotateColor
        {
            White,
            Blue,
            Cyan,
            DarkGrey,
            LightGrey,
            BLUE_1,
            RED,
            YELLOW_1,
        }

        private static uint nextChannel = 100;

        public static void AnnotateChannelColor(uint channel, AnnotateColor color, string text)
        {
        }

        /// <summary>Opens an annotation on a new channel and gives the channel's number.</summary>
        public static uint AnnotateChannelColorAutoincrement(AnnotateColor color, string text)
        {
            return global::System.Threading.Interlocked.Increment(ref nextChannel);
        }

        public static void AnnotateChannelEnd(uint channel, string text = null)
        {
        }

        /// <summary>Prepares the process's annotations (nothing records them here).</summary>
        public static void AnnotateSetup()
        {
        }
    }
}
