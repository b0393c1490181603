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
        public const int ServiceNumber = 122;
        public const int ServiceRNum = 123;
        public const int ProviderRNum = 124;
        public const int ServiceFrequencyNumber = 125;
        public const int ServiceName = 126;
        public const int Lock = 127;
        public const int ChannelUnstable = 128;
        public const int Favorite = 129;
        public const int ExternalInputType = 130;
        public const int ExternalInputNumber = 131;
    }
}
