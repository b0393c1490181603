/*
 * Carries the fields that describe a web app tile launch as settable properties; both constructors
 * run FSPrivilegeUtil.PrivilegeChecker first.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public class WebAppTileLaunchData
    {
        public string stored_id { get; set; }
        public string action_play_url { get; set; }
        public string action_type { get; set; }
        public string extra_app_id { get; set; }
        public long tile_id { get; set; }
        public string section_title { get; set; }
        public string title { get; set; }

        public WebAppTileLaunchData()
        {
            FSPrivilegeUtil.PrivilegeChecker();
        }

        /// <summary>
        /// After the privilege check, copies all seven properties from data one by one, so data
        /// must not be null.
        /// </summary>
        public WebAppTileLaunchData(WebAppTileLaunchData data)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            stored_id = data.stored_id;
            action_play_url = data.action_play_url;
            action_type = data.action_type;
            extra_app_id = data.extra_app_id;
            tile_id = data.tile_id;
            section_title = data.section_title;
            title = data.title;
        }
    }
}
