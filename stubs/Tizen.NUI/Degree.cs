// Stand-in for the OS UI toolkit (Tizen.NUI): an angle in degrees.
namespace Tizen.NUI
{
    public class Degree
    {
        public Degree(float value)
        {
            Value = value;
        }

        public float Value { get; set; }
    }
}
