// Stand-in for the OS UI toolkit (Tizen.NUI): an angle in radians.
using System;

namespace Tizen.NUI
{
    public class Radian
    {
        public Radian(float value)
        {
            Value = value;
        }

        public Radian(Degree degree) : this((float)(degree.Value * Math.PI / 180)) { }

        public float Value { get; set; }

        public static implicit operator Radian(Degree degree) => degree == null ? null : new Radian(degree);
    }
}
