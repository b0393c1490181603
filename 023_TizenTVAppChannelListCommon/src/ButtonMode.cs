/*
 * Button modes numbered from 0: primary, secondary, time lock.
 */
namespace Tizen.TV.App.ChannelList.Common
{
    public enum ButtonMode
    {
        Primary = 0,
        Secondary,
        TimeLock,
    }
}
