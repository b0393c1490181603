// Stand-in for the OS player stream control (Tizen.Multimedia.StreamControl): the audio and video streams.
namespace Tizen.Multimedia
{
    public class StreamControl
    {
        internal StreamControl()
        {
        }

        public PlayerStream Audio { get; } = new PlayerStream();

        public PlayerStream Video { get; } = new PlayerStream();
    }
}
