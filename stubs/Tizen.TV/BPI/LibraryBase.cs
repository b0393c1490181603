// Stand-in for the TV platform's BPI library (Tizen.TV.Service.CoBA.BPI.Library): what a presentation lends the core (its timers).
namespace Tizen.TV.Service.CoBA.BPI.Library
{
    public abstract class LibraryBase
    {
        /// <summary>A new timer of the given interval in milliseconds, not yet started.</summary>
        public abstract CSTimer GetTimer(uint ms);
    }
}
