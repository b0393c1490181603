/*
 * Holds the quick settings' constants in one static class: the settings list's sizes and animation
 * curves, the names for the remembered tile, the exit timing and reasons, the voice guide's skip
 * value, and the message box and toast geometry and colours. The only computed members are the two
 * resource paths, which are read from the running application on each use. Everything else is
 * fixed when the type is initialized.
 */
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// The quick settings' layout, timing and resource constants. No file gives their values: the sizes are this
    /// build's, in FLUX units (the window is 320 x 180 units) for the list and its tiles and in pixels for the
    /// popups (1920 x 1080), the colours plain ones.
    /// </summary>
    internal static class ResourceDef
    {
        /* Window and resources */
        public const int WINDOW_WIDTH = 320;
        /// <summary>
        /// Together with WINDOW_WIDTH this gives a 16:9 window in units: 320 x 180 is 1920 x 1080
        /// divided by 6.
        /// </summary>
        public const int WINDOW_HEIGHT = 180;
        /// <summary>The package's resource folder (images, colour chips), with its trailing slash.</summary>
        public static string LocalResPath => Tizen.Applications.Application.Current?.DirectoryInfo?.Resource ?? "";
        /// <summary>
        /// Computed on each read from LocalResPath, so it follows the running application. The
        /// images subfolder is appended directly, which relies on LocalResPath's trailing slash.
        /// </summary>
        public static string resource_path => LocalResPath + "images/";

        /* The settings list: its group of editable tiles first, then the group of the edit tile */
        public const int EditableGroup = 0;
        /// <summary>
        /// The group indexes follow list order: group 0, the editable tiles, comes first, and group
        /// 1 holds the edit tile at index 0 within it.
        /// </summary>
        public const int ListEditGroup = 1;
        public const int ListEditItemIndex = 0;
        public const string ListEditEntityId = "s/setting.layer.edit";
        public static readonly UnitSize SettingListUnitSize = new UnitSize(320, 50);
        public const int SettingListPaddingLeftRight = 16;
        public static readonly Extents SettingListPadding = new Extents(8, 8, 8, 8);
        /// <summary>
        /// A tile is 26 x 34 units; at FocusedScale it shows as 28.6 x 37.4.
        /// </summary>
        public static readonly UnitSize SettingTileViewSize = new UnitSize(26, 34);
        public static readonly UnitSize SettingTileiconSize = new UnitSize(10, 10);
        public static readonly UnitSize EditTileiconSize = new UnitSize(10, 10);
        public const int ColumnGap = 2;
        public const int GroupGap = 4;
        public const int GroupDividerHeight = 20;
        /// <summary>
        /// Scales x and y by 1.1 and leaves z at 1. The ScaleRate values below step down from full
        /// size to 95 and 90 percent.
        /// </summary>
        public static readonly Vector3 FocusedScale = new Vector3(1.1f, 1.1f, 1.0f);
        public static readonly Vector3 ScaleRate_1 = new Vector3(1.0f, 1.0f, 1.0f);
        public static readonly Vector3 ScaleRate_02 = new Vector3(0.95f, 0.95f, 1.0f);
        public static readonly Vector3 ScaleRate_03 = new Vector3(0.9f, 0.9f, 1.0f);
        /// <summary>
        /// The linear and ease-out built-in curves of NUI's AlphaFunction, for the basic and
        /// appearing animations.
        /// </summary>
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_BASIC = new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear);
        public static readonly AlphaFunction ALPHAFUNCTION_FLUX_APPEAR_02 = new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseOut);

        /* The last focused tile, kept by KeyMemory */
        public const string FILE_SETTING = "setting";
        public const string LayoutSetting = "LayoutSetting";

        /* Exit */
        /// <summary>Seconds without a key before the quick settings close.</summary>
        public const uint ExitSeconds = 15;
        public const string EXIT_REASON_SETTING_BTN = "setting_btn";
        public const string EXIT_REASON_SETTING_BTN_CLICK = "setting_btn_click";
        public const string EXIT_REASON_ETC = "etc";

        /* Voice guide: the launch's tts value that skips the next text */
        public const string SKIP_TTS = "skip";

        /* Popups */
        public const int screen_blocking_timer = 500;
        public const int msg_popup_delay_time = 300;
        public static readonly ToastPopup.Type IMAGE_ICON = ToastPopup.Type.IMAGE_ICON;
        public const string font_family = "BreezeSans";
        public const HorizontalAlignment title_horizontal_alignment = HorizontalAlignment.Begin;
        public const HorizontalAlignment desc_horizontal_alignment = HorizontalAlignment.Begin;
        public const HorizontalAlignment chnumber_horizontal_alignment = HorizontalAlignment.Center;
        /// <summary>
        /// Button text at 28, the same size as the message box description and the toast
        /// description text.
        /// </summary>
        public const float button_text_font_size = 28;

        /* Message box */
        public const string message_box_screen_code = "QS_MESSAGE_BOX";
        /// <summary>
        /// NUI colours take red, green, blue and alpha from 0 to 1: this is black at half opacity,
        /// while the screen colour below is an opaque dark grey.
        /// </summary>
        public static readonly Color message_box_bg_color = new Color(0, 0, 0, 0.5f);
        public static readonly Color message_box_screen_bg_color = new Color(0.15f, 0.15f, 0.17f, 1.0f);
        public static readonly Position message_box_xy = new Position(560, 340);
        /// <summary>
        /// The 80 x 80 icon at x 40 ends at x 120, leaving 20 pixels before the title at x 140. The
        /// title's 680 width then ends at x 820.
        /// </summary>
        public static readonly Position messagebox_icon_pos = new Position(40, 40);
        public const float messagebox_icon_size_w = 80;
        public const float messagebox_icon_size_h = 80;
        public const float message_box_title_text_w = 680;
        public const float message_box_title_text_font_size = 36;
        public static readonly Color message_box_title_text_color = new Color(1, 1, 1, 1);
        public static readonly Position message_box_title_pos = new Position(140, 40);
        public const float message_box_desc_text_width = 720;
        public const float message_box_desc_text_font_size = 28;
        public static readonly Color message_box_desc_text_color = new Color(1, 1, 1, 0.8f);
        /// <summary>
        /// The description starts at y 140, below the icon that ends at y 120. The button row
        /// follows at y 280.
        /// </summary>
        public static readonly Position message_box_desc_pos = new Position(40, 140);
        public const int message_box_button_bg_width = 720;
        public const int message_box_button_bg_height = 80;
        public static readonly Position message_box_button_bg_pos = new Position(40, 280);
        public const int message_box_button_width = 720;
        public const int message_box_button_height = 80;
        /// <summary>
        /// x 361 is one past half the 720-wide button row (720 / 2 = 360).
        /// </summary>
        public static readonly Position message_box_button_bg_secondary_pos = new Position(361, 0);

        /* Toasts */
        public const string toast_popup_screen_code = "QS_TOAST_POPUP";
        public const string toast_image_popup_screen_code = "QS_TOAST_IMAGE_POPUP";
        public static readonly Color toast_text_bg_color = new Color(0.1f, 0.1f, 0.12f, 0.9f);
        public static readonly Color toast_image_bg_color = new Color(0.1f, 0.1f, 0.12f, 0.9f);
        public static readonly Color toast_divider_color = new Color(1, 1, 1, 0.2f);
        public static readonly Color toast_title_text_color = new Color(1, 1, 1, 1);
        public static readonly Color toast_desc_text_color = new Color(1, 1, 1, 0.8f);
        public const float toast_popup_bg_corner = 12;
        public const float toast_image_popup_bg_corner = 12;
        public static readonly Position toast_popup_bg_start_xy = new Position(560, 60);
        public static readonly Position toast_image_popup_bg_start_xy = new Position(560, 60);
        public const float toast_title_text_font_size = 32;
        public const float toast_title_desc_font_size = 32;
        public const float toast_desc_text_font_size = 28;
        public const float toast_title_text_width = 560;
        public const float toast_title_desc_width = 480;
        public const float toast_desc_text_width = 640;
        public const float toast_desc_image_width = 480;
        public const float toast_desc_text_height = 40;
        public const float toast_number_text_width = 120;
        public const float toast_number_image_width = 120;
        public const float toast_divider_size_x = 2;
        public const float toast_divider_size_y = 56;
        public const float toast_divider_size_yi = 56;
        public const float toast_icon_width = 48;
        public const float toast_icon_height = 48;
        public const int toast_image_width = 96;
        public const int toast_image_height = 96;
        public static readonly Position toast_title_pos = new Position(104, 20);
        public static readonly Position toast_title_pos_no_divider = new Position(136, 20);
        public static readonly Position toast_title_desc_pos = new Position(136, 20);
        public static readonly Position toast_desc_pos = new Position(104, 60);
        /// <summary>
        /// The 48-wide icon at x 32 ends at x 80, 24 pixels before the title at x 104.
        /// </summary>
        public static readonly Position toast_icon_pos = new Position(32, 24);
        /// <summary>
        /// The 96-wide image at x 24 ends at x 120, 16 pixels before toast_title_pos_no_divider at
        /// x 136.
        /// </summary>
        public static readonly Position toast_image_pos = new Position(24, 16);
        public static readonly Position toast_image1_pos = new Position(24, 16);
        public static readonly Position toast_chnumber_pos = new Position(24, 20);
        public static readonly Position toast_chnumber_posi = new Position(136, 20);
        public static readonly Position toast_channel_num_pos = new Position(136, 20);
        public static readonly Position toast_channel_num_po_has_divider = new Position(272, 20);
        /// <summary>
        /// The vertical divider at x 152 comes 8 pixels after a 120-wide channel number placed at x
        /// 24, which ends at x 144.
        /// </summary>
        public static readonly Position toast_divider_pos_v = new Position(152, 20);
        public static readonly Position toast_divider_pos_h = new Position(24, 64);
        public static readonly Position toast_divider_pos_vi = new Position(264, 20);
        public static readonly Position toast_divider_pos_hi = new Position(136, 64);
    }
}
