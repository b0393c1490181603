// Stand-in for the TV picture and sound library's event data (Tizen.TV.System.Avoc.AvocAiAudioSceneBasedEventArgs): the AI sound's scene option changed.
namespace Tizen.TV.System.Avoc
{
    public class AvocAiAudioSceneBasedEventArgs : global::System.EventArgs
    {
        public int Option { get; set; }
    }
}
