// Stand-in for the toolkit's blur capture (Tizen.NUI.BlurCapture): whether it was initialized is kept.
namespace Tizen.NUI
{
    public class BlurCapture
    {
        public static BlurCapture Instance { get; } = new BlurCapture();

        public bool Initialized { get; private set; }

        public void Initialize() => Initialized = true;
    }
}
