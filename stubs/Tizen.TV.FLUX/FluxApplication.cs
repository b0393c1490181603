// Stand-in for the TV's UI framework (FLUX): the base of its apps, on the OS app lifecycle and main loop.
using System;
using System.Threading;
using Tizen.Applications;
using Tizen.NUI;

namespace Tizen.TV.FLUX
{
    /// <summary>
    /// An app of the UI framework: the toolkit's app on the OS lifecycle and main loop (<see cref="NUIApplication"/>), work posted to
    /// the UI thread, and the framework's resource tasks. Nothing is loaded in the background here (no fonts, no
    /// textures), so a wait for the resource tasks ends on the main loop's next turn.
    /// </summary>
    public class FluxApplication : NUIApplication
    {
        public enum ResourceTaskType
        {
            ResourceTaskLayout,
            UI,
            All,
        }

        private static int lastResourceCallbackId;

        /// <summary>True once the app has terminated.</summary>
        public static bool IsTerminated { get; private set; }

        public FluxApplication()
        {
        }

        public FluxApplication(WindowMode windowMode) : base(windowMode)
        {
        }

        /// <summary>Prepares the framework's resources before the first view is made: none is loaded here.</summary>
        public static void Preinitialize()
        {
        }

        /// <summary>Loads the fonts ahead: no font is drawn here, so there is nothing to load.</summary>
        protected void FontPreInitialize()
        {
        }

        /// <summary>Runs the work on the UI (main loop) thread, after the work posted before it.</summary>
        public void ToUIThreadPost(Action action)
        {
            Post(action);
        }

        /// <summary>
        /// Calls back (with the id of this request) once the pending resource tasks of the type have completed, or
        /// when the timeout passes; none is ever pending here, so the call comes on the main loop's next turn.
        /// </summary>
        public static void AddResourceTaskCompletedCallback(Action<uint> callback, int timeoutMilliSeconds, ResourceTaskType type)
        {
            uint id = (uint)Interlocked.Increment(ref lastResourceCallbackId);
            Post(() => callback?.Invoke(id));
        }

        /// <summary>Calls the function (no arguments) once, when the main loop is next idle: on its next turn.</summary>
        public bool AddIdle(Delegate func)
        {
            Post(() => func.DynamicInvoke());
            return true;
        }

        protected override void OnTerminate()
        {
            IsTerminated = true;
            base.OnTerminate();
        }
    
        /// <summary>The same with the timeout given as an unsigned number of milliseconds.</summary>
        public static void AddResourceTaskCompletedCallback(Action<uint> callback, uint timeoutMilliSeconds, ResourceTaskType type)
            => AddResourceTaskCompletedCallback(callback, (int)timeoutMilliSeconds, type);
    }
}
