// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocPictureModeChangedEventArgs): the picture mode changed: its option value.
namespace Tizen.TV.System.Avoc
{
    public class AvocPictureModeChangedEventArgs : global::System.EventArgs
    {
        public int Option { get; set; }
    }
}
