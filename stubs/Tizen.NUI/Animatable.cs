// Stand-in for the OS UI toolkit (Tizen.NUI): a handle whose properties an Animation can change.
namespace Tizen.NUI
{
    public class Animatable : BaseHandle
    {
        public Animatable() { }
    }
}
