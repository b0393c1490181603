namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// Remote hardware types reported by the system. The member names follow the system constant
    /// names and their order sets the values.
    /// </summary>
    public enum SmartControlType
    {
        SYSTEM_INFO_SC_TYPE_ECONOMIC,
        SYSTEM_INFO_SC_TYPE_PREMIUM,
        SYSTEM_INFO_SC_TYPE_WHITE,
        SYSTEM_INFO_SC_TYPE_WHITE_ECONOMIC,
        SYSTEM_INFO_SC_TYPE_SILVER_WALL,
        SYSTEM_INFO_SC_TYPE_WHITE_SERIF,
        SYSTEM_INFO_SC_TYPE_WHITE_SERO,
        SYSTEM_INFO_SC_TYPE_WHITE_SERIF_2018,
        SYSTEM_INFO_SC_TYPE_EFFICIENT,
        SYSTEM_INFO_SC_TYPE_WHITE_COMPACT,
        SYSTEM_INFO_SC_TYPE_Y23_BLACK,
        SYSTEM_INFO_SC_TYPE_Y23_BLACK_ENTRY,
        SYSTEM_INFO_SC_TYPE_Y23_METAL,
        SYSTEM_INFO_SC_TYPE_Y23_WHITE,
        SYSTEM_INFO_SC_TYPE_Y23_BLACK_AOT,
        SYSTEM_INFO_SC_TYPE_Y23_WHITE_AOT,
        SYSTEM_INFO_SC_TYPE_Y24_ENTRY_BT
    };
}
