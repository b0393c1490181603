// Stand-in for the TV platform's BPI library (Tizen.TV.Service.CoBA.BPI.Library): a timer that a presentation makes (LibraryBase.GetTimer) and runs on its main loop.
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.BPI.Library
{
    public abstract class CSTimer
    {
        /// <summary>Starts ticking: each tick calls the handler's OnTimer, which keeps the timer running while it returns true.</summary>
        public abstract void Start([CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0);

        /// <summary>Stops ticking.</summary>
        public abstract void Stop(bool force = false);

        public abstract void SetHandler(ITimer timer);

        /// <summary>Detaches the timer from its ticks for good.</summary>
        public abstract void Delete();
    }
}
