// Stand-in for the OS voice-control widget states (Tizen.Uix.VoiceControlWidget.State).
namespace Tizen.Uix.VoiceControlWidget
{
    public enum State
    {
        None,
        Initialized,
        Ready,
    }
}
