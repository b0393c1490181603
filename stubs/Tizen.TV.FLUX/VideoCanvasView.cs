// Stand-in for the TV's UI framework (FLUX): the view that leaves a hole in the UI for the video below it.
namespace Tizen.TV.FLUX
{
    /// <summary>A view marking where the video shows; no video plays here. Its settings are kept.</summary>
    public class VideoCanvasView : FluxView
    {
        private bool paused;

        /// <summary>The corners' radius in layout units.</summary>
        public float UnitCornerRadius { get; set; }

        /// <summary>Whether the player's geometry follows the view on a later turn instead of at once.</summary>
        public bool AsynchronousPlayerUpdate { get; set; }

        /// <summary>The view's type name, as logs show it.</summary>
        public string GetTypeName() => GetType().Name;

        /// <summary>True until the view is disposed.</summary>
        public bool HasBody() => !Disposed;

        /// <summary>Stops the video hole following the view, until <see cref="Resume"/>.</summary>
        public void Pause() => paused = true;

        public void Resume() => paused = false;

        /// <summary>Moves the video to the pixel rectangle given: there is no video here, so nothing moves.</summary>
        public void ForceUpdateVideoGeometry(int x, int y, int width, int height)
        {
        }

        /// <summary>The video window that follows the view; kept.</summary>
        public void SetPlayer(Tizen.TV.NUI.VideoWindowControl.IVideoWindowControl player) => this.player = player;

        private Tizen.TV.NUI.VideoWindowControl.IVideoWindowControl player;

        /// <summary>Sends the view's window position to the player again: there is no video here, so nothing moves.</summary>
        public void ForceUpdateWindowInformation()
        {
        }

        /// <summary>Whether the video's geometry stops following the view; kept.</summary>
        public bool DisableAutoUpdateVideoGeometry { get; set; }
    }
}
