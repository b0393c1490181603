using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Values shared by the core and its components: the user data that marks a tile added on a hot plug, the
    /// detected name of a source with the Ultra HD condition, and the MBR comparisons of two sources on one port.
    /// No file gives the two strings.
    /// </summary>
    public static class Globals
    {
        public static readonly string HOTPLUG_POSTFIX = "hotplug";
        public static readonly string ULTRA_HD_BD_WITH_FUNCTIONS = "Ultra HD Blu-ray";

        /// <summary>Same port, both with an MBR activity, and a different one.</summary>
        public static bool IsMbrChanged(SourceInfo cached, SourceInfo current)
        {
            if (cached == null || current == null)
            {
                return false;
            }
            return cached.SourceType == current.SourceType
                && cached.MbrActivityIndex != SourceMbrActivityIndex.Invalid
                && current.MbrActivityIndex != SourceMbrActivityIndex.Invalid
                && cached.MbrActivityIndex != current.MbrActivityIndex;
        }

        /// <summary>Same port and the same MBR activity.</summary>
        public static bool IsSameMbr(SourceInfo cached, SourceInfo current)
        {
            if (cached == null || current == null)
            {
                return false;
            }
            return cached.SourceType == current.SourceType && cached.MbrActivityIndex == current.MbrActivityIndex;
        }
    }
}
