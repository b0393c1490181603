/*
 * Copies one native list entry, Interop.AppSyncListData, into a read-only managed object; int
 * flags become bools and every other field is kept as it arrives.
 */
namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// An app of a sync or auto-update list of the webappservice module.
    /// </summary>
    public class MgrAppInfo
    {
        /// <summary>
        /// is_display and is_hidden_install follow the zero-is-false rule: 0 gives false and any
        /// other value gives true.
        /// </summary>
        internal MgrAppInfo(Interop.AppSyncListData data)
        {
            StoreId = data.store_id;
            State = data.state;
            Title = data.title;
            AppIcon = data.app_icon;
            AppPanelIcon = data.app_panel_icon;
            FirstScreenIcon = data.first_screen_icon;
            Version = data.version;
            UpdateDate = data.update_date;
            Size = data.size;
            Featured = data.featured;
            IconClorPick = data.icon_color_pick;
            FontClorPick = data.font_color_pick;
            IsDisplay = data.is_display != 0;
            FirstScreenIconDir = data.first_screen_icon_dir;
            IsHiddenInstall = data.is_hidden_install != 0;
        }

        /// <summary>
        /// Get-only, so each value is the one copied when the entry was built.
        /// </summary>
        public string StoreId { get; }
        public int State { get; }
        public string Title { get; }
        public string AppIcon { get; }
        public string AppPanelIcon { get; }
        public string FirstScreenIcon { get; }
        public string Version { get; }
        public string UpdateDate { get; }
        public int Size { get; }
        public int Featured { get; }
        public string IconClorPick { get; }
        public string FontClorPick { get; }
        public bool IsDisplay { get; }
        public string FirstScreenIconDir { get; }
        public bool IsHiddenInstall { get; }
    }
}
