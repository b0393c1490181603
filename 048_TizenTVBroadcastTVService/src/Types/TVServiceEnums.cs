/*
 * Declares the enum types that the API interfaces and bridges exchange with the service.
 * VideoControl, for one, pushes a PictureSizeType as an argument and has the service write one
 * back through a pointer to a local. Every enum keeps the default int underlying type, and
 * default(T) of each is its first member, not an Unknown or Invalid listed later. The Types
 * namespace is opened three times. SortOrder sits apart in API.V2.Enum, so code using it needs
 * that namespace.
 */
namespace Tizen.TV.Broadcast.TVService.Types
{
    // The service defines the numbers of these values; no file here gives them, so each enum counts up from 0 in
    // the order below (the order the library and its callers first name them, a closing MAX last).
    /// <summary>The service's Profile values.</summary>
    public enum Profile
    {
        /// <summary>
        /// Main is 0 and Max is 1, so Max equals the count of members before it.
        /// </summary>
        Main,
        Max,
    }

    /// <summary>The service's AntennaMode values.</summary>
    public enum AntennaMode
    {
        /// <summary>
        /// Undefined is 0 and so is default(AntennaMode); MAX is 7. ANTENNA_MODE_DVBS (4) and
        /// ANT_SAT (6) are numbers separate from Satellite (3), so a comparison against one does
        /// not match the others.
        /// </summary>
        Undefined,
        Air,
        Cable,
        Satellite,
        ANTENNA_MODE_DVBS,
        ANT_AIRorCABLE,
        ANT_SAT,
        MAX,
    }

    /// <summary>The service's ServiceMode values.</summary>
    public enum ServiceMode
    {
        /// <summary>
        /// Unknown is 0 and the default; MAX is 109. Look-alike names keep separate numbers, e.g.
        /// DVB is 2, DVBNT 26 and DVBS 73.
        /// </summary>
        Unknown,
        ATSC,
        DVB,
        ISDB,
        Freesat,
        CanalDigitalSat,
        TIVUSAT,
        CDTVVTelesat,
        Astra192e,
        DigitalPlus,
        DSmart,
        Digiturk,
        Fransat,
        FreeviewnzSat,
        NCPlus,
        NNK,
        Skylink,
        Airtel,
        HdAustria,
        Diveo,
        CIOP1,
        CIOP2,
        NagSamOp1,
        NagSamOp2,
        NagSamOp3,
        NagSamOp4,
        DVBNT,
        OTAU,
        Polsat,
        Tricolor,
        Telekarta,
        NTVPlus,
        Sundirect,
        DIGI,
        MTSSat,
        DishTV,
        SimpliTV,
        ALMA_SAT,
        TKGS,
        Bulgaria_A1,
        Japan_BS,
        Japan_CS,
        Freesat_M7,
        UPCDirect,
        Focussat,
        Slovak_Telekom,
        DIGI_Slovakia,
        T_Mobile_CZ,
        Telly_CZ,
        Osterreichliste,
        MAGYARORSZAG,
        KCCL,
        GTPL,
        IPTV,
        SERVICE_MODE_ASTRA192,
        NTSC,
        NONE1,
        NONE2,
        ARIB_BSCS_930,
        CS_PREMIUM_JP_950,
        ARIB_BSCS_930_CONSOLLIDATED,
        ARIB_BSCS_930_345,
        ARIB_BSCS_930_RESTRICTED,
        ARIB_BSCS_930_SAME_POS,
        ARIB_CLASS_BS,
        ARIB_CLASS_CS110,
        ARIB_CLASS_CS110_RESTRICTED,
        ARIB_CLASS_CS110_345,
        ARIB_CLASS_CS110_SAME_POS,
        DEFAULT,
        SATELLITE_MEXICO,
        SATELLITE_NORWAY,
        SATELLITE_TURKEY,
        DVBS,
        ARIB_SKY_PERFECTV_500_64,
        ARIB_SKY_PERFECTV_124_128,
        DISHTV_37,
        DISHTV_83,
        ARIB_DTV_SKY_PERFECTV_CLASS,
        ARIB_SKY_PERFECTVPLAY_110,
        ARIB_SKY_PERFECTVPLAY_110_SAME_POS,
        SATELLITE_OPERATOR_1,
        SATELLITE_OPERATOR_2,
        SATELLITE_OPERATOR_3,
        SATELLITE_OPERATOR_4,
        SATELLITE_OPERATOR_5,
        SATELLITE_OPERATOR_6,
        SATELLITE_OPERATOR_7,
        SATELLITE_OPERATOR_8,
        SATELLITE_REGION_1,
        SATELLITE_REGION_2,
        SATELLITE_REGION_3,
        SATELLITE_REGION_4,
        SATELLITE_REGION_5,
        SATELLITE_REGION_6,
        SATELLITE_REGION_7,
        SATELLITE_ASTRO_108,
        SATELLITE_MEASAT_91_5,
        SATELLITE_FREETOAIR_106,
        SATELLITE_FREETOAIR_95,
        SATELLITE_FREETOVIEW_101,
        SATELLITE_FREE_TV,
        SATELLITE_FREETOAIR_OTHERS,
        ANALOG,
        Astra,
        ServiceModePvr,
        ServiceModePvrRecording,
        ServiceModePvrPlayback,
        ServiceModePvrTimeshift,
        MAX,
    }

    /// <summary>The service's SignalType values.</summary>
    public enum SignalType
    {
        /// <summary>
        /// There is no closing sentinel. SignalSystemTimeUpdated is 0 and the default, and
        /// ContextAwareStatusReady is the highest at 45. PictureSizeChanged is 15, and
        /// SignalSourceChanged (7) is distinct from Source (2).
        /// </summary>
        SignalSystemTimeUpdated,
        LockState,
        Source,
        PowerOn,
        RESUME_ATV_SIGNAL_INFO,
        SignalChannelSearchFinished,
        SignalSiAfterScanFinished,
        SignalSourceChanged,
        SignalSiDynamicUpdate,
        SignalFactoryData,
        AUDIO_STATE_CHANGED,
        TVS_FAKETUNE_NOT_SUPPORTED_AUDIOOUT_IN_HBBTV,
        PICTURE_DJUSTMNT_ENG_Completed,
        PSMD_MODEL_CHANGED,
        ConfigChanged,
        PictureSizeChanged,
        SIGNAL_PANEL_STATE_CHANGE,
        PipModeChanged,
        HDR_MODE_CHANGED,
        TVS_SIGNAL_SOURCE_INPUT,
        TVS_SIGNAL_MULTIVIEW_ON,
        DTV_SIGNAL_DTV_VSC_EVT_VIDEO_DECODER_RESOLUTION_CHANGED,
        PLATFORM_PICTURE_SETTING_CHANGED,
        SignalRfSettingService,
        TVS_SIGNAL_WATCHING,
        LIVE_TV_CURRENT_SERVICE_CHG,
        EV_TI,
        BOX_POWER_OFF_RESPONSE,
        MUSIC_MODE_INFO,
        BLACKOUT_MODE_INFO,
        CHANNEL_SEARCH_DONE,
        RECORD_SCHEDULE_INFO,
        STS_AUTO_NOTI,
        CHANNEL_CHANGED,
        SET_LIVETV_SERVICE_ID,
        IsAtsc3InsecureFlag,
        Aspect,
        TunerlessProgramUpdated,
        ServiceListUpdated,
        CloseTVviewing,
        ChannelListChanged,
        Autotune,
        ResolutionChanged,
        VIDEO_INFO,
        VIDEO_STATUS_INFO,
        ContextAwareStatusReady,
    }

    /// <summary>The service's ChannelType values.</summary>
    public enum ChannelType
    {
        /// <summary>
        /// ATV is 0 and the default, so an unset ChannelType reads as ATV rather than Invalid (7)
        /// or None (27). Similar names stay distinct: Analog is 10 and AnalogTV 15, DvbTs is 12 and
        /// Dvbt 22. Satellite is 19 here but 3 in AntennaMode, so values must not be cast across
        /// enums by number.
        /// </summary>
        ATV,
        CATV,
        DTV,
        CDTV,
        SDTV,
        TVPlus,
        DataCast,
        Invalid,
        VirtualChannel,
        Any,
        Analog,
        J83B,
        DvbTs,
        Atsc,
        DvbC,
        AnalogTV,
        AnalogRadio,
        DataService,
        DirectTuning,
        Satellite,
        Ip,
        Hybrid,
        Dvbt,
        XsatSatellite,
        Type_None,
        TypeAtscAir,
        HybridTV,
        None,
        All,
    }

    /// <summary>The service's Source values.</summary>
    public enum Source
    {
        /// <summary>
        /// Undefined is 0 and the default; MAX is 53. Numbers are not grouped by kind: HDMI1 to
        /// HDMI4 are 6 to 9, but HDMI5 to HDMI7 are 22 to 24. DVI1 is 21, while DVI2 is 4. A range
        /// test from HDMI1 to HDMI4 therefore leaves out the later HDMI members.
        /// </summary>
        Undefined,
        TUNER,
        Atv,
        Internal,
        DVI2,
        DVI3,
        HDMI1,
        HDMI2,
        HDMI3,
        HDMI4,
        DP1,
        Hdmi1_Side,
        Hdmi2_Side,
        Hdmi3_Side,
        Hdmi4_Side,
        COMPONENT1,
        COMPONENT2,
        COMPONENT3,
        PC1,
        PC2,
        PC3,
        DVI1,
        HDMI5,
        HDMI6,
        HDMI7,
        NoSource,
        UsbTypeC,
        DisplayPort,
        Default,
        AV1,
        AV2,
        Dvi,
        HDMI1_PC,
        HDMI2_PC,
        HDMI1_DVI,
        HDMI2_DVI,
        HDBASET,
        USBC,
        Tv,
        Hdmi1Dvd,
        Multimedia,
        Background,
        DTV,
        CABLE_TV,
        CVBS1,
        CVBS2,
        CVBS3,
        SVIDEO1,
        SVIDEO2,
        SVIDEO3,
        SCART1,
        SCART2,
        SCART3,
        MAX,
    }

    /// <summary>The service's SourceState values.</summary>
    public enum SourceState
    {
        /// <summary>
        /// None is 0 and the default, so an unset state is None, not INVALID (1). VALID is 4 and
        /// MAX is 7.
        /// </summary>
        None,
        INVALID,
        LAST,
        NO_SIGNAL,
        VALID,
        NOT_SUPPORT,
        SELECTING,
        MAX,
    }

    /// <summary>The service's SourceStatus values.</summary>
    public enum SourceStatus
    {
    }

    /// <summary>The service's ServiceListType values.</summary>
    public enum ServiceListType
    {
        /// <summary>
        /// Displayable is 0 and the default; Unknown is 1 and ALL is 2.
        /// </summary>
        Displayable,
        Unknown,
        ALL,
    }

    /// <summary>The service's ServiceChangeDirection values.</summary>
    public enum ServiceChangeDirection
    {
        /// <summary>
        /// As the only member, None is 0 and equals default(ServiceChangeDirection).
        /// </summary>
        None,
    }

    /// <summary>The service's NavigationMode values.</summary>
    public enum NavigationMode
    {
        /// <summary>
        /// All is 0 and the default, and DIRECT is the highest at 15. Satellite is 4 here, 19 in
        /// ChannelType and 3 in AntennaMode.
        /// </summary>
        All,
        Radio,
        Full,
        Favorites,
        Satellite,
        Bouquets,
        Genres,
        Scrambled,
        Free,
        Analog,
        Digital,
        TV,
        Other,
        Virtual,
        TVPLUS_CHANNELS,
        DIRECT,
    }

    /// <summary>The service's NavigationSortMode values.</summary>
    public enum NavigationSortMode
    {
        /// <summary>
        /// Default is 0, BYNAmE 1 and NONE 2, so NONE is not the default.
        /// </summary>
        Default,
        BYNAmE,
        NONE,
    }

    /// <summary>The service's ServiceProfile values.</summary>
    public enum ServiceProfile
    {
        /// <summary>
        /// The names shared with ServiceMode sit one number lower here, e.g. DVB is 1 here and 2
        /// there. Unknown comes last (52) instead of first. Converting between the two needs the
        /// name, not the number.
        /// </summary>
        ATSC,
        DVB,
        ISDB,
        Freesat,
        CanalDigitalSat,
        Tivusat,
        CDTVVTelesat,
        Astra192e,
        DigitalPlus,
        DSmart,
        Digiturk,
        Fransat,
        FreeviewnzSat,
        NCPlus,
        NNK,
        Skylink,
        Airtel,
        HdAustria,
        Diveo,
        CIOP1,
        CIOP2,
        NagSamOp1,
        NagSamOp2,
        NagSamOp3,
        NagSamOp4,
        DVBNT,
        OTAU,
        POLSAT,
        Tricolor,
        Telekarta,
        NTVPlus,
        SunDirect,
        DIGI,
        MTSSat,
        DishTV,
        SimpliTV,
        ALMA_SAT,
        TKGS,
        BulgariaA1,
        JapanBS,
        JapanCS,
        FreeSatM7,
        UPCDirect,
        FocusSat,
        SlovakTelekom,
        DIGISlovakia,
        TMobileCZ,
        TellyCZ,
        Osterreichliste,
        MAGYARORSZAG,
        KCCL,
        GTPL,
        Unknown,
    }

    /// <summary>The service's ServiceDataTag values.</summary>
    public enum ServiceDataTag
    {
        /// <summary>
        /// ChannelType is 0 and the default, ServiceID is 7, and MAJOR_VER_ATSC30 is the highest at
        /// 37. Members named like other enums, such as ChannelType or ServiceProfile, are plain
        /// members of this enum with their own numbers.
        /// </summary>
        ChannelType,
        ChannelNumber,
        ServiceProfile,
        Frequency,
        Bandwidth,
        Modulation,
        Digital,
        ServiceID,
        Major,
        Minor,
        ProgramNumber,
        ServiceName,
        ServiceType,
        LockedMode,
        DefaultAuthorityID,
        Guidance,
        MultilangServiceName,
        ShortServiceName,
        OnTVJsonMeta,
        DefaultAuthority,
        ProviderName,
        SVC_DATA_TIME_LOCKED_START,
        SVC_DATA_TIME_LOCKED_DURATION,
        SVC_DATA_DENOTIFIABLE,
        USER_HIDDEN,
        SVC_DATA_STVS_ATSC3,
        FLAG_ATSC3,
        ATSC30_CERT_VALID,
        SVC_DATA_TYPE,
        SVC_DATA_FAV_CHANNEL,
        SVC_DATA_DYNAMIC_STATUS,
        SVC_DATA_CAS,
        STVS_SVC_DATA_USER_DEFINED_FLAG02,
        SVC_DATA_VISIBLE,
        SVC_DATA_HANDLER_NAME,
        LOCK,
        SPEC_2_0,
        MAJOR_VER_ATSC30,
    }

    /// <summary>The service's LanguageCode values.</summary>
    public enum LanguageCode
    {
        /// <summary>
        /// KOR is 0 and the default, not Unknown (79), Undefined (80) or NONE (81). CNR is the
        /// highest at 112. Distinct members such as DEU (14) and GER (82), or FRA (2) and FRE (83),
        /// never compare equal.
        /// </summary>
        KOR,
        ENG,
        FRA,
        SPA,
        POR,
        ALB,
        AZE,
        BUL,
        HRV,
        CZE,
        DAN,
        DUT,
        EST,
        FIN,
        DEU,
        GRE,
        HUN,
        ITA,
        KAZ,
        LAV,
        NOR,
        POL,
        ROM,
        RUS,
        SRP,
        SLK,
        SLV,
        SWE,
        TUR,
        UKR,
        UZB,
        CHI,
        THA,
        ARA,
        PER,
        HEB,
        IND,
        MSA,
        VIE,
        ASM,
        BEN,
        GUJ,
        KAN,
        KOK,
        MAL,
        MAR,
        ORI,
        PAN,
        TAM,
        TEL,
        URD,
        AFR,
        ZUL,
        AMH,
        YOR,
        IGB,
        HAU,
        XHO,
        MON,
        JPN,
        DAG,
        HIN,
        CAT,
        EUS,
        FIL,
        GLA,
        GLG,
        IRI,
        LIT,
        MAO,
        MKD,
        NBL,
        NSO,
        SOT,
        TSN,
        TSO,
        VEN,
        WEL,
        SWH,
        Unknown,
        Undefined,
        NONE,
        GER,
        FRE,
        CHS,
        SCR,
        RUM,
        CYM,
        GDH,
        CMN,
        YUE,
        QAA,
        QAB,
        QAC,
        AD,
        VAL,
        YYY,
        SCA,
        SSW,
        MUL,
        GAA,
        NZI,
        AKA,
        TWI,
        EWE,
        XSM,
        ZHO,
        MAY,
        CODE_888,
        GOS,
        BOS,
        SMO,
        CNR,
    }

    /// <summary>The service's ESSourceType values.</summary>
    public enum ESSourceType
    {
        /// <summary>
        /// As the only member, Invalid is 0 and equals default(ESSourceType).
        /// </summary>
        Invalid,
    }

    /// <summary>The service's AudioEncodeType values.</summary>
    public enum AudioEncodeType
    {
        /// <summary>
        /// Unknown is 0 and the default, and MP3 is the highest at 28. MPEG (1) is separate from
        /// MPEG2_AAC (7) and MPEG4_AAC (19).
        /// </summary>
        Unknown,
        MPEG,
        AC3,
        EAC3,
        AC3_USERDEFINE8,
        AAC_PCONVERTED,
        AAC,
        MPEG2_AAC,
        HEAACV1,
        HEAACV2,
        DDPULC,
        DTS,
        DTS_HD_HRA,
        DTS_HD_MA,
        DTS_HD_EXPRESS,
        AC3_PLUNE,
        TRHD,
        MLP,
        ALS,
        MPEG4_AAC,
        RA8,
        LINEARPCM,
        WMA,
        WMA_PRO,
        ADPCM,
        AC4,
        MPEGH,
        OPUS,
        MP3,
    }

    /// <summary>The service's VideoLayerType values.</summary>
    public enum VideoLayerType
    {
        /// <summary>
        /// As the only member, Main is 0 and equals default(VideoLayerType).
        /// </summary>
        Main,
    }

    /// <summary>The service's VideoEncodeType values.</summary>
    public enum VideoEncodeType
    {
        /// <summary>
        /// As the only member, Unknown is 0 and equals default(VideoEncodeType).
        /// </summary>
        Unknown,
    }

    /// <summary>The service's TTXType values.</summary>
    public enum TTXType
    {
        /// <summary>
        /// As the only member, Invalid is 0 and equals default(TTXType).
        /// </summary>
        Invalid,
    }

    /// <summary>The service's SBTType values.</summary>
    public enum SBTType
    {
        /// <summary>
        /// MAX is the only member, so it is 0, the same as default(SBTType), and counts no members
        /// before it.
        /// </summary>
        MAX,
    }

    /// <summary>The service's EHybridSBTType values.</summary>
    public enum EHybridSBTType
    {
        /// <summary>
        /// As the only member, Invalid is 0 and equals default(EHybridSBTType).
        /// </summary>
        Invalid,
    }

    /// <summary>The service's MuteMode values.</summary>
    public enum MuteMode
    {
    }

    /// <summary>The service's MultiSoundMode values.</summary>
    public enum MultiSoundMode
    {
        /// <summary>
        /// As the only member, Unknown is 0 and equals default(MultiSoundMode).
        /// </summary>
        Unknown,
    }

    /// <summary>The service's Modulation values.</summary>
    public enum Modulation
    {
    }

    /// <summary>The service's Bandwidth values.</summary>
    public enum Bandwidth
    {
    }

    /// <summary>The service's LockedMode values.</summary>
    public enum LockedMode
    {
        /// <summary>
        /// TimeLocked is 0 and the default, so an unset mode reads as TimeLocked rather than
        /// Unlocked (2) or Normal (4). ChannelTimeLocked is the highest at 10.
        /// </summary>
        TimeLocked,
        ChannelLocked,
        Unlocked,
        ChannelUnLocked,
        Normal,
        TotalLocked,
        OPEN,
        STREAM_LOCK,
        BlockProgram,
        Always,
        ChannelTimeLocked,
    }

    /// <summary>The service's AudioType values.</summary>
    public enum AudioType
    {
        /// <summary>
        /// Invalid is 0 and the default, VisualImpaired is 1 and HearingImpaired is 2.
        /// </summary>
        Invalid,
        VisualImpaired,
        HearingImpaired,
    }

    /// <summary>The service's AspectRatioType values.</summary>
    public enum AspectRatioType
    {
        /// <summary>
        /// As the only member, Unknown is 0 and equals default(AspectRatioType).
        /// </summary>
        Unknown,
    }

    /// <summary>The service's ServiceOperatorSpecTag values.</summary>
    public enum ServiceOperatorSpecTag
    {
    }

    /// <summary>The service's CommonTag values.</summary>
    public enum CommonTag
    {
    }

    /// <summary>The service's CaptionDataMode values.</summary>
    public enum CaptionDataMode
    {
        /// <summary>
        /// Invalid is 0 and the default; Unknown is 1 and Auto is 2.
        /// </summary>
        Invalid,
        Unknown,
        Auto,
    }

    /// <summary>The service's BroadCaster values.</summary>
    public enum BroadCaster
    {
        /// <summary>
        /// Unknown is 0 and the default; Error is 1.
        /// </summary>
        Unknown,
        Error,
        Valsalin,
    }

    /// <summary>The service's AntennaConnectionStatus values.</summary>
    public enum AntennaConnectionStatus
    {
    }

    /// <summary>The service's AVStatus values.</summary>
    public enum AVStatus
    {
        /// <summary>
        /// NotAvailableService is 0 and the default; SCRAMBLED is 1 and AV_UNAVAILABLE is 2.
        /// </summary>
        NotAvailableService,
        SCRAMBLED,
        AV_UNAVAILABLE,
    }

    /// <summary>The service's Resolution values.</summary>
    public enum Resolution
    {
        /// <summary>
        /// Min is 0 and the default, NONE is 1, AUDIO 2 and NOT_SUPPORT 3. PC_120_75H_60P_V, listed
        /// last, is 11.
        /// </summary>
        Min,
        NONE,
        AUDIO,
        NOT_SUPPORT,
        PC_144_98H_60P_S,
        PC_144_98H_60P_V,
        PC_144_112H_75P_S,
        PC_144_112H_75P_V,
        PC_144_126H_85P_S,
        PC_144_126H_85P_V,
        PC_144_158H_120P_A,
        PC_120_75H_60P_V,
    }

    /// <summary>The service's FocusType values.</summary>
    public enum FocusType
    {
    }
}

namespace Tizen.TV.Broadcast.TVService.API.V2.Enum
{
    /// <summary>The service's SortOrder values.</summary>
    public enum SortOrder
    {
        /// <summary>
        /// As the only member, Ascending is 0 and equals default(SortOrder).
        /// </summary>
        Ascending,
    }
}

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The picture sizes of <see cref="API.Interface.IVideoControl"/>. Its callers cast their own sizes to it by
    /// number (16:9 = 0, custom = 2, 4:3 = 3, 21:9 = 4, 32:9 = 15), the only ones they name; no file gives MaxType's.
    /// </summary>
    public enum PictureSizeType
    {
        /// <summary>
        /// MaxType is the only named member. The sizes that callers cast by number, e.g.
        /// (PictureSizeType)4, are still valid values of this type. ToString gives their digits, so
        /// VideoControl's log reads pictureSize=4.
        /// </summary>
        MaxType,
    }
}

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>The service's tag that marks a node holding a raw pointer. No file gives its number.</summary>
    public enum TagValue
    {
        /// <summary>
        /// As the only member, RawPointer equals default(TagValue).
        /// </summary>
        RawPointer,
    }

    /// <summary>The service's marker values. No file gives their numbers.</summary>
    public enum Value
    {
        /// <summary>
        /// As the only member, Invalid equals default(Value).
        /// </summary>
        Invalid,
    }
}
