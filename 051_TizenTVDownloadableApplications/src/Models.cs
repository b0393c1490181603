using System;

namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// What an install, uninstall, update or monitor request of <see cref="AppManager"/> is about.
    /// </summary>
    public class InstallControl
    {
        /// <summary>
        /// The kind of <see cref="Id"/>.
        /// </summary>
        public enum TypeEnum
        {
            TypeId,
        }

        public InstallControl(string id)
        {
            Id = id;
        }

        public string Id { get; set; }
        public TypeEnum type { get; set; } = TypeEnum.TypeId;
        public string PkgPath { get; set; }
        public string InstallPath { get; set; }
        public bool IsForced { get; set; }
        public IntPtr UserData { get; set; }
    }

    /// <summary>
    /// An app the webappservice module is installing.
    /// </summary>
    public class InstallingApp
    {
        public string Id { get; internal set; }
        public string Title { get; internal set; }
        public bool IsHiddenInstall { get; internal set; }
    }

    /// <summary>
    /// Thrown when the webappservice module refuses or fails a request, or the caller lacks its privilege.
    /// </summary>
    public class DownLoadableAppException : Exception
    {
        public DownLoadableAppException(string message) : base(message)
        {
        }

        public string ErrorMessage => Message;
    }

    /// <summary>
    /// The app database's sync state with the TV. No file gives the native numbers.
    /// </summary>
    public enum WASDBSyncState
    {
        SETUP_UNKNOWN,
        Allowed,
    }

    /// <summary>
    /// The featured filter of <see cref="AppDB.GetAppList"/>. No file gives the native numbers.
    /// </summary>
    public enum APPFeature
    {
        FEATURED_ALL,
    }

    /// <summary>
    /// The view-mode filter of <see cref="AppDB.GetAppList"/>. No file gives the native numbers.
    /// </summary>
    public enum APPViewMode
    {
        CUSTOM,
        APP_VIEW_MODE_INSTALLED_APP,
    }

    /// <summary>
    /// The lock mode that <see cref="AppDB.SetAppLock"/> passes as its number. No file names its values.
    /// </summary>
    public enum AppLock
    {
    }
}
