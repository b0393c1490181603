// Stand-in for the OS text-to-speech modes (Tizen.Uix.Tts.Mode).
namespace Tizen.Uix.Tts
{
    public enum Mode
    {
        Default,
        ScreenReader,
    }
}
