// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.TVPlus.ITVPlus): TV Plus on/off, whether it runs, its rating lock, deep link and channel logos.
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.Broadcast.Hybridcast.TVPlus
{
    public interface ITVPlus
    {
        bool SetTVPlusOnOff(bool on);

        bool IsTVPlusLaunched();

        bool GetGenreId(ulong bouquetId, out string genreId);

        bool CheckTVPlusRatingLock();

        bool SetMyTvplus(bool on);

        bool SetDeepLink(string deepLink);

        bool LaunchTVPlusHomeScreen();

        bool GetChannelLogo(ulong serviceId, ChannelLogoSize size, out string path);
    }
}
