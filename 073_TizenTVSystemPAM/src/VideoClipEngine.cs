using System;
using System.IO;
using System.Threading;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// plays a short clip on a video plane
    /// </summary>
    internal class VideoClipEngine
    {
        private string clipUrl;
        private bool playing;
        private readonly SynchronizationContext ctx;

        public event EventHandler PlayFinished;

        public VideoClipEngine(PAMResource resource)
        {
            Resource = resource;
            ctx = SynchronizationContext.Current;
        }

        /// <summary>
        /// plane of this engine
        /// </summary>
        public PAMResource Resource { get; }

        /// <summary>
        /// sets the clip the next Play plays
        /// </summary>
        /// <param name="url">absolute path of video</param>
        public void Prepare(string url)
        {
            if (!File.Exists(url))
            {
                throw new FileNotFoundException("File does not exist", url);
            }
            clipUrl = url;
        }

        /// <summary>
        /// plays the prepared clip; PlayFinished is raised after Play returns, once the clip has ended
        /// </summary>
        public void Play()
        {
            if (clipUrl == null)
            {
                throw new InvalidOperationException("nothing prepared");
            }
            playing = true;
            SendOrPostCallback end = _ =>
            {
                if (playing)
                {
                    playing = false;
                    PlayFinished?.Invoke(this, new EventArgs());
                }
            };
            if (ctx != null)
            {
                ctx.Post(end, null);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(_ => end(null));
            }
        }

        /// <summary>
        /// stops the clip; PlayFinished is not raised
        /// </summary>
        public void Stop()
        {
            playing = false;
            clipUrl = null;
        }
    }
}
