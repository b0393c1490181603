namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Values of platform settings the CoBA parts read through FSConfigAdapter: the revised-terms popup mode
    /// (DISCLAIMER_REVISED_POPUP; NONE is 0, as its reader shows) and the channel category (TV_CHANNEL_CATEGORY; no
    /// file gives BROKEN's number: 0 is left for a category not set).
    /// </summary>
    public static class PlatformHelper
    {
        public enum POPUP_MODE
        {
            NONE = 0,
        }

        public enum ChannelCategory
        {
            BROKEN = 1,
        }
    }
}
