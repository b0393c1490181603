namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// How a channel's number is changed in the channel manager
    /// </summary>
    public enum MoveMode
    {
        ModeNone,
        ModeMove,
        ModeDigital,
        ModeAnalog,
        ModeDigitalAstra,
        ModeSwap,
    }

    /// <summary>
    /// The item picked first for a swap of two channels
    /// </summary>
    public class SwapItem
    {
    }
}
