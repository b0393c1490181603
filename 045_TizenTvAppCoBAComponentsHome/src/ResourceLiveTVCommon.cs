/*
 * These property bags are turned into UI JSON strings for home tiles by JsonMap.Serialize. UIJson
 * holds the common tile fields plus a typed extension object created in its constructor.
 * UIJsonNoExtension fixes the extension type to object and clears it, so it serializes as null
 * unless a caller assigns one. PIGUIJson is a separate tile description whose extension is a fresh
 * ExtPIGCh of channel, lock, TV Plus and state-specific icon and title fields. Each ToJson
 * serializes the current property values and logs the string before returning it.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The new() constraint lets the constructor create the extension, so ExtensionType needs a
    /// public parameterless constructor.
    /// </summary>
    public class UIJson<ExtensionType> where ExtensionType : new()
    {
        public string title { get; set; } = null;
        public string subtitle { get; set; } = null;
        public string subtitle2 { get; set; } = null;
        public string focused_icon { get; set; } = null;
        public string unfocused_icon { get; set; } = null;
        public string focused_bg_icon { get; set; } = null;
        public string unfocused_bg_icon { get; set; } = null;
        public string type { get; set; } = null;
        public bool item_separator { get; set; } = false;
        public bool default_focus { get; set; } = false;
        /// <summary>
        /// This defaults to 20, while PIGUIJson defaults its own select_loading_time to 0.
        /// </summary>
        public int select_loading_time { get; set; } = 20;
        public ExtensionType extension { get; set; } = default(ExtensionType);
        public UIJson(string uiJsonType = null)
        {
            this.type = uiJsonType;
            // This runs after the property initializers, so a freshly built UIJson always has a
            // non-null extension.
            this.extension = new ExtensionType();
        }
        public string ToJson()
        {
            // The object is serialized as it stands at the moment of the call, so every property
            // change must be made before ToJson.
            var jsonstr = JsonMap.Serialize(this);
            FSLogger.DebugC(jsonstr);
            return jsonstr;
        }
    }

    public class UIJsonNoExtension : UIJson<object>
    {
        /// <summary>
        /// The base constructor first stores a new plain object as the extension. This constructor
        /// then sets type again and replaces that extension with null.
        /// </summary>
        public UIJsonNoExtension(string uiJsonType = null) : base(null)
        {
            this.type = uiJsonType;
            this.extension = null;
        }
    }

    public class PIGUIJson
    {
        public string type { get; set; } = null;
        public string title { get; set; } = null;
        public string subtitle { get; set; } = null;
        public string subtitle2 { get; set; } = null;
        public string focused_icon { get; set; } = null;
        public string unfocused_icon { get; set; } = null;
        public string title_icon { get; set; } = null;
        public object content_detail { get; set; } = null;
        public object additionalDataForLock { get; set; } = null;
        public int select_loading_time { get; set; } = 0;
        public ExtPIGCh extension { get; set; } = null;

        public PIGUIJson(string uiJsonType = null)
        {
            this.type = uiJsonType;
            // Unlike UIJsonNoExtension, this class starts with a non-null extension, so extension
            // fields can be set right after construction.
            this.extension = new ExtPIGCh();
        }

        public string ToJson()
        {
            var jsonstr = JsonMap.Serialize(this);
            FSLogger.DebugC(jsonstr);
            return jsonstr;
        }
    }

    /// <summary>
    /// Every field has a default, so a channel tile can be serialized with only the relevant values
    /// set. info_display starts true, and tvplus_text starts as an empty string rather than null.
    /// </summary>
    public class ExtPIGCh
    {
        public string display_from { get; set; } = null;
        public string display_until { get; set; } = null;
        public string display_current { get; set; } = null;
        public string is_progress { get; set; } = null;
        public string title_display_mode { get; set; } = null;
        public string subtitle_display_mode { get; set; } = null;
        public bool is_lock { get; set; } = false;
        public string icon_type { get; set; } = null;
        public bool icon_fit { get; set; } = false;
        public string source_icon_url { get; set; } = null;
        public string error_msg { get; set; } = null;
        public bool info_display { get; set; } = true;
        public bool is_recent { get; set; } = false;
        public bool is_coldboot { get; set; } = false;
        public string app_id { get; set; } = null;
        public string app_store_id { get; set; } = null;
        public bool app_play { get; set; } = false;
        public object launch_params { get; set; } = null;
        public string badge_bg_url { get; set; } = null;
        public string badge_text { get; set; } = null;
        public string left_time_info { get; set; } = null;
        public string left_hour_min_info { get; set; } = null;
        public string default_focused_icon { get; set; } = null;
        public string lock_focused_icon { get; set; } = null;
        public string no_signal_focused_icon { get; set; } = null;
        public string no_signal_title { get; set; } = null;
        public string audio_only_focused_icon { get; set; } = null;
        public string audio_only_title { get; set; } = null;
        public string not_supported_focused_icon { get; set; } = null;
        public string not_supported_title { get; set; } = null;
        public int source_type { get; set; } = -1;
        public bool is_tvplus { get; set; } = false;
        public bool is_pc144 { get; set; } = false;
        public int mbr_index { get; set; } = -1;
        public string action_play_url { get; set; } = null;
        public string action_type { get; set; } = null;
        public string source_name { get; set; } = null;
        public string source_icon_path { get; set; } = null;
        public bool is_atsc30 { get; set; } = false;
        public string tvplus_antenna_mode { get; set; } = null;
        public string tvplus_service_mode { get; set; } = null;
        public bool is_lock_pin_available { get; set; } = false;
        public string recent_time { get; set; } = null;
        public string tvplus_text { get; set; } = "";
        public string portait_focus_icon { get; set; } = null;
        public ExtPIGCh() { }
    }
}
