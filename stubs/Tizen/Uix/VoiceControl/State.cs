// Stand-in for the OS voice-control client states (Tizen.Uix.VoiceControl.State).
namespace Tizen.Uix.VoiceControl
{
    public enum State
    {
        None,
        Initialized,
        Ready,
    }
}
