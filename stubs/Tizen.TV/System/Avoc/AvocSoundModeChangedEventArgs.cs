// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocSoundModeChangedEventArgs): the sound mode changed (no member read).
namespace Tizen.TV.System.Avoc
{
    public class AvocSoundModeChangedEventArgs : global::System.EventArgs
    {
    }
}
