// Stand-in for the OS UI toolkit (Tizen.NUI): a long press (with how many fingers).
namespace Tizen.NUI
{
    public class LongPressGesture : Gesture
    {
        public LongPressGesture() { }

        public uint NumberOfTouches { get; set; } = 1;
    }
}
