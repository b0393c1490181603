/*
 * Supplies the labels and preview JSON for the audio language tile. Text maps a TextType to a
 * display label, either through a localized string ID passed to ResourceSettingHelper.Text or as a
 * fixed literal codec name. Data takes an InputData record, joins its language, descriptor and
 * format into one subtitle, and picks an icon from the language index. It then serializes the
 * ResourcePreview to JSON. The two methods share no state, so they can be called in any order.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

public sealed class ResourceAudioLang
{
    /// <summary>
    /// Members take implicit values in declaration order, so AudioOption is 0, Unknown is 29 and
    /// the codecs after it start at 30. Inserting a member anywhere shifts every later value, which
    /// matters to any caller that casts an int into this type.
    /// </summary>
    public enum TextType
    {
        AudioOption,
        LANG_AUDIO_AC3,
        LANG_AUDIO_MPEG,
        LANG_AUDIO_AAC,
        LANG_AUDIO_HEAACV1,
        LANG_AUDIO_EAC3,
        AC3_5_1,
        EnhancedAC3_5_1,
        LANG_AUDIO_MPEG4_AAC,
        LANG_AUDIO_DTS,
        HE_AAC5_1,
        DRA,
        DTSHD_LBR,
        DTSHD,
        LANG_AUDIO_HEAACV2,
        HE_AAC_V2_5_1,
        DRA_1_0,
        DRA_2_0,
        DRA_2_1,
        DRA_3_0,
        DRA_3_1,
        DRA_4_0,
        DRA_4_1,
        DRA_5_0,
        DRA_5_1,
        LANG_AUDIO_MPEGH,
        LANG_AUDIO_TRHD,
        HE_ACC_INDICATOR_ACC,
        LANG_AUDIO_AC4,
        Unknown,
        // The codecs 006 names that none above means (their fixed names are this build's: no file gives them).
        LANG_AUDIO_AC3_USERDEFINE8,
        LANG_AUDIO_AAC_PCONVERTED,
        LANG_AUDIO_MPEG2_AAC,
        LANG_AUDIO_DDPULC,
        LANG_AUDIO_AC3_PLUNE,
        LANG_AUDIO_MLP,
        LANG_AUDIO_ALS,
        LANG_AUDIO_RA8,
        LANG_AUDIO_LINEARPCM,
        LANG_AUDIO_WMA,
        LANG_AUDIO_WMA_PRO,
        LANG_AUDIO_ADPCM,
        LANG_AUDIO_OPUS,
        LANG_AUDIO_MP3,
    };

    /// <summary>
    /// Input record for Data. languageName starts the subtitle, descriptor and formatName are
    /// appended only when they are non-empty, and languageIndex chooses the icon.
    /// </summary>
    public sealed class InputData
    {
        public string languageName
        {
            get;
            set;
        }
        public string descriptor
        {
            get;
            set;
        }
        public string formatName
        {
            get;
            set;
        }
        public int languageIndex
        {
            get;
            set;
        }
    };

    /// <summary>
    /// Every named TextType member has its own case. Localized labels go through
    /// ResourceSettingHelper.Text, while codec names such as DTS, TrueHD or MP3 are returned as
    /// fixed literals that are the same in every display language.
    /// </summary>
    public static string Text(TextType type)
    {
        switch (type)
        {
            case TextType.AudioOption:
                return ResourceSettingHelper.Text("TV_SID_EDEN_GO_TO_AUDIO_OPTIONS");
            case TextType.LANG_AUDIO_AC3:
                return ResourceSettingHelper.Text("SID_DOLBY_DIGITAL_20");
            case TextType.LANG_AUDIO_MPEG:
                return ResourceSettingHelper.Text("SID_MPEG");
            case TextType.LANG_AUDIO_AAC:
                return ResourceSettingHelper.Text("SID_AAC");
            case TextType.LANG_AUDIO_HEAACV1:
                return ResourceSettingHelper.Text("TV_SID_HE_AAC_V_1_2_0");
            case TextType.LANG_AUDIO_EAC3:
                return ResourceSettingHelper.Text("SID_DOLBY_DIGITAL_PLUS");
            case TextType.AC3_5_1:
                return ResourceSettingHelper.Text("SID_DOLBY_DIGITAL_51");
            case TextType.EnhancedAC3_5_1:
                return ResourceSettingHelper.Text("SID_DOLBY_DIGITAL_PLUS_51");
            case TextType.LANG_AUDIO_MPEG4_AAC:
                return "MPEG4 AAC";
            case TextType.LANG_AUDIO_DTS:
                return "DTS";
            case TextType.HE_AAC5_1:
                return ResourceSettingHelper.Text("TV_SID_HE_AAC_V_1_5_1");
            case TextType.DRA:
                return "DRA";
            case TextType.DTSHD_LBR:
                return "DTSHD LBR";
            case TextType.DTSHD:
                return "DTSHD";
            case TextType.LANG_AUDIO_HEAACV2:
                return ResourceSettingHelper.Text("TV_SID_HE_AAC_V_2_2_0");
            case TextType.HE_AAC_V2_5_1:
                return ResourceSettingHelper.Text("TV_SID_HE_AAC_V_2_5_1");
            case TextType.DRA_1_0:
                return ResourceSettingHelper.Text("TV_SID_DRA_MONO");
            case TextType.DRA_2_0:
                return ResourceSettingHelper.Text("TV_SID_DRA_STEREO");
            case TextType.DRA_2_1:
                return ResourceSettingHelper.Text("TV_SID_DRA_2_1");
            case TextType.DRA_3_0:
                return ResourceSettingHelper.Text("TV_SID_DRA_3_0");
            case TextType.DRA_3_1:
                return ResourceSettingHelper.Text("TV_SID_DRA_3_1");
            case TextType.DRA_4_0:
                return ResourceSettingHelper.Text("TV_SID_DRA_4_0");
            case TextType.DRA_4_1:
                return ResourceSettingHelper.Text("TV_SID_DRA_4_1");
            case TextType.DRA_5_0:
                return ResourceSettingHelper.Text("TV_SID_DRA_5_0");
            case TextType.DRA_5_1:
                return ResourceSettingHelper.Text("TV_SID_DRA_5_1");
            case TextType.LANG_AUDIO_MPEGH:
                return "MPEGH";
            case TextType.LANG_AUDIO_TRHD:
                return "TrueHD";
            // HE_ACC_INDICATOR_ACC returns the same SID_AAC label as LANG_AUDIO_AAC, so the two
            // look identical on screen. LANG_AUDIO_AAC_PCONVERTED instead returns the untranslated
            // literal AAC.
            case TextType.HE_ACC_INDICATOR_ACC:
                return ResourceSettingHelper.Text("SID_AAC");
            case TextType.LANG_AUDIO_AC4:
                return ResourceSettingHelper.Text("TV_SID_NON_DOLBY_AUDIO_AC_4_ABBR");
            case TextType.LANG_AUDIO_AC3_USERDEFINE8:
                return "AC3+";
            case TextType.LANG_AUDIO_AAC_PCONVERTED:
                return "AAC";
            case TextType.LANG_AUDIO_MPEG2_AAC:
                return "MPEG2 AAC";
            case TextType.LANG_AUDIO_DDPULC:
                return "DD+ ULC";
            case TextType.LANG_AUDIO_AC3_PLUNE:
                return "AC3 PLUNE";
            case TextType.LANG_AUDIO_MLP:
                return "MLP";
            case TextType.LANG_AUDIO_ALS:
                return "ALS";
            case TextType.LANG_AUDIO_RA8:
                return "RA8";
            case TextType.LANG_AUDIO_LINEARPCM:
                return "LPCM";
            case TextType.LANG_AUDIO_WMA:
                return "WMA";
            case TextType.LANG_AUDIO_WMA_PRO:
                return "WMA Pro";
            case TextType.LANG_AUDIO_ADPCM:
                return "ADPCM";
            case TextType.LANG_AUDIO_OPUS:
                return "OPUS";
            case TextType.LANG_AUDIO_MP3:
                return "MP3";
            case TextType.Unknown:
                return ResourceSettingHelper.Text("SID_UNKNOWN");
            // Since every named member has a case, only an out-of-range cast int lands here. The
            // empty string tells the caller that no label exists.
            default:
                FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                return "";
        }
    }

    /// <summary>
    /// inputData must not be null, because its properties are read without a check. Example:
    /// languageName English, descriptor AD and formatName AAC give the subtitle "English - AD
    /// (AAC)". With both extras empty or null, the subtitle is just "English".
    /// </summary>
    public static string Data(InputData inputData, bool flagDim)
    {
        ResourcePreview data = new ResourcePreview();
        data.title = ResourceSettingHelper.Text("COM_SID_AUDIO_LANGUAGE");
        // If languageName is null and descriptor is set, the subtitle begins with the separator ("
        // - AD"), because C# string concatenation treats null as empty.
        data.subtitle = inputData.languageName;
        if (!string.IsNullOrEmpty(inputData.descriptor))
        {
            data.subtitle += " - " + inputData.descriptor;
        }

        if (!string.IsNullOrEmpty(inputData.formatName))
        {
            data.subtitle += " (" + inputData.formatName + ")";
        }

        data.extension.dim = flagDim;
        // Index 1 and index 2 get the two secondary icons. Index 0 and every other value,
        // including negatives and numbers above 2, fall back to the primary icon.
        switch (inputData.languageIndex)
        {
            case 0:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/47_audio language_Primary.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/47_audio language_Primary.json");
                break;
            case 1:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/45_audio language_Secondary1.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/45_audio language_Secondary1.json");
                break;
            case 2:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/46_audio language_Secondary2.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/46_audio language_Secondary2.json");
                break;
            default:
                data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/47_audio language_Primary.json");
                data.unfocused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/47_audio language_Primary.json");
                break;
        }

        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
