namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// Why the pad was shown, recorded in the statistics with the value for the previous show.
    /// </summary>
    public enum ShowReason
    {
        DigitColorButtonInitial,
        DigitColorButtonToggling,
        DigitButtonInitial,
        DigitButtonToggling,
        ColorButton,
        PlayPauseButton,
        SecureInputButton,
        SwitchingPadByUpDownButton,
        CallByApp,

        /// <summary>
        /// Read by 078 under these names; no member above means the same.
        /// </summary>
        REASON_INVALID
    }
}
