namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Status codes sent back in Bixby responses.
    /// </summary>
    public enum BixbyResponseStatus
    {
        Failure = 0,
        Success = 1,
        /// <summary>
        /// status to response, if the favourite channel list is not existing.
        /// </summary>
        NotExistsFavChList = 2,
    }
}
