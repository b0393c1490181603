// Stand-in for the OS text-to-speech states (Tizen.Uix.Tts.State).
namespace Tizen.Uix.Tts
{
    public enum State
    {
        Unavailable,
        Created,
        Ready,
        Playing,
        Paused,
    }
}
