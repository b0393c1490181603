// Stand-in for the TV window control library's player: the broadcast picture a video canvas shows (no member is called here).
using Tizen.TV.NUI.VideoWindowControl;

namespace Tizen.TV.Broadcast.TVWindowControl
{
    public class TVWindowControlAPI : IVideoWindowControl
    {
    }
}
