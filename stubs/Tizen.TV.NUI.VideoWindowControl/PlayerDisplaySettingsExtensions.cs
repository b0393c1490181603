// Stand-in for the TV's video window control library: the player display settings' video window.
using Tizen.Multimedia;

namespace Tizen.TV.NUI.VideoWindowControl
{
    public static class PlayerDisplaySettingsExtensions
    {
        /// <summary>The video window of the player's display; there is no video window here, so null.</summary>
        public static IVideoWindowControl GetVideoWindowControl(this PlayerDisplaySettings settings)
        {
            return null;
        }
    }
}
