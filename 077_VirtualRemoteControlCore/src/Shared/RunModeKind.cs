/*
 * Color modes with no None member, so the default value is SperatedColorMode, which is 0.
 */
namespace VirtualRemoteControl.Core.Shared
{
    public enum RunModeKind
    {
        SperatedColorMode,
        CombinedColorMode,
        CombinedColorModeInEUAUNZNL,
        NoneColorMode,
    }
}
