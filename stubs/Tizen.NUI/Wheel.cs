// Stand-in for the OS UI toolkit (Tizen.NUI): a wheel turned (its kind and direction). No wheel here: nothing raises one
// unless a caller makes it.
namespace Tizen.NUI
{
    public class Wheel : BaseHandle
    {
        public enum WheelType
        {
            MouseWheel,
        }

        public Wheel() { }

        public WheelType Type { get; set; }

        /// <summary>The direction: -1 away from the user (up), 1 towards (down).</summary>
        public int Z { get; set; }
    }
}
