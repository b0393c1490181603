/*
 * Orders and describes the rows of an installed-app list. Each comparer sorts DotNetApp items by
 * one column with String.CompareOrdinal, and the descending variants swap the arguments. Most
 * comparers fall back to AppID when the column ties. DotNetApp wraps a Package: SetAppInfo copies
 * package fields, the API info parsed from XML and the AOT type, then looks up the server entry by
 * package Id and probes marker files on disk to pick an install state. The package must be set
 * before SetAppInfo or any Update method runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.Applications;
using Tizen.TV.Application.Android;

namespace AppInfoViewer
{
    /*
     * Comparer class for ordering the app information with the apiVersion in descending order.
     */
    public class AppComparerApiVersionDescending : IComparer<DotNetApp>
    {
        /// <summary>
        /// Ordinal comparison works on character codes, not numbers, so ApiVersion "10" sorts below
        /// "9" and this descending order puts "9" first; equal API versions fall back to AppID,
        /// also descending.
        /// </summary>
        public int Compare(DotNetApp x, DotNetApp y)
        {
            int result = String.CompareOrdinal(y.ApiVersion, x.ApiVersion);
            if (result == 0)
            {
                result = String.CompareOrdinal(y.AppID, x.AppID);
            }

            return result;
        }
    }

    /*
     * Comparer class for ordering the app information with the installstate in ascending order.
     */
    public class AppComparerInstallStateAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            // Compares the enum member names rather than their numeric values, so for example
            // BGInstalled comes before Installed because 'B' precedes 'I'.
            int result = String.CompareOrdinal(x.InstallState.ToString(), y.InstallState.ToString());
            if (result == 0)
            {
                result = String.CompareOrdinal(x.AppID, y.AppID);
            }

            return result;
        }
    }

    /*
     * Comparer class for ordering the app information with the installstate in descending order.
     */
    public class AppComparerInstallStateDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            // Swapping the arguments here and in the AppID tie-break makes the whole order, ties
            // included, the exact reverse of the ascending comparer.
            int result = String.CompareOrdinal(y.InstallState.ToString(), x.InstallState.ToString());
            if (result == 0)
            {
                result = String.CompareOrdinal(y.AppID, x.AppID);
            }

            return result;
        }
    }

    /*
     * Comparer class for ordering the app information with the installarea in ascending order.
     */
    public class AppComparerInstallAreaAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            // InstallArea and AppID are joined into one key; with values from GetInstallArea ("
            // RO" or " RW"), read-only rows sort before read-write rows because 'O' precedes 'W',
            // and rows then order by AppID.
            return String.CompareOrdinal(x.InstallArea + x.AppID, y.InstallArea + y.AppID);
        }
    }

    /*
     * Comparer class for ordering the app information with the installarea in descending order.
     */
    public class AppComparerInstallAreaDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            // Same joined key with the arguments swapped, so read-write rows come first and AppID
            // runs in reverse.
            return String.CompareOrdinal(y.InstallArea + y.AppID, x.InstallArea + x.AppID);
        }
    }

    /*
     * Comparer class for ordering the app information with the apptype in ascending order.
     */
    public class AppComparerAppTypeAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            int result = String.CompareOrdinal(x.AppType, y.AppType);
            if (result == 0)
            {
                result = String.CompareOrdinal(x.AppID, y.AppID);
            }

            return result;
        }
    }

    /*
     * Comparer class for ordering the app information with the apptype in descending order.
     */
    public class AppComparerAppTypeDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            int result = String.CompareOrdinal(y.AppType, x.AppType);
            if (result == 0)
            {
                result = String.CompareOrdinal(y.AppID, x.AppID);
            }

            return result;
        }
    }

    /*
     * Comparer class for ordering the app information with the AOTType in ascending order.
     */
    public class AppComparerAOTTypeAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            // Orders by the AOT type's enum name followed directly by AppID, compared as one
            // string.
            return String.CompareOrdinal(x.AOTType.ToString() + x.AppID, y.AOTType.ToString() + y.AppID);
        }
    }

    /*
     * Comparer class for ordering the app information with the AOTType in descending order.
     */
    public class AppComparerAOTTypeDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            return String.CompareOrdinal(y.AOTType.ToString() + y.AppID, x.AOTType.ToString() + x.AppID);
        }
    }

    /*
     * Comparer class for ordering the app information with Info(Description) in ascending order.
     */
    public class AppComparerInfoAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            // Description comes from the package XML and may be null; CompareOrdinal sorts null
            // before any string.
            int result = String.CompareOrdinal(x.Description, y.Description);
            if (result == 0)
            {
                result = String.CompareOrdinal(x.AppID, y.AppID);
            }

            return result;
        }
    }

    /*
     * Comparer class for ordering the app information with Info(Description) in descending order.
     */
    public class AppComparerInfoDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            int result = String.CompareOrdinal(y.Description, x.Description);
            if (result == 0)
            {
                result = String.CompareOrdinal(y.AppID, x.AppID);
            }

            return result;
        }
    }

    /*
     * Comparer class for ordering the app information with the ApkVersion in ascending order.
     */
    public class AppComparerApkVersionAscending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            int result = String.CompareOrdinal(x.ApkVersion, y.ApkVersion);
            if (result == 0)
            {
                result = String.CompareOrdinal(x.AppID, y.AppID);
            }

            return result;
        }
    }

    /*
     * Comparer class for ordering the app information with the ApkVersion in descending order.
     */
    public class AppComparerApkVersionDescending : IComparer<DotNetApp>
    {
        public int Compare(DotNetApp x, DotNetApp y)
        {
            int result = String.CompareOrdinal(y.ApkVersion, x.ApkVersion);
            if (result == 0)
            {
                result = String.CompareOrdinal(y.AppID, x.AppID);
            }

            return result;
        }
    }

    /*
     * Model class for the each application in this list view.
     */
    public class DotNetApp
    {
        /// <summary>
        /// Raw application type that GetAppType relabels as "dotnet (*)" for display.
        /// </summary>
        private static readonly string APP_TYPE_DOTNET_INHOUSE = "dotnet-inhouse";
        /// <summary>
        /// Source of all package-derived fields; UpdateAppInfo replaces it, and it stays null after
        /// the parameterless constructor.
        /// </summary>
        Package package;

        public string Id { get; set; }
        public string AppID { get; set; }
        public string AppVersion { get; set; }
        public string Title { get; set; }
        public string RunTitle { get; set; }
        /// <summary>
        /// Server version for display, with "@" appended for canary entries; it stays null, or
        /// keeps an earlier value, when the server list has no matching package.
        /// </summary>
        public string ServerVersion { get; set; }
        public string InfoLinkVersion { get; set; }
        public string ApiVersion { get; set; }
        public string InstallArea { get; set; }
        public InstallStates InstallState { get; set; }
        /// <summary>
        /// Progress text shown in brackets for update candidates; IsDownloaded sets it to "success"
        /// as a side effect.
        /// </summary>
        public string Progress { get; set; }
        public string AppType { get; set; }
        public AOTTypes AOTType { get; set; }
        public string Description { get; set; }
        public bool IsWASApp { get; set; }
        public bool IsTPKApp { get; set; }
        public string StoreID { get; set; }
        public bool IsNeedUpdate { get; set; }
        public bool IsUpdateCandidate { get; set; }
        public string BgUpdateMode { get; set; }

        public string ApkVersion { get; set; }

        /// <summary>
        /// Fills every field from the package at once, including server lookups and file-system
        /// probes.
        /// </summary>
        public DotNetApp(Package package)
        {
            this.package = package;
            SetAppInfo();
        }

        /// <summary>
        /// Leaves package null, so the caller sets properties directly; SetAppInfo and the Update
        /// methods read package and need it set first.
        /// </summary>
        public DotNetApp()
        {
        }

        /*
         * Set the app information for generating the list view items.
         */
        public void SetAppInfo(InstallStates installState = InstallStates.Unknown)
        {
            // Package fields are copied first because later steps, such as the install-state
            // probes, read AppID.
            AppID = package.Id;
            AppVersion = package.Version;
            Title = package.Label;
            // The package root path decides whether the row is tagged " RW" or " RO".
            InstallArea = GetInstallArea(package.RootPath);

            AppType = GetAppType();
            string apiVersion = null, infoLink = null, desc = null;
            // API version, info link version and description come from the package's XML; the
            // locals start as null and receive whatever the parser returns.
            XmlUtils.ParseXmlApiInfo(package, out apiVersion, out infoLink, out desc);
            ApiVersion = apiVersion;
            InfoLinkVersion = infoLink;
            Description = desc;

            // These flags and RunTitle are reset on every call, so refreshing after an install
            // clears WAS and candidate marks that were set earlier.
            IsWASApp = false;
            IsTPKApp = false;
            IsUpdateCandidate = false;
            RunTitle = "";

            AOTType = ComUtils.GetAOTType(package.Id);
            // Must run before the install state is chosen, because IsDownloaded looks for a file
            // named by Id, and Id comes from the server list.
            UpdateId();
            
            // Unknown triggers full detection; a state passed in is still overridden by the
            // background-install or downloaded markers in GetInstallState(installState).
            if (installState == InstallStates.Unknown)
            {
                InstallState = GetInstallState();
            }
            else
            {
                InstallState = GetInstallState(installState);
            }

            // Server version and update mode come last; both search the same server list by
            // package Id.
            UpdateServerVersion();
            UpdateBgUpdateMode();
        }

        public void SetWASApp()
        {
            IsWASApp = true;
        }

        // Update the Id from the app information received from server.
        public void UpdateId()
        {
            // Finds the server entry for this package by PackageId; with no match, Id becomes the
            // empty string rather than staying null.
            ServerData data = ServerAdapter.Instance.AppInfoList.Find(x => x.PackageId == package.Id);
            if (data == null)
            {
                Id = "";
                return;
            }
            Id = data.Id;
        }

        public void UpdateBgUpdateMode()
        {
            ServerData data = ServerAdapter.Instance.AppInfoList.Find(x => x.PackageId == package.Id);
            if (data == null)
            {
                BgUpdateMode = "";
                return;
            }
            BgUpdateMode = data.BgUpdateMode;
        }

        public void UpdateServerVersion()
        {
            ServerData data = ServerAdapter.Instance.AppInfoList.Find(x => x.PackageId == package.Id);
            if (data == null)
            {
                return;
            }

            // A non-empty TargetGroupTag marks a canary entry: server version "2.1.0" with a tag
            // is stored as "2.1.0@", and without one as "2.1.0".
            bool isCanary = !string.IsNullOrEmpty(data.TargetGroupTag);
            ServerVersion = data.Version + (isCanary ? "@" : "");
        }

        
        // Update the app information after install/uninstall.
        public void UpdateAppInfo(Package package, InstallStates installState)
        {
            this.package = package;
            SetAppInfo(installState);
        }

        /// <summary>
        /// Overwrites the state without any disk checks; calling with no argument sets Unknown.
        /// </summary>
        public void UpdateInstallState(InstallStates installState = InstallStates.Unknown)
        {
            InstallState = installState;
        }

        public void UpdateInstallProgress(string progress)
        {
            Progress = progress;
        }

        /// <summary>
        /// Checks run in priority order: background-install marker, installing marker file,
        /// uninstalling marker file, downloaded file, and otherwise Installed; the first match
        /// wins.
        /// </summary>
        public InstallStates GetInstallState()
        {
            if (IsBackgroundInstalled(AppID))
            {
                return InstallStates.BGInstalled;
            }

            if (IsInstalling(AppID))
            {
                return InstallStates.Installing;
            }

            if (IsUninstalling(AppID))
            {
                return InstallStates.Uninstalling;
            }

            if (IsDownloaded(Id))
            {
                return InstallStates.Downloaded;
            }

            return InstallStates.Installed;
        }

        /// <summary>
        /// Only the background-install and downloaded markers can override the state passed in; the
        /// installing and uninstalling files are not consulted.
        /// </summary>
        public InstallStates GetInstallState(InstallStates installState)
        {
            if (IsBackgroundInstalled(AppID))
            {
                return InstallStates.BGInstalled;
            }

            if (IsDownloaded(Id))
            {
                return InstallStates.Downloaded;
            }            

            return installState;
        }

        /*
         * Get the install area (read-write or read-only) from the root path of the package.
         */
        private string GetInstallArea(string rootPath)
        {
            // The leading space is part of the value and is what the install-area comparers sort
            // on; a null root path counts as read-only.
            if (rootPath != null && rootPath.StartsWith(ComDef.RW_APP_PATH))
                return " RW";
            else
                return " RO";
        }

        private bool IsBackgroundInstalled(string appID)
        {
            if (AppID == null)
            {
                return false;
            }

            bool ret = false;
            // Lists the files in the read-write app directory and looks for one named with the
            // background-install prefix plus appID; GetFiles throws if the directory does not
            // exist, and nothing here catches it.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(ComDef.RW_APP_PATH);
            FileInfo[] fi = di.GetFiles();
            foreach (FileInfo file in fi)
            {
                if (file.Name == ComDef.BACKGROUND_INSTALL_PREFIX + appID)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        private bool IsDownloaded(string Id)
        {
            if(Id == null)
            {
                return false;
            }

            bool ret = false;
            // Searches the background update folder under the data path for a file whose name
            // equals the server Id; a match also sets Progress to "success", so the method changes
            // state as well as reporting.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(ComDef.DATA_PATH + ComDef.BACKGROUND_UPDATE_FOLDER);
            FileInfo[] fi = di.GetFiles();
            foreach (FileInfo file in fi)
            {
                if (file.Name == Id)
                {
                    ret = true;
                    Progress = "success";
                    break;
                }
            }

            return ret;
         }

        private bool IsInstalling(string appID)
        {
            // With no marker file nothing is installing; otherwise the file's whole text must
            // equal appID exactly, so any extra characters, such as a trailing newline, prevent a
            // match.
            if (!File.Exists(ComDef.INSTALLING_INFO_PATH))
            {
                return false;
            }

            string installing_appID = File.ReadAllText(ComDef.INSTALLING_INFO_PATH);
            Tizen.Log.Info("AppInfoViewer", "Installing : " + installing_appID);
            if(installing_appID == appID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool IsUninstalling(string appID)
        {
            // Same marker-file check as IsInstalling, using the uninstalling info file.
            if (!File.Exists(ComDef.UNINSTALLING_INFO_PATH))
            {
                return false;
            }

            string uninstalling_appID = File.ReadAllText(ComDef.UNINSTALLING_INFO_PATH);
            Tizen.Log.Info("AppInfoViewer", "Uninstalling : " + uninstalling_appID);
            if (uninstalling_appID == appID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /*
         * Get the application type of package.
         */
        private string GetAppType()
        {
            string apptype = "unknown";
            // Only the first application in the package decides the type; a package with no
            // applications keeps "unknown".
            foreach (ApplicationInfo info in package.GetApplications())
            {
                apptype = info.ApplicationType;

                if (apptype.Equals(APP_TYPE_DOTNET_INHOUSE))
                {
                    apptype = "dotnet (*)";
                }

                break;
            }

            return apptype;
        }
    }
}
