namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Columns of the broadcast service's channel table that a CriteriaHelper fetches, filters and sorts by.
    /// NavigationModeHelper gives Major (13), Minor (14) and ServiceType (17); no file gives the others, which follow
    /// past the highest column given (114) in the order their callers name them.
    /// </summary>
    public static class CriteriaItemEnum
    {
        public const int Major = 13;
        public const int Minor = 14;
        public const int ServiceType = 17;
        public const int ServiceId = 115;
        public const int ChannelType = 116;
        public const int LCN = 117;
        public const int LCNV2 = 118;
        public const int HiddenChannel = 119;
        public const int Scanned = 120;
        public const int TVPlusTuner = 121;
    }
}
