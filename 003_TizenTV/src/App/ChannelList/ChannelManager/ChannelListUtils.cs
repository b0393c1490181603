namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Limits of the channel numbers the user gives (the copy's target number): the numbers the number entry takes.
    /// </summary>
    internal static class ChannelListUtils
    {
        public const int MIN_RCN_VALUE = 1;
        public const int MAX_RCN_VALUE = 9999;
    }
}
