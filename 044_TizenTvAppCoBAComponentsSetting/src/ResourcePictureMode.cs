/*
 * Turns a picture mode into the strings the settings tile shows. Text looks up a localized message
 * for a TextType, and Data builds a ResourcePreview card for a mode and serializes it to JSON.
 * Message keys come from a small fixed table or, failing that, from the enum member's name, so
 * renaming a member changes the key it reads.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
/// The picture mode tile: its card per mode (with the HDR badge and the calibrated mark) and its texts. No file
/// gives the tile's mode SIDs, icons or message SIDs: the keys are SID_PICTURE_MODE_ and the member's name, the
/// icons "Eden QuickSetting/picturemode_" and the mode's name (lower case) ".json".
/// </summary>
public sealed class ResourcePictureMode
{
    public enum UIType
    {
        DYNAMIC_STANDARD,
        STANDARD,
        STANDARD_PC,
        ENTERTAIN_STANDARD,
        NATURE,
        NATURE_HDR,
        NATURE_RESORT,
        NATURE_RESORT_HDR,
        MOVIE,
        FILMMAKER,
        GAME,
        GAME_ADAPTIVE_HDR,
        GAME_HDR10P,
        GAME_HDR10P_FREESYNCPRO,
        COLORED,
        AI_BRIGHTNESS_STANDARD,
        AI_BRIGHTNESS_HDR,
        COMFORT_STANDARD,
        COMFORT_HDR,
        AI_PICTURE_CUSTOMIZE,
        AI_PICTURE_HDR_CUSTOMIZE,
        ENERGY_SAVING,
        TVACCESS_PROFILE,
        RETAIL_BRIGHT,
        RETAIL_DARK,
        RetailLow,
        RetailMid,
        RetailHigh,
        RetailDefault,
        /// <summary>The store design mode's standard picture.</summary>
        Standard,
    };

    public enum HdrType
    {
        None,
        HDR10,
        HLG,
        DolbyVisionStan,
        DolbyVisionLow,
    };

    public enum TextType
    {
        OK,
        CANCEL,
        Standard,
        Retail,
        DemoMode,
        StoreMode2023,
        FallbackGuide,
        TvAccessGuidePC,
        TvAccessGuideFail,
        Sport,
        Movie,
        General,
        AIPictureResetMenuTitle,
        Source,
        DisableDefaultReason4,
        PICMODE_MESSAGE_DISABLE,
        PICMODE_ENERGY_REG_WARNING_POPUP_DESCRIPTION_TEXT,
        NID_COM_POP_PS_CURRENT_BRIGHTNESS_CONTROL_WITH_ERP,
        MESSAGEBOX_CONTENTS_02,
    };

    /// <summary>
    /// Only these five text types have keys of their own; every other TextType falls back to the
    /// key built in Text.
    /// </summary>
    private static readonly Dictionary<TextType, string> sids = new Dictionary<TextType, string>()
    {
        { TextType.OK, "COM_SID_OK" },
        { TextType.CANCEL, "COM_SID_CANCEL" },
        { TextType.Standard, "SID_STANDARD_MALEID" },
        { TextType.Movie, "COM_SID_MOVIE" },
        { TextType.Sport, "SID_SPORTS" },
    };

    public static string Text(TextType type)
    {
        if (!sids.TryGetValue(type, out string sid))
        {
            // Enum ToString gives the member's name with its case kept, so TextType.Retail reads
            // SID_PICTURE_MODE_Retail.
            sid = "SID_PICTURE_MODE_" + type;
        }
        return ResourceSettingHelper.Text(sid);
    }

    public static string Data(UIType type, HdrType hdrType, bool flagDim, bool flagCalibrate)
    {
        ResourcePreview data = new ResourcePreview();
        data.title = ResourceSettingHelper.Text("SID_PICTURE_MODE");
        // The subtitle keeps the member's case: UIType.GAME_HDR10P reads
        // SID_PICTURE_MODE_GAME_HDR10P.
        data.subtitle = ResourceSettingHelper.Text("SID_PICTURE_MODE_" + type);
        data.extension.dim = flagDim;
        // The icon name is lower-cased with the invariant culture, so GAME_HDR10P maps to
        // picturemode_game_hdr10p.json whatever the device language. STANDARD and Standard share
        // picturemode_standard.json while their subtitle keys differ.
        data.focused_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/picturemode_" + type.ToString().ToLowerInvariant() + ".json");
        data.unfocused_icon = data.focused_icon;
        // A badge is set only for an HDR type other than None: DolbyVisionLow gives
        // picturemode_badge_dolbyvisionlow.png, and None leaves check_icon as ResourcePreview made
        // it.
        if (hdrType != HdrType.None)
        {
            data.extension.check_icon = ResourceSettingHelper.GetResourcePath("Eden QuickSetting/picturemode_badge_" + hdrType.ToString().ToLowerInvariant() + ".png");
        }
        data.extension.support_marker = flagCalibrate;
        return global::System.Text.Json.JsonSerializer.Serialize(data);
    }
}
