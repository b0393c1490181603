// Stand-in for the TV's multiview state monitor (Tizen.TV.ScreenOnScreen.Common.MultiviewMonitor): the TV shows one
// screen here (STATE_SINGLE) until a state is set.
namespace Tizen.TV.ScreenOnScreen.Common
{
    public enum MultiviewState
    {
        STATE_SINGLE,
    }

    public class MultiviewMonitor
    {
        public MultiviewState State { get; set; } = MultiviewState.STATE_SINGLE;
    }
}
