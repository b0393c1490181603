/*
 * Content page kinds, and the orientation that ISystemInfoManager gets and sets. Portrait, at 0,
 * is the default orientation.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum ContentPageKind
    {
        None,
        MainPads,
        ColorPadSolo,
        PlaybackPad,
        NumericPadSolo
    }

    public enum ContentPageOrientation
    {
        Portrait,
        Landscape
    }

}
