/*
 * Collects image URLs for one package name and key. SetJson parses a JSON string through
 * ImageParser, then for each URL it requests a download tagged with the package name and key and
 * adds the URL to the list. AddImage only adds a URL to the list and starts no download. The
 * finalizer clears the list.
 */
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class ImageManager
    {
        private FSDownloadManager dm = new FSDownloadManager();
        private List<string> lists = new List<string>();
        private string packageName;
        private string key;
        public ImageManager(string packageName, string key)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC($"  PackageName:{packageName}, key:{key}");
            this.packageName = packageName;
            this.key = key;
        }
        public void AddImage(string url)
        {
            lists.Add(url);
        }
        public void SetJson(string str)
        {
            string[] items = null;
            FSLogger.DebugC($"JSON: {str}");
            // When parsing fails, nothing is downloaded or stored.
            if (ImageParser.GetImage(str, out items) == false)
            {
                FSLogger.DebugC($"SetJson failed...");
                return;
            }
            else
            {
                foreach (string item in items)
                {
                    FSLogger.DebugC($"    ITEM: {item}");
                    dm.RequestDownloadImage(new FSDownloadManager.FSUrl(packageName, key, item));
                    lists.Add(item);
                }
            }

        }
        ~ImageManager()
        {
            FSLogger.DebugC("CompImageManager Destructor");
            lists.Clear();
            lists = null;
        }
    }
}
