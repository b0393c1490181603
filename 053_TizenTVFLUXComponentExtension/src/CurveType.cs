namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// The motion curves an SRatio runs on.
    /// </summary>
    internal enum CurveType
    {
        Normal,
        Basic,
        FocusIn,
        FocusOut,
        ShortPress,
        LongPress,
    }
}
