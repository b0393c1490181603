using Tizen.TV.FLUX;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// The home's TV window view (one per process): the video canvas that shows the TV behind the tiles, whose player
    /// follows it at once or on a later turn.
    /// </summary>
    public class TvWindowView
    {
        private static TvWindowView instance;

        private TvWindowView()
        {
        }

        public static TvWindowView GetInstance()
        {
            return instance ??= new TvWindowView();
        }

        private VideoCanvasView videoView;

        /// <summary>The canvas the TV's video shows through (made on first use), which a tile shows in its media.</summary>
        public VideoCanvasView VideoView()
        {
            return videoView ??= new VideoCanvasView();
        }

        /// <summary>Whether the player's geometry follows the canvas on a later turn instead of at once.</summary>
        public void AsynchronousPlayerUpdate(bool asynchronous)
        {
            VideoView().AsynchronousPlayerUpdate = asynchronous;
        }

        /// <summary>Whether the video's geometry stops following the canvas.</summary>
        public void DisableAutoUpdateVideoGeometry(bool disable)
        {
            VideoView().DisableAutoUpdateVideoGeometry = disable;
        }
    }
}
