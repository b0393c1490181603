// Stand-in for the OS UI toolkit (Tizen.NUI): a rotation by an angle about an axis.
namespace Tizen.NUI
{
    public class Rotation
    {
        public Rotation() : this(new Radian(0), Vector3.ZAxis) { }

        public Rotation(Radian angle, Vector3 axis)
        {
            Angle = angle; Axis = axis;
        }

        internal Radian Angle { get; }
        internal Vector3 Axis { get; }
    }
}
