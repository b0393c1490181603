// Stand-in for the TV platform's cursor manager utility (Tizen.TV.Application.Window.Utils.CursorMgrUtil): its direction values.
namespace Tizen.TV.Application.Window.Utils
{
    public class CursorMgrUtil
    {
        /// <summary>The pointer's directions, numbered in the order written (no file gives the platform's numbers).</summary>
        public enum Direction
        {
            Left,
            Right,
            LTR,
            RTL,
        }
    }
}
