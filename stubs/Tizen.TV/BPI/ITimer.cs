// Stand-in for the TV platform's BPI library (Tizen.TV.Service.CoBA.BPI.Library): the handler a CSTimer calls on each tick.
namespace Tizen.TV.Service.CoBA.BPI.Library
{
    public interface ITimer
    {
        /// <summary>Called on each tick; true keeps the timer running, false stops it.</summary>
        bool OnTimer();
    }
}
