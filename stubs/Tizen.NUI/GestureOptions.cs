// Stand-in for the OS UI toolkit (Tizen.NUI): the gesture timings (kept; no gesture is detected from them here).
namespace Tizen.NUI
{
    public class GestureOptions
    {
        public static GestureOptions Instance { get; } = new GestureOptions();

        internal int DoubleTapTimeout { get; private set; }
        internal int LongPressMinimumHoldingTime { get; private set; }

        public void SetDoubleTapTimeout(int milliSecond) => DoubleTapTimeout = milliSecond;

        public void SetLongPressMinimumHoldingTime(int milliSecond) => LongPressMinimumHoldingTime = milliSecond;
    }
}
