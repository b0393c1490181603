// Stand-in for the OS UI toolkit (Tizen.NUI): the gesture recognisers' timings (kept; gestures here come only from touch lines).
namespace Tizen.NUI
{
    public class GestureOptions
    {
        public static GestureOptions Instance { get; } = new GestureOptions();

        internal int DoubleTapTimeout { get; private set; }
        internal int LongPressMinimumHoldingTime { get; private set; }

        public void SetDoubleTapTimeout(int milliseconds) => DoubleTapTimeout = milliseconds;

        public void SetLongPressMinimumHoldingTime(int milliseconds) => LongPressMinimumHoldingTime = milliseconds;
    }
}
