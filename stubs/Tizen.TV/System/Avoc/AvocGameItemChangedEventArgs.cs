// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocGameItemChangedEventArgs): the game mode changed (no member read).
namespace Tizen.TV.System.Avoc
{
    public class AvocGameItemChangedEventArgs : global::System.EventArgs
    {
    }
}
