using System;
using System.IO;
using System.Threading;

namespace Tizen.TV.System.PAM
{
    /// <summary>
    /// shows a picture on one display plane
    /// </summary>
    internal class ImageEngine : IDisposable
    {
        /// <summary>
        /// signalled when the plane is taken over (scalers only)
        /// </summary>
        public EventWaitHandle waitHandle;

        private string preparedUrl;
        private string shownUrl;

        public event EventHandler OnShowFinished;
        public event EventHandler OnHideFinished;

        public ImageEngine(PAMResource resource)
        {
            Resource = resource;
            if (resource != PAMResource.Graphics)
            {
                waitHandle = new AutoResetEvent(false);
            }
        }

        /// <summary>
        /// plane of this engine
        /// </summary>
        public PAMResource Resource { get; }

        /// <summary>
        /// sets the picture the next Show displays
        /// </summary>
        /// <param name="url">absolute path of image</param>
        public void Prepare(string url)
        {
            if (!File.Exists(url))
            {
                throw new InvalidOperationException("cannot prepare " + url);
            }
            preparedUrl = url;
        }

        /// <summary>
        /// displays the prepared picture
        /// </summary>
        public void Show()
        {
            if (preparedUrl == null)
            {
                throw new InvalidOperationException("nothing prepared");
            }
            bool skipped = preparedUrl == shownUrl;
            shownUrl = preparedUrl;
            OnShowFinished?.Invoke(this, new ShowEventArgs(skipped));
        }

        /// <summary>
        /// removes the picture from the plane
        /// </summary>
        public void Hide()
        {
            shownUrl = null;
            preparedUrl = null;
            OnHideFinished?.Invoke(this, new EventArgs());
        }

        public void Dispose()
        {
            waitHandle?.Dispose();
        }
    }
}
