using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The MBR activity index of a source shown in a multiview. No file gives its number: it is placed past the
    /// indexes 060 knows (Max), so no real activity matches it until the number is known.
    /// </summary>
    internal static class MbrDefine
    {
        public const SourceMbrActivityIndex MULTI_VIEW = SourceMbrActivityIndex.Max + 1;
    }

    /// <summary>The identification sub-mode bits of an HDMI source among its conditions.</summary>
    internal static class IdentificationSubmodeStatus
    {
        public const SourceCondition STATUS_NO_COMPUTER_BIT = SourceCondition.NoComputer;
        public const SourceCondition WINDOW_MAIN_HDMI_NON_LAPTOP_BIT = SourceCondition.NonLaptop;
    }
}
