// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.TVPlus.ITVPlus): TV Plus on/off, whether it runs.
namespace Tizen.TV.Broadcast.Hybridcast.TVPlus
{
    public interface ITVPlus
    {
        bool SetTVPlusOnOff(bool on);

        bool IsTVPlusLaunched();
    }
}
