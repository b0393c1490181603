// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocFmmSignalStatusEventArgs): the filmmaker-mode signal changed: its option value.
namespace Tizen.TV.System.Avoc
{
    public class AvocFmmSignalStatusEventArgs : global::System.EventArgs
    {
        public int Option { get; set; }
    }
}
