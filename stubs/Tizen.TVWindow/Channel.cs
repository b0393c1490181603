// Stand-in for the TV window library's channel (Tizen.TVWindow.Channel): a channel as a monitor reports it; no caller
// reads a member.
namespace Tizen.TVWindow
{
    public class Channel
    {
    }
}
