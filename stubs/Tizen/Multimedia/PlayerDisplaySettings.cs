// Stand-in for the OS player display settings (Tizen.Multimedia.PlayerDisplaySettings): kept.
namespace Tizen.Multimedia
{
    public class PlayerDisplaySettings
    {
        internal PlayerDisplaySettings()
        {
        }

        public Rotation Rotation { get; set; }

        internal bool VisibleAtPreparing { get; private set; }

        public void SetVisibleAtPreparing(bool visible)
        {
            VisibleAtPreparing = visible;
        }
    }
}
