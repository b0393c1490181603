// Stand-in for the OS UI toolkit (Tizen.NUI): the graphics scaling of the screen (none here: a factor of 1).
namespace Tizen.NUI
{
    internal class GraphicsTypeManager
    {
        public static GraphicsTypeManager Instance { get; } = new GraphicsTypeManager();

        public float ScalingFactor => 1f;
    }
}
