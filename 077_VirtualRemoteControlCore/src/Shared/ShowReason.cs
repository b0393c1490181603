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
    }
}
