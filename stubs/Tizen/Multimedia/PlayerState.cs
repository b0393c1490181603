// Stand-in for the OS media player states (Tizen.Multimedia.PlayerState).
namespace Tizen.Multimedia
{
    public enum PlayerState
    {
        Idle,
        Preparing,
        Ready,
        Playing,
        Paused,
    }
}
