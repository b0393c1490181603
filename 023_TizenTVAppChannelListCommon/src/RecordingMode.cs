namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Whether a channel is being recorded or time-shifted (Unknown: not asked yet)
    /// </summary>
    public enum RecordingMode
    {
        Unknown = -1,
        Idle,
        Recording,
        Timeshifting,
    }

    /// <summary>
    /// Which recording popup to show, by what is running and what the user edits
    /// </summary>
    public enum RecordingPopupState
    {
        RecordingOnChannels,
        RecordingOnFavorites,
        TimeshiftingOnChannels,
        TimeshiftingOnFavorites,
    }
}
