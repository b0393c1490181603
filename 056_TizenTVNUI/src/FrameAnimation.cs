/*
 * Plays image frames on a single Timer. Attach sets the target view, Play restarts from frame 0
 * and advances one image per tick, and Stop ends the timer without resetting the image.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A frame-by-frame image animation: the attached image view shows the images of ImageArray in turn, FPS a
    /// second, once or looping; stopping leaves the frame shown.
    /// </summary>
    internal class FrameAnimation
    {
        private ImageView target;
        private Timer timer;
        private int frame;

        public string[] ImageArray { get; set; }

        public int FPS { get; set; } = 60;

        public bool Looping { get; set; }

        public void Attach(ImageView imageView)
        {
            target = imageView;
        }

        public void Detach()
        {
            Stop();
            target = null;
        }

        public void Play()
        {
            // Stopping first keeps only one timer running, even when Play is called twice.
            Stop();
            if (target == null || ImageArray == null || ImageArray.Length == 0)
            {
                return;
            }
            frame = 0;
            target.ResourceUrl = ImageArray[0];
            // Integer milliseconds: 60 FPS gives 16 ms. A zero or negative FPS falls back to 60.
            timer = new Timer((uint)(1000 / (FPS > 0 ? FPS : 60)));
            timer.Tick += (s, e) =>
            {
                frame++;
                // With three images, the ticks show frames 1 and 2; the third tick returns false,
                // which ends the timer with frame 2 still shown, unless Looping wraps back to 0.
                if (frame >= ImageArray.Length)
                {
                    if (!Looping)
                    {
                        return false;
                    }
                    frame = 0;
                }
                target.ResourceUrl = ImageArray[frame];
                return true;
            };
            timer.Start();
        }

        public void Stop()
        {
            timer?.Stop();
            timer = null;
        }

        /// <summary>
        /// The end action is ignored; this behaves like Stop().
        /// </summary>
        public void Stop(Animation.EndActions action)
        {
            Stop();
        }
    }
}
