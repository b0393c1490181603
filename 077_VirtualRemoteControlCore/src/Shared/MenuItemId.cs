namespace VirtualRemoteControl.Core.Shared
{
    public enum MenuItemId
    {
        /// <summary>
        /// None is the default value. The numeric items come first, in order.
        /// </summary>
        None,
        Numeric_TTX,
        Numeric_SecureInput,
        /// <summary>
        /// The digit items are declared in order 0 to 9, so their values follow each other.
        /// </summary>
        Numeric_0,
        Numeric_1,
        Numeric_2,
        Numeric_3,
        Numeric_4,
        Numeric_5,
        Numeric_6,
        Numeric_7,
        Numeric_8,
        Numeric_9,
        Numeric_Dash,
        Numeric_Delete,
        Numeric_Left,
        Numeric_Right,
        Numeric_Done,

        /// <summary>
        /// Option items follow. Colour items with a letter suffix are device-specific variants of
        /// the plain colour items.
        /// </summary>
        Option_Antenna,
        Option_BDPower,
        Option_BDSettings,
        Blue,
        BlueB,
        BlueD,
        BlueX,
        Option_BSCS4K,
        Option_CableBoxPower,
        Option_CableBoxMenu,
        Option_ChannelFilter,
        Option_CIMenu,
        Option_CS,
        Option_D,
        Option_Dash,
        Option_Data,
        Option_DiscMenu,
        Option_DiskTray,
        Option_DVR,
        Option_Enter,
        Option_Fastforward,
        Green,
        GreenA,
        GreenB,
        GreenD,
        Option_Home,
        Option_HTSPower,
        Option_HTSSource,
        Option_Info,
        Option_Last,
        Option_Minus12Hours,
        Option_Next,
        Option_Options,
        Option_PlayDisc,
        Option_Playback,
        Option_Plus12Hours,
        Option_Power,
        Option_Previous,
        Option_Provider_menu,
        Option_Recall,
        Option_Record,
        Option_Recordings,
        Red,
        RedA,
        RedB,
        RedC,
        Option_RelatedMenus,
        Option_Rewind,
        Option_ScheduleManager,
        Option_SelectDevice,
        Option_SignalInfo,
        Option_SoundMode,
        Option_Stop,
        Option_Teletext,
        Option_Terrestrial,
        Option_TimeShift,
        Option_TitleMenu,
        Option_Tools,
        Option_TVKey_Antenna_Type,
        Yellow,
        YellowA,
        YellowC,
        YellowY,

        /// <summary>
        /// Playback pad items.
        /// </summary>
        Playback_PlayPause,
        Playback_SkipForward,
        Playback_SkipBack,
        Playback_Rewind,
        Playback_FastForward,
        Playback_Return,

        /// <summary>
        /// Colour pad items, separate from the colour items in the option list.
        /// </summary>
        Color_Red,
        Color_Yellow,
        Color_Blue,
        Color_Green,
    };
}
