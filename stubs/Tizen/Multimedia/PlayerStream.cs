// Stand-in for an OS player stream (audio or video): active or not.
namespace Tizen.Multimedia
{
    public class PlayerStream
    {
        internal PlayerStream()
        {
        }

        internal bool Active { get; private set; } = true;

        public void Activate()
        {
            Active = true;
        }

        public void Deactivate()
        {
            Active = false;
        }
    }
}
