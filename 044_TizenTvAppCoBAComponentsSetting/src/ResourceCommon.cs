/*
 * Holds the property bags that setting tiles fill in and serialize with System.Text.Json.
 * ResourceCommon carries the fields all tiles share and two static checks. ResourcePreview adds a
 * deeplink flag and a nested extension object. A tile builder creates a ResourcePreview, sets the
 * fields for its state, and returns the serialized string.
 */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Base of the setting tiles' UI JSON; the property names are the JSON keys.
    /// </summary>
    public class ResourceCommon
    {
        public string title { get; set; } = null;
        public string focused_icon { get; set; } = null;
        public string unfocused_icon { get; set; } = null;
        public string type { get; set; } = null;
        public string subtitle { get; set; } = null;
        public bool item_separator { get; set; } = false;
        /// <summary>
        /// Defaults to 20 when a builder leaves it unset; the builders shown also set 20
        /// explicitly.
        /// </summary>
        public int select_loading_time { get; set; } = 20;

        /// <summary>
        /// The settings menu app (org.tizen.menu, which the setting tiles launch) is running.
        /// </summary>
        public static bool IsMenuOn()
        {
            return Tizen.TV.Service.CoBA.Common.CommonApp.IsRunning("org.tizen.menu");
        }

        /// <summary>
        /// The projector's engine type (the feature 006 reads: 1 is the Premiere).
        /// </summary>
        public static int GetProjectEngineValue()
        {
            return Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/projector.engine_type");
        }
    }

    public sealed class ResourcePreview : ResourceCommon
    {
        public bool deeplink { get; set; } = false;
        public PreviewExtention extension { get; set; }

        public ResourcePreview()
        {
            // The extension object is created here so builders can set fields such as dim without
            // a null check, and the type is fixed to ImagePreview for every preview tile.
            extension = new PreviewExtention();
            type = "ImagePreview";
        }

        public sealed class PreviewExtention
        {
            /// <summary>
            /// Every extension field starts as false, 0 or null, so fields a builder leaves
            /// untouched still serialize with those values.
            /// </summary>
            public bool dim { get; set; } = false;
            public bool animation_support { get; set; } = false;
            public int focused_icon_animation_count { get; set; } = 0;
            public int focused_icon_animation_start_index { get; set; } = 0;
            public int focused_icon_animation_end_index { get; set; } = 0;
            public int unfocused_icon_index { get; set; } = 0;
            public bool flag_loading { get; set; } = false;
            public string loading_icon { get; set; } = null;
            public bool current_source { get; set; } = false;
            public string check_icon { get; set; } = null;
            public bool support_marker { get; set; } = false;
            public string subtitle_tts { get; set; } = null;
        }
    }
}
