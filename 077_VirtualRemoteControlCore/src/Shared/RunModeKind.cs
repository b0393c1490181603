namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// Layouts differ by how colour keys are offered: separate, combined, combined in certain
    /// regions, or not at all.
    /// </summary>
    public enum RunModeKind
    {
        SperatedColorMode,
        CombinedColorMode,
        CombinedColorModeInEUAUNZNL,
        NoneColorMode,

        /// <summary>
        /// Read by 078 under these names; no member above means the same.
        /// </summary>
        FreeStyle,
        KPart,
        IRBLASTER,
        NoKpart,
        RETAIL,
        LIVE,
        B2B,
        PREMIUM_RETAIL
    }
}
