namespace Tizen.TV.Connectivity.ExternalSpeaker
{
    public enum FeatureSupportStatus
    {
        /// <summary>
        /// Ext Spk supported
        /// </summary>
        Supported = 0,
        /// <summary>
        /// Ext Spk NOT supported
        /// </summary>
        NotSupported = -1,
        /// <summary>
        /// Ext Spk is Supported But NOT yet enabled by user
        /// </summary>
        SupportedNotEnabled = -2,
    };
    /// <summary>
    /// WOOFER MODES
    /// </summary>
    public enum SoundmodeType
    {
        /// <summary>
        ///  Mode Standard
        /// </summary>
        Standard = 100,
        /// <summary>
        ///  Mode Music
        /// </summary>
        Music,
        /// <summary>
        ///  Mode Voice.
        /// </summary>
        Voice,
        /// <summary>
        ///  Mode Sports.
        /// </summary>
        Sports,
        /// <summary>
        ///  Mode Cinema.
        /// </summary>
        Cinema,
        /// <summary>
        ///  Mode Night
        /// </summary>
        Night,
        /// <summary>
        ///  Mode Surround
        /// </summary>
        Surround,
        /// <summary>
        ///  Mode Smartmode
        /// </summary>
        SmartMode,
        /// <summary>
        ///  Mode Game
        /// </summary>
        Game,
        /// <summary>
        ///  Mode Adaptive
        /// </summary>
        Adaptive,
        /// <summary>
        ///  Mode 10
        /// </summary>
        Unknown6,
        // DTS: Virtual X/Dimension
        DTSVirtualX = 110,
        /// Mode 11
        Unknown5,
        // Bass Boost - Bass boost
        BassBoost = 111,
        /// Mode 12
        Unknown4,
        // Adaptive Plus - Adaptive mode
        AdaptivePlus = 112,
        /// Mode 13
        Unknown3,
        /// Mode 14
        Unknown2,
        /// Mode 15
        Unknown1
    }

    /// <summary>
    ///  USER EQ LEVELS
    /// </summary>
    public enum UserEQLevels
    {
        /// <summary>
        /// WEQ_MINUS_6 = 0,
        /// </summary>
        Minus6 = 0,
        /// <summary>
        /// WEQ_MINUS_5 = 1,
        /// </summary>
        Minus5,
        /// <summary>
        /// WEQ_MINUS_4 = 2,
        /// </summary>
        Minus4,
        /// <summary>
        /// WEQ_MINUS_3 = 3,
        /// </summary>
        Minus3,
        /// <summary>
        /// WEQ_MINUS_2 = 4,
        /// </summary>
        Minus2,
        /// <summary>
        /// WEQ_MINUS_1 = 5,
        /// </summary>
        Minus1,
        /// <summary>
        /// WEQ_ZERO = 6,
        /// </summary>
        zero,
        /// <summary>
        /// WEQ_PLUS_1 = 7,
        /// </summary>
        Plus1,
        /// <summary>
        /// WEQ_PLUS_2 = 8,
        /// </summary>
        Plus2,
        /// <summary>
        /// WEQ_PLUS_3 = 9,
        /// </summary>
        Plus3,
        /// <summary>
        /// WEQ_PLUS_4 = 10,
        /// </summary>
        Plus4,
        /// <summary>
        /// WEQ_PLUS_5 = 11,
        /// </summary>
        Plus5,
        /// <summary>
        /// WEQ_PLUS_6 = 12
        /// </summary>
        Plus6
    };

    /// <summary>
    /// WooferState returns value
    /// </summary>
    public enum WooferState
    {
        /// <summary>
        /// WOOFER CONNECTED
        /// </summary>
        Connected = 0,
        /// <summary>
        /// WOOFER DISCONNECTED
        /// </summary>
        Disconnected = 1, /**< WOOFER DISCONNECTED */
    };

    /// <summary>
    /// Returns state of SSC.
    /// </summary>
    public enum SSCState
    {
        /// <summary>
        /// SSC_READY
        /// </summary>
        Ready = 0,
        /// <summary>
        /// SSC_BUSY
        /// </summary>
        Busy = 1,
    } ;

    /// <summary>
    /// SSC return values for Soundbar connected
    /// </summary>
    public enum SoundbarConnectionStatus
    {
        /// <summary>
        ///  soundbar not connected
        /// </summary>
        Disconnected = 0,
        /// <summary>
        /// soundbar connected
        /// </summary>
        Connnected = 1,
    };

    /// <summary>
    /// WooferLevel enum.
    /// </summary>
    public enum WooferLevel
    {
        /// <summary>
        /// WLEV_MINUS_12 = 0,
        /// </summary>
        Minus12 = 0,
        /// <summary>
        ///  WLEV_MINUS_6 = 6,
        /// </summary>
        Minus6 = 6,
        /// <summary>
        /// WLEV_MINUS_5 = 7,
        /// </summary>
        Minus5,
        /// <summary>
        /// WLEV_MINUS_4 = 8,
        /// </summary>
        Minus4,
        /// <summary>
        /// WLEV_MINUS_3 = 9,
        /// </summary>
        Minus3,
        /// <summary>
        /// WLEV_MINUS_2 = 10,
        /// </summary>
        Minus2,
        /// <summary>
        /// WLEV_MINUS_1 = 11,
        /// </summary>
        Minus1,
        /// <summary>
        /// WLEV_ZERO = 12,
        /// </summary>
        Zero,
        /// <summary>
        /// WLEV_PLUS_1 = 13,
        /// </summary>
        Plus1,
        /// <summary>
        /// WLEV_PLUS_2 = 14,
        /// </summary>
        Plus2,
        /// <summary>
        /// WLEV_PLUS_3 = 15,
        /// </summary>
        Plus3,
        /// <summary>
        /// WLEV_PLUS_4 = 16,
        /// </summary>
        Plus4,
        /// <summary>
        /// WLEV_PLUS_5 = 17,
        /// </summary>
        Plus5,
        /// <summary>
        /// WLEV_PLUS_6 = 18
        /// </summary>
        Plus6
    };

    /// <summary>
    /// Enum to get the Symphony Connection state.
    /// </summary>
    public enum SymphonyVconfValues
    {
        /// <summary>
        /// SYMPHONY_NONE = 0,
        /// </summary>
        SYMPHONY_NONE,
        /// <summary>
        /// SYMPHONY_HDMI = 1,
        /// </summary>
        SYMPHONY_HDMI,
        /// <summary>
        /// SYMPHONY_WIFI = 2,
        /// </summary>
        SYMPHONY_WIFI,
        /// <summary>
        /// SYMPHONY_OPTICAL = 3,
        /// </summary>
        SYMPHONY_OPTICAL,
        /// <summary>
        /// SYMPHONY_MULTI_WIFI = 4,
        /// </summary>
        SYMPHONY_MULTI_WIFI
    } ;

    /// <summary>
    /// Enum to get the audio output route values.
    /// </summary>
    public enum RouteValues
    {
        /// <summary>
        /// SOUND_TV_OUTPUT_SPEAKER = 0,
        /// </summary>
        SOUND_TV_OUTPUT_SPEAKER = 0,
        /// <summary>
        /// SOUND_TV_OUTPUT_EXTERNAL_SPEAKER = 1,
        /// </summary>
        SOUND_TV_OUTPUT_EXTERNAL_SPEAKER,
        /// <summary>
        /// SOUND_TV_OUTPUT_RECEIVER = 2,
        /// </summary>
        SOUND_TV_OUTPUT_RECEIVER,
        /// <summary>
        /// SOUND_TV_OUTPUT_SOUND_SHARE = 3,
        /// </summary>
        SOUND_TV_OUTPUT_SOUND_SHARE,
        /// <summary>
        /// SOUND_TV_OUTPUT_MULTIROOM_LINK = 4,
        /// </summary>
        SOUND_TV_OUTPUT_MULTIROOM_LINK,
        /// <summary>
        /// SOUND_TV_OUTPUT_BT_HEADSET = 5,
        /// </summary>
        SOUND_TV_OUTPUT_BT_HEADSET,
        /// <summary>
        /// SOUND_TV_OUTPUT_DUAL_BT_SPK = 6,
        /// </summary>
        SOUND_TV_OUTPUT_DUAL_BT_SPK,
        /// <summary>
        /// SOUND_TV_OUTPUT_MAX = 7,
        /// </summary>
        SOUND_TV_OUTPUT_MAX,
        /// <summary>
        /// SOUND_TV_OUTPUT_DUAL_RECEIVER_SPK = 8,
        /// </summary>
        SOUND_TV_OUTPUT_DUAL_RECEIVER_SPK,
        /// <summary>
        /// SOUND_TV_OUTPUT_DUAL_EXTERNAL_SPK = 9,
        /// </summary>
        SOUND_TV_OUTPUT_DUAL_EXTERNAL_SPK,
        /// <summary>
        /// SOUND_TV_OUTPUT_DUAL_MULTIROOM_SPK = 10,
        /// </summary>
        SOUND_TV_OUTPUT_DUAL_MULTIROOM_SPK,
        /// <summary>
        /// SOUND_TV_OUTPUT_CENTER_MODE_EXTERNAL = 11,
        /// </summary>
        SOUND_TV_OUTPUT_CENTER_MODE_EXTERNAL,
        /// <summary>
        /// SOUND_TV_OUTPUT_CENTER_MODE_RECEIVER = 12,
        /// </summary>
        SOUND_TV_OUTPUT_CENTER_MODE_RECEIVER,
        /// <summary>
        /// SOUND_TV_OUTPUT_HEADPHONE = 13,
        /// </summary>
        SOUND_TV_OUTPUT_HEADPHONE,
        /// <summary>
        /// SOUND_TV_OUTPUT_LINEOUT = 14,
        /// </summary>
        SOUND_TV_OUTPUT_LINEOUT,
        /// <summary>
        /// SOUND_TV_OUTPUT_USB_HEADSET = 15,
        /// </summary>
        SOUND_TV_OUTPUT_USB_HEADSET,
        /// <summary>
        /// SOUND_TV_OUTPUT_DUAL_SOUNDFRAME_MULTIROOM_SPK = 16,
        /// </summary>
        SOUND_TV_OUTPUT_DUAL_SOUNDFRAME_MULTIROOM_SPK,
        /// <summary>
        /// SOUND_TV_OUTPUT_DUAL_SOUNDFRAME_RECEIVER_SPK = 17,
        /// </summary>
        SOUND_TV_OUTPUT_DUAL_SOUNDFRAME_RECEIVER_SPK,
        /// <summary>
        /// SOUND_TV_OUTPUT_DUAL_SOUNDFRAME_EXTERNAL_SPK = 18
        /// </summary>
        SOUND_TV_OUTPUT_DUAL_SOUNDFRAME_EXTERNAL_SPK
    } ;
}
