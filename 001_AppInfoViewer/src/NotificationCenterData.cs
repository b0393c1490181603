/*
 * Resource paths and pixel sizes for the notification-center panel. Each image path appends a file
 * name directly to ComDef.ResPath with no separator added. BODY_H is derived from the panel and
 * title heights, so the body always fills the panel below the title.
 */
using Tizen.Applications;
using Tizen.TV.System;
using Tizen.TV.DownloadableApplications;

namespace AppInfoViewer
{
    public static class NotificationCenterData
    {
        public readonly static string TITLE_SHADOW_PATH = ComDef.ResPath + "sn_title_shadow.png";
        public readonly static string ICON_DELETE_NORMAL_PATH = ComDef.ResPath + "delete_icon_n.png";
        public readonly static string ICON_DELETE_FOCUSED_PATH = ComDef.ResPath + "delete_icon_f.png";
        public readonly static string ICON_SETTING_NORMAL_PATH = ComDef.ResPath + "setting_icon_n.png";
        public readonly static string ICON_SETTING_FOCUSED_PATH = ComDef.ResPath + "setting_icon_f.png";
        public readonly static string SCROLLBAR_IMAGE_PATH = ComDef.ResPath + "sn_title_line01.png";

        public readonly static string BADGE_IMAGE_PATH = ComDef.ResPath + "sn_list_title_badge.png";

        public readonly static int TITLE_SHADOW_SIZE_H = 15;
        public const int SIZE_W = 585;
        public const int SIZE_H = 1035;
        public const int TITLE_H = 107;
        /// <summary>
        /// The body gets the panel height left after the title: 1035 - 107 = 928.
        /// </summary>
        public const int BODY_H = SIZE_H - TITLE_H;
        public const int LIST_SCROLL_SHADOW_W = 585;
        public const int LIST_SCROLL_SHADOW_H = 36;
        public const int ICON_SIZE_W = 107;
        public const int ICON_SIZE_H = 107;
        public const int BUTTON_RETURN_SIZE_W = 375;
        public const int BUTTON_RETURN_SIZE_H = 40;
    }
}
