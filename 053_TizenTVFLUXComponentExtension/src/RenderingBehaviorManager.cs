/*
 * Keeps a window rendering continuously for a set time and then returns it to on-demand rendering.
 * RenderingBehaviorManager, one shared instance, holds one WindowTimer per window ID. A call for
 * an ID that already has a timer restarts it with the new duration; otherwise a new timer is
 * created, stored and started. When the timer fires, the window goes back to IfRequired, and the
 * finished event makes the manager drop the entry, so the next call builds a fresh WindowTimer.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Window = Tizen.NUI.Window;

namespace Tizen.TV.FLUX.Component.Extension
{
    internal class WindowTimer
    {
        private EventHandler<int> renderFinishedEventHandler;
        private Window window;
        private Timer timer;
        private readonly int windowID;

        public WindowTimer(Window window, int windowID)
        {
            this.window = window;
            this.windowID = windowID;
        }

        internal void UpdateRendering(uint duration)
        {
            FluxExLogger.DebugP("Rendering Start : %d1", duration);

            if (timer == null)
            {
                // The 100 ms interval is replaced by the requested duration below, before the
                // timer starts.
                timer = new Timer(100);
            }

            // Detaching before attaching again keeps exactly one Tick handler, so a new call
            // extends the period rather than stacking callbacks: calling with 500 and then, 200 ms
            // later, with 300 keeps rendering continuous until 300 ms after the second call.
            if (timer.IsRunning() == true)
            {
                timer.Tick -= RenderTimer_Tick;
                timer.Stop();
            }

            timer.Interval = duration;
            timer.Tick += RenderTimer_Tick;
            timer.Start();

            // Only IfRequired is switched; the tick later sets IfRequired unconditionally.
            if (window.RenderingBehavior == RenderingBehaviorType.IfRequired)
            {
                window.RenderingBehavior = RenderingBehaviorType.Continuously;
            }
        }

        internal event EventHandler<int> RenderFinishedEvent
        {
            add
            {
                renderFinishedEventHandler += value;
            }

            remove
            {
                renderFinishedEventHandler -= value;
            }
        }

        /// <summary>
        /// Returning false stops the timer from repeating. The finished handlers run before the
        /// timer and window are released, and this WindowTimer is not used again after finishing.
        /// </summary>
        private bool RenderTimer_Tick(object source, Timer.TickEventArgs e)
        {
            window.RenderingBehavior = RenderingBehaviorType.IfRequired;
            renderFinishedEventHandler(this, windowID);

            FluxExLogger.DebugP("RenderingBehaviorType.IfRequired");
            timer.Tick -= RenderTimer_Tick;
            timer.Dispose();
            timer = null;

            window = null;
            return false;
        }
    }

    internal class RenderingBehaviorManager
    {
        /// <summary>
        /// An entry exists only while its timer is pending.
        /// </summary>
        private readonly Dictionary<int, WindowTimer> WindowTimerDictionary = new Dictionary<int, WindowTimer>();
        private readonly Animation animator = new Animation();

        private RenderingBehaviorManager()
        {
            animator.Finished += Animator_Finished;
        }

        private void Animator_Finished(object sender, EventArgs e)
        {
            FluxExLogger.DebugP("Animator_Finished");
        }

        /// <summary>
        /// Stop and Clear first, so the shared animator holds only this call's animation and each
        /// call replaces the previous one.
        /// </summary>
        internal void UpdateRendering(View view, int duration)
        {
            // To enable rendering updates during animation
            animator.Stop();
            animator.Clear();
            animator.AnimateTo(view, "Opacity", 0f, 0, duration);
            animator.Play();

            FluxExLogger.DebugP("Rendering Start : %d1", duration);
        }

        internal void UpdateRendering(Window window, int windowID, uint duration)
        {
            if (window == null)
            {
                FluxExLogger.DebugP("Window is null, rendering skip");
                return;
            }

            if (WindowTimerDictionary.TryGetValue(windowID, out WindowTimer windowTimer) == true)
            {
                if (windowTimer != null)
                {
                    windowTimer.UpdateRendering(duration);
                    return;
                }
            }

            windowTimer = new WindowTimer(window, windowID);

            // The entry is stored before the timer starts, so it is present when the finished
            // event removes it.
            WindowTimerDictionary[windowID] = windowTimer;

            windowTimer.RenderFinishedEvent += WindowTimer_RenderFinishedEvent;

            windowTimer.UpdateRendering(duration);
        }

        private void WindowTimer_RenderFinishedEvent(object sender, int windowID)
        {
            if (WindowTimerDictionary.TryGetValue(windowID, out WindowTimer windowTimer) == true)
            {
                windowTimer.RenderFinishedEvent -= WindowTimer_RenderFinishedEvent;

                WindowTimerDictionary.Remove(windowID);
            }
        }

        /// <summary>
        /// The constructor is private, so every caller shares this instance and its dictionary.
        /// </summary>
        public static RenderingBehaviorManager Instance { get; } = new RenderingBehaviorManager();
    }
}
