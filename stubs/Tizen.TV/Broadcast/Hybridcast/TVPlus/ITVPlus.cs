// Stand-in for the TV's hybrid broadcast library (Tizen.TV.Broadcast.Hybridcast.TVPlus.ITVPlus): TV Plus on/off, whether it runs.
namespace Tizen.TV.Broadcast.Hybridcast.TVPlus
{
    public interface ITVPlus
    {
        bool SetTVPlusOnOff(bool on);

        bool IsTVPlusLaunched();

        bool GetGenreId(ulong bouquetId, out string genreId);

        bool SetMyTvplus(bool on);

        bool SetDeepLink(string deeplink);

        bool LaunchTVPlusHomeScreen();

        bool CheckTVPlusRatingLock();
    }
}
