/*
 * Holds a category tile's data as plain properties, with nested classes for content rating, lock
 * handling and an extension flag. Each string and object property defaults to null, and each
 * number defaults to 0. The two booleans are the exceptions: is_need_check_lock defaults to true,
 * and is_lock defaults to false.
 */
namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class DHCategoryTileData
    {
        public string stored_id { get; set; } = null;

        public string action_play_url { get; set; } = null;

        public string action_type { get; set; } = null;

        public string extra_app_id { get; set; } = null;
        public long tile_id { get; set; } = 0;

        public string section_title { get; set; } = null;
        public string title { get; set; } = null;

        public ContentDetail content_detail { get; set; } = null;
        public LockData additionalDataForLock { get; set; } = null;
        public Extension extension { get; set; } = null;

        /// <summary>
        /// Nulls the nested section references when the object is finalized.
        /// </summary>
        ~DHCategoryTileData()
        {
            content_detail = null;
            additionalDataForLock = null;
            extension = null;
        }

        public class ContentDetail
        {
            public string parental_rating { get; set; } = null;
            public string parental_rating_values { get; set; } = null;
        }

        public class LockData
        {
            /// <summary>
            /// Defaults to true, so a lock check applies unless the data sets this to false.
            /// </summary>
            public bool is_need_check_lock { get; set; } = true;
            public string default_type { get; set; } = null;
            public string lock_action_play_url { get; set; } = null;
            public string unlock_action_play_url { get; set; } = null;
            public string lock_extra_app_id { get; set; } = null;
            public string lock_focused_icon { get; set; } = null;
            public int lock_svg_width { get; set; } = 0;
            public int lock_svg_height { get; set; } = 0;
        }

        public class Extension
        {
            public bool is_lock { get; set; } = false;
        }
    }
}
