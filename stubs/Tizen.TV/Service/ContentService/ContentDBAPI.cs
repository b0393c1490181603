// Stand-in for the TV's content database (Tizen.TV.Service.ContentService.ContentDBAPI): the preview metadata of
// each app package, kept in memory and read back.
using System.Collections.Concurrent;

namespace Tizen.TV.Service.ContentService
{
    public static class ContentDBAPI
    {
        private static readonly ConcurrentDictionary<string, string> previews = new ConcurrentDictionary<string, string>();

        public static string GetPreviewMetadata(string packageName)
        {
            return packageName != null && previews.TryGetValue(packageName, out string json) ? json : "";
        }

        public static bool SetPreviewMetadata(string json, string packageName)
        {
            if (packageName == null)
            {
                return false;
            }
            previews[packageName] = json ?? "";
            return true;
        }
    }
}
