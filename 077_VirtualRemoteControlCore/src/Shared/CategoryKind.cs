/*
 * Pad categories, with None at 0. ColorPadSolo is 5 here but 2 in ContentPageKind, so the numbers
 * of shared names do not line up.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum CategoryKind
    {
        None,

        NumericPad,
        OptionPadWithColor,
        OptionPadWithoutColor,
        ColorPad,

        //Content pad
        ColorPadSolo,
        PlaybackPad,
        SecureNumberPad,
        NumericPadSolo
    };
}
