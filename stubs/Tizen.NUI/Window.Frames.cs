// Stand-in for the OS UI toolkit (Tizen.NUI): the window's frames on the headless main loop, which draw nothing but
// call the frame-update, frame-rendered and frame-presented callbacks as a render loop does.
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Tizen.Applications;

namespace Tizen.NUI
{
    public partial class Window
    {
        private RenderingBehaviorType renderingBehavior = RenderingBehaviorType.IfRequired;
        private bool framePosted;
        private int frameTimer;
        private long lastFrame;

        /// <summary>True on the thread that runs (or is about to run) the app's main loop.</summary>
        private static bool OnLoop => SynchronizationContext.Current is TizenSynchronizationContext;

        /// <summary>
        /// Asks for one frame: it comes on the main loop after the work queued before it. Only the thread running the
        /// loop gets frames (elsewhere no frame is drawn).
        /// </summary>
        internal void RequestFrame()
        {
            if (framePosted || !OnLoop) return;
            framePosted = true;
            CoreApplication.Post(() =>
            {
                framePosted = false;
                DrawFrame();
            });
        }

        /// <summary>While rendering continuously, a frame every 16 ms of the loop; back to frames asked for after.</summary>
        private void RenderContinuously(RenderingBehaviorType behavior)
        {
            if (behavior == RenderingBehaviorType.Continuously && frameTimer == 0 && OnLoop)
            {
                int timer = 0;
                timer = frameTimer = CoreApplication.AddTimer(16, () =>
                {
                    DrawFrame();
                    return frameTimer == timer;
                });
                RequestFrame();
            }
            else if (behavior != RenderingBehaviorType.Continuously && frameTimer != 0)
            {
                CoreApplication.RemoveTimer(frameTimer);
                frameTimer = 0;
            }
        }

        /// <summary>A frame: each frame-update callback with the seconds since the last frame, then once each the
        /// rendered and presented callbacks kept before it.</summary>
        private void DrawFrame()
        {
            long now = Stopwatch.GetTimestamp();
            float elapsed = lastFrame == 0 ? 0f : (float)((now - lastFrame) / (double)Stopwatch.Frequency);
            lastFrame = now;
            foreach (FrameUpdateCallbackInterface callback in updateCallbacks.ToArray())
            {
                if (updateCallbacks.Contains(callback)) callback.OnUpdate(elapsed);
            }
            foreach (List<KeyValuePair<FrameCallbackType, int>> kept in new[] { renderedCallbacks, presentedCallbacks })
            {
                var due = new List<KeyValuePair<FrameCallbackType, int>>(kept);
                kept.Clear();
                foreach (KeyValuePair<FrameCallbackType, int> callback in due) callback.Key(callback.Value);
            }
        }
    }
}
