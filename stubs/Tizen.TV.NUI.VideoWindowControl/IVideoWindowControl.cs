// Stand-in for the TV's video window control library: what moves the video under a view's hole (no member is called here).
namespace Tizen.TV.NUI.VideoWindowControl
{
    public interface IVideoWindowControl
    {
    }
}
