/*
 * Turns one native app-database record into a read-only managed object. The internal constructor
 * copies every field of Interop.AppInfoData once, turning the native integer flags into bools and
 * app_type into AppsType, and the get-only properties then expose that copy. Nothing here reads
 * the database again, so an instance shows the record as it was when it was built.
 */
namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// An app of the app database (WASDB), copied from its native record.
    /// </summary>
    public class DownloadableApp
    {
        /// <summary>
        /// The kind of app. No file gives the native numbers.
        /// </summary>
        public enum AppsType
        {
            /// <summary>
            /// With no values written, the members take 0, 1 and 2 in this order, and the
            /// constructor's cast relies on the native app_type using those same numbers; a native
            /// value outside 0 to 2 is kept as an unnamed AppsType value, not mapped to Unknown.
            /// </summary>
            Unknown,
            NativeApp,
            WebApp,
        }

        /// <summary>
        /// Internal, so only code that already holds a native record can build one. Each line
        /// copies one field, and the order of the assignments does not matter, since none of them
        /// reads another property.
        /// </summary>
        internal DownloadableApp(Interop.AppInfoData data)
        {
            StoreId = data.store_id;
            AppId = data.app_id;
            Title = data.title;
            Version = data.version;
            // Native flags arrive as integers: zero gives false and any other value gives true, so
            // 1 and 2 both read as true. Every bool property below follows this rule.
            IsLocked = data.is_locked != 0;
            InstalledPath = data.installed_path;
            IconPath = data.icon_path;
            AppsPanelIconPath = data.apps_panel_icon_path;
            InstallDate = data.install_date;
            PackageName = data.package_name;
            WidgetCategory = data.widget_category;
            Runtitle = data.runtitle;
            Type = data.type;
            IconColorPick = data.icon_color_pick;
            TitleFontColorPick = data.title_font_color_pick;
            FirstscreenIconPath = data.firstscreen_icon_path;
            // Gamepad and the other int properties keep the native integer as it is, with no
            // mapping to names.
            Gamepad = data.gamepad;
            FirstscreenIconDir = data.firstscreen_icon_dir;
            Size = data.size;
            UseCount = data.use_count;
            AppIndex = data.app_index;
            Featured = data.featured;
            // A plain cast with no range check: app_type 2 becomes WebApp, while 7 stays as the
            // number 7.
            AppType = (AppsType)data.app_type;
            InstallState = data.install_state;
            IsHidden = data.is_hidden != 0;
            IsSupportVoice = data.is_support_voice != 0;
            IsSupportGesture = data.is_support_gesture != 0;
            IsNetwork = data.is_network != 0;
            IsRemovable = data.is_removable != 0;
            IsDisplay = data.is_display != 0;
            IsMultiScreen = data.is_multi_screen != 0;
            Rating = data.rating;
            IsPremiumGame = data.is_premium_game != 0;
            IsNeedLogin = data.is_need_login != 0;
            IsNeedUpdate = data.is_need_update != 0;
            InstalledSourceType = data.installed_source_type;
            IsUpdated = data.is_updated != 0;
            IsTicker = data.is_ticker != 0;
            IsMultiScreen2 = data.is_multi_screen2 != 0;
            IsMultiTasking = data.is_multi_tasking != 0;
            IsUSBApp = data.is_usb_app != 0;
            IsAgeAuth = data.is_age_auth != 0;
            AgeLimit = data.age_limit;
            IsNeedUninstall = data.is_need_uninstall != 0;
            // AmbientScreenSupport has no Is prefix but follows the same zero/non-zero rule.
            AmbientScreenSupport = data.ambient_screen_support != 0;
            IsIconMultilangSupport = data.is_icon_multilang_support != 0;
            AmbientIconPath = data.ambient_icon_path;
            LaunchType = data.launch_type;
            HbbTV = data.hbbtv;
            NativeID = data.native_id;
            WaitingScreenType = data.waiting_screen_type;
            LaunchUserData = data.launch_user_data;
            IsTransparentSupport = data.is_transparent_support != 0;
            IsPartialOverlaySupport = data.is_partial_overlay_support != 0;
            IsWebsdiSupport = data.is_websdi_support != 0;
            IsDiskCache = data.is_disk_cache != 0;
            IsForceLaunchSupport = data.is_force_launch_support != 0;
            ContentID = data.content_id;
        }

        /// <summary>
        /// The properties have only getters, so their values are fixed by the constructor for the
        /// life of the object.
        /// </summary>
        public string StoreId { get; }
        public string AppId { get; }
        public string Title { get; }
        public string Version { get; }
        public bool IsLocked { get; }
        public string InstalledPath { get; }
        public string IconPath { get; }
        public string AppsPanelIconPath { get; }
        public string InstallDate { get; }
        public string PackageName { get; }
        public string WidgetCategory { get; }
        public string Runtitle { get; }
        public string Type { get; }
        public string IconColorPick { get; }
        public string TitleFontColorPick { get; }
        public string FirstscreenIconPath { get; }
        public int Gamepad { get; }
        public string FirstscreenIconDir { get; }
        public int Size { get; }
        public int UseCount { get; }
        public int AppIndex { get; }
        public int Featured { get; }
        public AppsType AppType { get; }
        public int InstallState { get; }
        public bool IsHidden { get; }
        public bool IsSupportVoice { get; }
        public bool IsSupportGesture { get; }
        public bool IsNetwork { get; }
        public bool IsRemovable { get; }
        public bool IsDisplay { get; }
        public bool IsMultiScreen { get; }
        public int Rating { get; }
        public bool IsPremiumGame { get; }
        public bool IsNeedLogin { get; }
        public bool IsNeedUpdate { get; }
        public int InstalledSourceType { get; }
        public bool IsUpdated { get; }
        public bool IsTicker { get; }
        public bool IsMultiScreen2 { get; }
        public bool IsMultiTasking { get; }
        public bool IsUSBApp { get; }
        public bool IsAgeAuth { get; }
        public int AgeLimit { get; }
        public bool IsNeedUninstall { get; }
        public bool AmbientScreenSupport { get; }
        public bool IsIconMultilangSupport { get; }
        public string AmbientIconPath { get; }
        public int LaunchType { get; }
        public int HbbTV { get; }
        public string NativeID { get; }
        public int WaitingScreenType { get; }
        public string LaunchUserData { get; }
        public bool IsTransparentSupport { get; }
        public bool IsPartialOverlaySupport { get; }
        public bool IsWebsdiSupport { get; }
        public bool IsDiskCache { get; }
        public bool IsForceLaunchSupport { get; }
        public string ContentID { get; }
    }
}
