using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// The video of a rich notification in its banner: its view shows the thumbnail where the video plays; the
    /// video's uri and type are kept for the player.
    /// </summary>
    public class RichVideo : Layout
    {
        public ImageView videoView;
        private readonly bool isMuted;

        public RichVideo(NotificationInfo.Video video, bool isMuted) : base(LayoutTypes.Frame)
        {
            Video = video;
            this.isMuted = isMuted;
        }

        public NotificationInfo.Video Video { get; }

        public string ThumbnailUrl { get; set; }

        /// <summary>Shows the video's view (its thumbnail) over the whole of this layout.</summary>
        public void Start()
        {
            NotiLogger.Info($"video {Video?.Type} {Video?.Uri} muted {isMuted}");
            if (videoView == null)
            {
                videoView = new ImageView() { Name = "videoView" };
                Add(videoView);
            }
            videoView.ResourceUrl = ThumbnailUrl;
            UpdateVideoPosition();
            videoView.Show();
        }

        /// <summary>Puts the video's view back over this layout.</summary>
        public void UpdateVideoPosition()
        {
            if (videoView == null)
            {
                return;
            }
            videoView.Position2D = new Tizen.NUI.Position2D(0, 0);
            videoView.Size2D = new Tizen.NUI.Size2D((int)Size.Width, (int)Size.Height);
        }
    }
}
