// Stand-in for the OS UI toolkit (Tizen.NUI): a tap (how many taps).
namespace Tizen.NUI
{
    public class TapGesture : Gesture
    {
        public TapGesture() { }

        public uint NumberOfTaps { get; set; } = 1;
    }
}
