// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocHdrModeChangedEventArgs): the HDR mode changed: its option value.
namespace Tizen.TV.System.Avoc
{
    public class AvocHdrModeChangedEventArgs : global::System.EventArgs
    {
        public int Option { get; set; }
    }
}
