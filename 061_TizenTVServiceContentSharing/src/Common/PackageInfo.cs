
namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// The running app as CoSS sees it: the mode CoSS runs in here and the app's folders.
    /// </summary>
    internal static class PackageInfo
    {
        public static RuntimeMode RuntimeMode { get; set; } = RuntimeMode.Auto;

        public static string AppID => Tizen.Applications.Application.Current?.ApplicationInfo.ApplicationId;

        public static string DataPath => Tizen.Applications.Application.Current?.DirectoryInfo.Data;

        public static string ShareDataPath => Tizen.Applications.Application.Current?.DirectoryInfo.SharedData;
    }
}
