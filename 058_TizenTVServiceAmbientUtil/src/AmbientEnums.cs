/*
 * Declares the shared enums of the ambient service: messages to the ambient app, content-app
 * events, and small result and style kinds. Every member takes its implicit value from 0 in
 * declared order, so inserting or reordering members changes the numbers of the members after it.
 */
namespace Tizen.TV.Service.Ambient
{
    /// <summary>Messages a content app sends to the ambient browser app over the "AmbientMessage" port.</summary>
    public enum EMessageToAmbientApp
    {
        E_MESSAGE_UNKNOWN,
        E_MESSAGE_FIRST_RENDERING_FINISH,
        E_MESSAGE_NEED_DOWNLOAD,
        E_MESSAGE_DOWNLOAD_SUCCESS,
        E_MESSAGE_DOWNLOAD_FAIL,
        E_MESSAGE_UNIPICTURE_PLAY_FAIL,
        E_MESSAGE_ARTCRYPTO_FAIL,
        E_MESSAGE_PRISM_PLAY_FAIL,
        E_MESSAGE_CONFIG_CHANGED,
        E_MESSAGE_SUCCEED_CHANGING_INTENSITY,
        E_MESSAGE_INTENSITY_MAX,
        E_MESSAGE_INTENSITY_MIN,
        E_MESSAGE_MUSIC_STATUS_PLAY,
        E_MESSAGE_MUSIC_STATUS_STOP,
        E_MESSAGE_PREPARED_LAUNCH,
        E_MESSAGE_WANT_TO_SHOW_CONTENT,
        E_MESSAGE_SETTING_MODE_FINISH,
        E_MESSAGE_SETTING_MODE_CANCEL,
        E_MESSAGE_SUCCEED_SETTING,
        E_MESSAGE_FAIL_SETTING,
        E_MESSAGE_SETTING_COMPLETED,
        E_MESSAGE_SETTING_CANCELLED,
        E_MESSAGE_INVALID_PARAMETER,
    }

    /// <summary>Events a content app raises to its own handler (OnEvent).</summary>
    public enum EContentAppEvent
    {
        E_EVENT_KEY_RECEIVED,
        E_EVENT_FONT_COLOR_CHANGED,
        E_EVENT_INTENSITY_CHANGED,
        E_EVENT_REQUEST_MUSIC_PLAY,
        E_EVENT_REQUEST_MUSIC_STOP,
        E_EVENT_MUSIC_PLAYED,
        E_EVENT_MUSIC_STOPPED,
        E_EVENT_BG_MUSIC_START,
        E_EVENT_BG_MUSIC_END,
    }

    /// <summary>
    /// The names match three EMessageToAmbientApp members, but the values are 0..2 here and 2..4
    /// there, so convert between the two by name, not by casting.
    /// </summary>
    public enum EDownloadType
    {
        E_MESSAGE_NEED_DOWNLOAD,
        E_MESSAGE_DOWNLOAD_SUCCESS,
        E_MESSAGE_DOWNLOAD_FAIL,
    }

    public enum ETTSType
    {
        E_EVENT_ENTERED_TTS,
        E_EVENT_RESUME_TTS,
    }

    /// <summary>
    /// Likewise, the failure members here are 1..3, while the matching EMessageToAmbientApp members
    /// are 5..7.
    /// </summary>
    public enum EContentPlayErrorType
    {
        E_UNKNOWN,
        E_UNIPICTURE_PLAY_FAIL,
        E_ARTCRYPTO_FAIL,
        E_PRISM_PLAY_FAIL,
    }

    public enum ELaunchStyle
    {
        E_LAUNCH_NORMAL,
        E_LAUNCH_FIRST_RENDER_PAUSE,
    }

    public enum EFontStyle
    {
        /// <summary>
        /// Invalid is 0, so an unset EFontStyle reads as E_INVALID_FONT.
        /// </summary>
        E_INVALID_FONT,
        E_BLACK_FONT,
        E_WHITE_FONT,
    }

    public enum IntensityResultTypes
    {
        /// <summary>
        /// Success is 0, so an unset IntensityResultTypes reads as Success.
        /// </summary>
        Success,
        FailMax,
        FailMin,
    }

    /// <summary>"Value" of a "HighContrast" event message, by name.</summary>
    public enum HighContrastEvents
    {
        On,
        Off,
    }

    /// <summary>"Value" of a "MusicStatus" event message, by name.</summary>
    public enum MusciSatusEvents
    {
        RequestPlay,
        RequestStop,
    }
}
