// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocFmmSignalStatusEventArgs): the filmmaker-mode signal changed (no member read).
namespace Tizen.TV.System.Avoc
{
    public class AvocFmmSignalStatusEventArgs : global::System.EventArgs
    {
    }
}
