/*
 * Holds the display options found in an entity's UI extension data. VPViewBase.GetHomeExtension
 * fills it by deserializing the JSON text of UIData.extension with System.Text.Json. Each property
 * is matched to a JSON key of the same name, case-sensitively. A key that is missing leaves the
 * property at its default: null, false or zero.
 */
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using System.Text.Json;

namespace Tizen.TV.Service.ViewPlugin
{
    class HomeExtension
    {
        public bool dim { get; set; }
        public string progress_image { get; set; }
        public string is_playable { get; set; }
        public string is_progress { get; set; }
        public string display_from { get; set; }
        public string display_until { get; set; }
        public string display_current { get; set; }
        /// <summary>
        /// The -1 initializer stays in place when the JSON has no "percent" key, so -1 marks "not
        /// supplied", unlike a real 0.
        /// </summary>
        public int percent { get; set; } = -1;
        public string title_display_mode { get; set; }
        public string subtitle_display_mode { get; set; }
        public string channel_name { get; set; }
        public string displayText { get; set; }
        public string tooltip_msg { get; set; }
        public bool icon_downscale { get; set; }
        public int badge_number { get; set; }
        public string btn_text { get; set; }
        public string guide_text { get; set; }
        public string app_id { get; set; }
        public string app_store_id { get; set; }
        public bool is_lock { get; set; } = false;
        public string lock_focused_icon { get; set; }
        public string wide_bg_icon { get; set; }
        public string portait_focus_icon { get; set; }
        public string tab_icon { get; set; }
        public bool auto_play_tab { get; set; }
        public int item_offset { get; set; }
        public string rank_number { get; set; }
        public string rank_content { get; set; }
        public string rank_data { get; set; }
        /// <summary>
        /// Deserialized as object, this holds a JsonElement with the raw JSON value, not a typed
        /// object.
        /// </summary>
        public object launch_params { get; set; }
    }
}
