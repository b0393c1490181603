namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// How a channel's lock is shown
    /// </summary>
    public enum LockVariant
    {
        Unlocked,
        Locked,
        Insecure,
    }

    /// <summary>
    /// The lock mode of the channel lock
    /// </summary>
    public enum LockMode
    {
        NONE,
        TIME,
    }
}
