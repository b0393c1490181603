namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// Why the pad was hidden, reported in the hide statistics event.
    /// </summary>
    public enum HideReason
    {
        KEY_RETURN,
        KEY_EXIT,
        Done_Button,
        Timeout,
        Option_Button,
        Color_Button,
        Setting_Button,
        ETC,

        /// <summary>
        /// Read by 078 under these names; no member above means the same.
        /// </summary>
        SWDS
    };
}
