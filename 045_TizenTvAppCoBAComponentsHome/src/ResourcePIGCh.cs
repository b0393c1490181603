/*
 * Converts a UIDataPIGCh record describing a live channel or virtual screen tile into the JSON
 * string the home screen renders. GeneratePIGCh copies selected fields into a PIGUIJson and adds
 * fixed badge, lock-icon and remaining-time resources. It decides the is_lock flag from two
 * configuration booleans combined with the record's lock flags. VirtualScreenView records take a
 * shorter path that copies app-related fields and returns early. Every other type gets the channel
 * fields plus lock-dependent error and display-mode rules, and is serialized at the end.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Input model filled by callers. uiJsonType selects the output branch in GeneratePIGCh, and
    /// only some of these fields and extension fields are copied there.
    /// </summary>
    public class UIDataPIGCh
    {
        public string uiJsonType { get; set; } = null;

        public string title { get; set; } = null;
        public string subtitle { get; set; } = null;
        public string channel_number { get; set; } = null;
        public string channel_name { get; set; } = null;
        public string focused_icon { get; set; } = null;
        public string unfocused_icon { get; set; } = null;
        public string action_type { get; set; } = null;
        public string action_play_url { get; set; } = null;
        public string extra_data { get; set; } = null;
        public string source { get; set; } = null;
        /// <summary>
        /// Initialized to a new Extension so GeneratePIGCh can read extension fields directly.
        /// Assigning null through the setter would make those reads throw a NullReferenceException.
        /// </summary>
        public Extension extension { get; set; } = new Extension();
        public string app_id { get; set; } = null;
        public int select_loading_time { get; set; } = 0;
        public object content_detail { get; set; } = null;

        public object additionalDataForLock { get; set; } = null;

        public class Extension
        {
            public string is_playable { get; set; } = null;
            public string is_progress { get; set; } = null;
            public string display_from { get; set; } = null;
            public string display_until { get; set; } = null;
            public string display_current { get; set; } = null;
            public string title_display_mode { get; set; } = null;
            public string subtitle_display_mode { get; set; } = null;
            public bool manual_lock { get; set; } = false;
            public bool rating_lock { get; set; } = false;
            public bool app_lock { get; set; } = false;
            public string source_category { get; set; } = null;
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
            public string usb_device_path { get; set; } = null;
            public string recent_time { get; set; } = null;
            public bool is_lock { get; set; } = false;
            public Object launch_params { get; set; } = null;
            public string lock_focused_icon { get; set; } = null;
            public string no_signal_focused_icon { get; set; } = null;
            public string no_signal_title { get; set; } = null;
            public string audio_only_focused_icon { get; set; } = null;
            public string audio_only_title { get; set; } = null;
            public string not_supported_focused_icon { get; set; } = null;
            public string not_supported_title { get; set; } = null;
            /// <summary>
            /// The -1 defaults of source_type and mbr_index pass through to the output unchanged
            /// when a caller doesn't set them.
            /// </summary>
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
            public string tvplus_text { get; set; } = "";
            public string portait_focus_icon { get; set; } = null;
            public string content_title { get; set; } = null;
            public global::System.Collections.Generic.List<string> content_logo { get; set; } = null;
        }

        /// <summary>
        /// These are the uiJsonType values that GeneratePIGCh and IsSourcePIG compare by string
        /// equality.
        /// </summary>
        public static string HomeVideoRecentPreview = "HomeVideoRecentPreview";
        public static string HomeVideoPreview = "HomeVideoPreview";

        public static string VirtualScreenView = "VirtualScreenView";
    }

    public static class ResourcePIGCh
    {
        /// <summary>
        /// True only for the two preview types. GeneratePIGCh uses it to decide whether it sets the
        /// title and subtitle display modes at all.
        /// </summary>
        private static bool IsSourcePIG(string type)
        {
            return (type == UIDataPIGCh.HomeVideoPreview ||
                    type == UIDataPIGCh.HomeVideoRecentPreview);
        }

        public static string GeneratePIGCh(UIDataPIGCh pigChData)
        {
            // A null record logs an error and returns null instead of JSON, so callers must handle
            // a null result.
            if (pigChData == null)
            {
                FSLogger.ErrorC("pigChData is null");
                return null;
            }

            PIGUIJson json = new PIGUIJson(pigChData.uiJsonType);

            bool isLockAvailable;
            // This config flag gates every lock decision in both branches: when it is false,
            // is_lock ends false whatever the record's lock flags are.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CFG_BOOL_LIVETV_MULTI_TUNING_VIEWER_FOR_HOME, out isLockAvailable);
            bool isManualUnlock;
            bool isParentalLockForLiveTvAvaliable;

            // VirtualScreenView tiles copy only app, launch and lock data. Here is_lock depends on
            // app_lock alone, with no manual or rating lock. The method returns before the
            // channel-specific fields and display-mode rules.
            if (pigChData.uiJsonType == UIDataPIGCh.VirtualScreenView)
            {
                json.title = pigChData.title;
                json.extension.default_focused_icon = json.focused_icon = pigChData.focused_icon;
                json.select_loading_time = pigChData.select_loading_time;
                json.extension.lock_focused_icon = ResourceHelper.GetResourcePathLiveTV("home_i_icon_content_lock.svg", "HOME/");

                json.extension.app_id = pigChData.extension.app_id;
                json.extension.app_store_id = pigChData.extension.app_store_id;
                json.extension.launch_params = pigChData.extension.launch_params;
                json.extension.is_recent = pigChData.extension.is_recent;
                json.extension.is_lock = (isLockAvailable && pigChData.extension.app_lock);
                json.extension.app_play = pigChData.extension.app_play;
                json.extension.portait_focus_icon = pigChData.extension.portait_focus_icon;
                json.content_detail = pigChData.content_detail;
                json.additionalDataForLock = pigChData.additionalDataForLock;

                return json.ToJson();
            }

            // From here the record is treated as a channel tile: the number becomes the subtitle
            // and the name becomes subtitle2.
            json.title = pigChData.title;
            json.subtitle = pigChData.channel_number;
            json.subtitle2 = pigChData.channel_name;
            // The same icon is written to focused_icon and to extension.default_focused_icon.
            json.extension.default_focused_icon = json.focused_icon = pigChData.focused_icon;
            json.unfocused_icon = pigChData.unfocused_icon;
            json.content_detail = pigChData.content_detail;
            json.additionalDataForLock = pigChData.additionalDataForLock;

            json.extension.is_progress = pigChData.extension.is_progress;
            json.extension.display_from = pigChData.extension.display_from;
            json.extension.display_until = pigChData.extension.display_until;
            json.extension.display_current = pigChData.extension.display_current;
            json.extension.error_msg = pigChData.extension.error_msg;
            json.extension.info_display = pigChData.extension.info_display;
            json.extension.is_recent = pigChData.extension.is_recent;

            // The badge image, the live text and the remaining-time texts come from fixed
            // resources. They are set for every non-virtual tile, independent of the record.
            json.extension.badge_bg_url =
                ResourceHelper.GetResourcePathLiveTV("home_i_icon_thumbnail_badge_live.9.webp", "");
            json.extension.badge_text =
                ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_TVPLUS_CDFEB_LIVE);
            json.extension.left_time_info =
                ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_HOME_MIX_CDNOV_MIN_LEFT);
            json.extension.left_hour_min_info =
                ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_HOME_MIX_CDNOV_HR_MIN_LEFT);
            json.extension.lock_focused_icon =
                ResourceHelper.GetResourcePathLiveTV("home_i_icon_content_lock.svg", "HOME/");
            json.extension.no_signal_title = pigChData.extension.no_signal_title;
            json.extension.no_signal_focused_icon = pigChData.extension.no_signal_focused_icon;
            json.extension.audio_only_title = pigChData.extension.audio_only_title;
            json.extension.audio_only_focused_icon = pigChData.extension.audio_only_focused_icon;
            json.extension.not_supported_title = pigChData.extension.not_supported_title;
            json.extension.not_supported_focused_icon = pigChData.extension.not_supported_focused_icon;
            json.extension.source_type = pigChData.extension.source_type;
            json.extension.is_tvplus = pigChData.extension.is_tvplus;
            json.extension.is_pc144 = pigChData.extension.is_pc144;
            json.extension.mbr_index = pigChData.extension.mbr_index;
            json.extension.action_play_url = pigChData.extension.action_play_url;
            json.extension.action_type = pigChData.extension.action_type;
            json.extension.source_name = pigChData.extension.source_name;
            json.extension.source_icon_path = pigChData.extension.source_icon_path;
            json.extension.is_atsc30 = pigChData.extension.is_atsc30;
            json.extension.tvplus_antenna_mode = pigChData.extension.tvplus_antenna_mode;
            json.extension.tvplus_service_mode = pigChData.extension.tvplus_service_mode;
            json.extension.recent_time = pigChData.extension.recent_time;

            // This second config flag is read only on the channel path and enables manual locks.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CFG_BOOL_LIVETV_MULTI_TUNING_VIEWER_SETTING, out isManualUnlock);

            // A rating lock alone is enough, a manual lock also needs isManualUnlock, and both
            // require isLockAvailable. Example: isLockAvailable true, isManualUnlock false,
            // manual_lock true and rating_lock false give false; setting rating_lock true gives
            // true.
            json.extension.is_lock = isLockAvailable &&
                ((isManualUnlock && pigChData.extension.manual_lock) ||
                 (pigChData.extension.rating_lock));

            isParentalLockForLiveTvAvaliable = false;

            // A locked tile drops any error message copied above, so the lock state takes
            // precedence over error display.
            if (json.extension.is_lock == true)
            {
                isParentalLockForLiveTvAvaliable = true;
                json.extension.error_msg = null;
            }

            // For preview types the display modes are derived. When locked, an empty or "---"
            // title clears the title mode and shows the subtitle unfocused only; any other title
            // is shown unfocused only. Unlocked tiles keep the record's modes. Other types get no
            // display modes set here.
            if (IsSourcePIG(json.type))
            {
                if (isParentalLockForLiveTvAvaliable)
                {
                    if (String.IsNullOrEmpty(json.title) || String.Equals(json.title, "---"))
                    {
                        json.extension.title_display_mode = null;
                        json.extension.subtitle_display_mode = "UnfocusedOnly";
                    }
                    else
                    {
                        json.extension.title_display_mode = "UnfocusedOnly";
                        json.extension.subtitle_display_mode = null;
                    }
                }
                else
                {
                    json.extension.title_display_mode = pigChData.extension.title_display_mode;
                    json.extension.subtitle_display_mode = pigChData.extension.subtitle_display_mode;
                }
            }

            // Icon settings, tvplus_text and portait_focus_icon are copied regardless of type or
            // lock state.
            json.extension.icon_type = pigChData.extension.icon_type;
            json.extension.icon_fit = pigChData.extension.icon_fit;
            json.extension.source_icon_url = pigChData.extension.source_icon_url;

            // is_coldboot is copied only for recent tiles. Other tiles keep whatever value
            // PIGUIJson holds.
            if(json.extension.is_recent)
            {
                json.extension.is_coldboot = pigChData.extension.is_coldboot;
            }
            json.extension.tvplus_text = pigChData.extension.tvplus_text;
            json.extension.portait_focus_icon = pigChData.extension.portait_focus_icon;

            return json.ToJson();
        }
    }
}
