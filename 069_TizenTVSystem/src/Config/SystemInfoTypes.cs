namespace Tizen.TV.System.Config
{
    // The numbers of these enums are the native system-info library's; no file of the project gives them, so the
    // members stand in declaration order (see the README).

    /// <summary>
    /// The keys of <see cref="system_info.GetInt"/>, <see cref="system_info.GetBoolean"/>,
    /// <see cref="system_info.GetString"/> and <see cref="system_info.GetIntArray"/>.
    /// </summary>
    public enum SystemInfoKeye
    {
        TizenVersion,
        OS_VERSION_NAME,
        BuildString,
        SwVersion,
        SwVersionModel,
        PlatformSmartType,
        LocalSet,
        CUSTOM_LOCAL_SET,
        CUSTOM_CES_2014,
        RegionKind,
        RegionKindEnum,
        MODEL_ATSC_TARGET_REGION,
        SYSTEM_INFO_KEY_UPDATE_COUNTRYISO,
        NumberOfTuner,
        NumberOfHdmi,
        NumberOfDtv,
        NumberOfAtv,
        NumberOfDisplay,
        DtvType,
        TV_INPUT_SUPPORT_DTV_TYPE,
        TV_INPUT_SUPPORT_PEN_SEE,
        BROADCAST_FEATURE_DVB_SUPPORT,
        HasCecChannel,
        HasApps,
        AppsDownloadable,
        InfoLinkServerType,
        KeyExhibitionMode,
        GameMode,
        ErrorPopupOnOff,
        Useinstanton,
        UsbEnable,
        SYSTEM_INFO_KEY_BOOL_FAST_USBBOOTING,
        SYSTEM_INFO_KEY_VCONF_BLOCK_WEBBROWSER_INSTALLER,
        TIZEN_FEATURE_TIZEN_REDUCED_PROFILE,
        EDO_CAPA_BACKLIGHT_TYPE,
        CERT_TYPE,
        item_snd_symphony_support,
        HotelMode,
        HotelMenuDisplay,
        HotelPictureMenuLock,
        HotelSecurityModeHdmiEnable,
        HotelGenreTVOnOff,
        HotelDataReset,
        HotelAmbientEditable,
    }

    /// <summary>
    /// The country of the set (an integer value of <see cref="system_info"/>).
    /// </summary>
    public enum SystemInfoCountryE
    {
        SYSTEM_INFO_COUNTRY_INVALID,
        SYSTEM_INFO_COUNTRY_E,
        SYSTEM_INFO_COUNTRY_J,
        USA,
        CANADA,
        MEXICO,
        BR,
        KR,
        TW,
        HK,
        AU,
        NZ,
        NL,
        Ind,
        Nep,
        Bhu,
        Mdv,
        Drk,
        SystemInfoCountrySweden,
        SystemInfoCountryNorway,
        SystemInfoCountryDenmark,
        SystemInfoCountryCzech,
        SystemInfoCountrySouthAfrica,
        SystemInfoCountryPanama,
        SystemInfoCountryHonduras,
        SystemInfoCountryCostaRica,
        SystemInfoCountryColombia,
        SystemInfoCountryCaymanIsland,
    }

    /// <summary>
    /// The region of the set (an integer value of <see cref="system_info"/>).
    /// </summary>
    public enum SystemInfoRegionE
    {
        SYSTEM_INFO_REGION_NON,
        SystemInfoRegionNA,
        SystemInfoRegionKorea,
        SystemInfoRegionJapan,
        SystemInfoRegionIndia,
        SystemInfoRegionEU,
        SystemInfoRegionUK,
        SystemInfoRegionWestEurope5,
        SystemInfoRegionEastEurope,
        SystemInfoRegionSwiss,
        SystemInfoRegionTurkey,
        SystemInfoRegionRussia,
        SystemInfoRegionIsrael,
        SystemInfoRegionMidEast,
        SystemInfoRegionSEA,
        SystemInfoRegionThaiwan,
        SystemInfoRegionHongKong,
        SystemInfoRegionOCY,
        SystemInfoRegionOCT,
        SystemInfoRegionOCO,
        SystemInfoRegionCentralSouthAmerica,
        SystemInfoRegionCentrael2,
        SystemInfoRegionCentrael3,
        SystemInfoRegionSela1,
        SystemInfoRegionSela2,
        SystemInfoRegionSela3,
        NA_OTT,
        AU,
        NZ,
        FJ,
        CN,
        PH,
        AS,
        SWA,
        OTHERAS,
        OTHEREU,
        NORTHAFRICA,
        CIS,
        LA,
        SACA,
        MX,
        CO,
        CL,
        PE,
        AR,
        VE,
    }

    /// <summary>
    /// The platform type of the set.
    /// </summary>
    public enum SystemInfoPlatformTypeE
    {
        Lite,
    }

    /// <summary>
    /// The memory (DDR) size of the set.
    /// </summary>
    public enum SystemInfoDdrE
    {
        SYSTEM_INFO_DDR_256M,
        D250MB,
    }
}
