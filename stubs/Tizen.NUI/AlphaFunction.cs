// Stand-in for the OS UI toolkit (Tizen.NUI): an animation's easing curve (kept; values are set at the end, not eased).
namespace Tizen.NUI
{
    public class AlphaFunction : BaseHandle
    {
        public enum BuiltinFunctions
        {
            Linear,
            EaseIn,
            EaseOut,
        }

        public AlphaFunction(BuiltinFunctions function)
        {
            Function = function;
        }

        public AlphaFunction(Vector2 controlPoint0, Vector2 controlPoint1)
        {
            ControlPoint0 = controlPoint0;
            ControlPoint1 = controlPoint1;
        }

        internal BuiltinFunctions Function { get; }
        internal Vector2 ControlPoint0 { get; }
        internal Vector2 ControlPoint1 { get; }
    }
}
