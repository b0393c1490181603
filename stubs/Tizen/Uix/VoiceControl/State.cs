// Stand-in for the OS voice control client's state (Tizen.Uix.VoiceControl.State).
namespace Tizen.Uix.VoiceControl
{
    public enum State
    {
        None,
        Initialized,
        Ready,
        Unavailable
    }
}
