// Stand-in for the TV's sound manager (Tizen.TV.Multimedia.SpeakerSelectionChangeEvent): the route a speaker selection was set to.
namespace Tizen.TV.Multimedia
{
    public class SpeakerSelectionChangeEvent : global::System.EventArgs
    {
        public SpeakerSelectionChangeEvent(SoundTvOutputRoute route)
        {
            Route = route;
        }

        public SoundTvOutputRoute Route { get; }
    }
}
