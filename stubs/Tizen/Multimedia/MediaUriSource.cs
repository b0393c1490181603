// Stand-in for the OS media source by URI (Tizen.Multimedia.MediaUriSource).
namespace Tizen.Multimedia
{
    public class MediaUriSource
    {
        public MediaUriSource(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
    }
}
