/*
 * Maps image source URLs to local files for BPI. Create builds the FSDownloadManager on a parallel
 * worker, subscribes this object as its handler, and installs GetPath as BPIFactory's URL handler.
 * GetPath returns the manager's local path; when the file is missing and a notification was asked
 * for, it requests the download again and queues the URL. OnDownloadComponet later tells
 * BPIFactory the download is done, and OnRemove drops a queued URL. Begin walks all preview rows
 * to collect focused_icon URLs into hashUrl, and End discards them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSDownloadManager;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class BPIImageManager : IFSGlobalHandler
    {
        /// <summary>
        /// Stays null until the worker task in Create has run, and again after Destroy, which is
        /// why GetPath checks it.
        /// </summary>
        private FSDownloadManager dm = null;
        /// <summary>
        /// Source URLs waiting for a done notification. Add doesn't check for duplicates, and each
        /// successful download removes only one entry.
        /// </summary>
        private List<string> reqDownloadNotify = new List<string>();

        public void Create()
        {
            FSParallelThread.Task(new WorkerTask(o =>
            {
                // Prepare FS Default DownloadManager
                dm = new FSDownloadManager();
                dm.SubscribeHandler(this);
                return null;
            }), null, false, 5000);

            // Installed right away while the manager may still be under construction; in that
            // window GetPath logs an error and returns null.
            BPIFactory.GetInstance().SetGetURLHandler(GetPath);
        }

        public void Destroy()
        {
            BPIFactory.GetInstance().SetGetURLHandler(null);
            dm.UnsubscribeHandler(this);
            dm = null;
        }

        private static readonly int CHECK_REFCOUNT_THREAD_SLEEP = 1000;
        private static readonly int MAX_WAITING_TIME = 10000;

        private class GetPathCallInfo
        {
            public string srcUrl;
            public long timeStamp;
            public int refCount;
            public int callTimes;
            public int callbackTimes;
            public bool flag;

            public GetPathCallInfo(string srcUrl, long timeStamp)
            {
                this.srcUrl = srcUrl;
                this.timeStamp = timeStamp;
                refCount = 1;
                callTimes = 1;
                callbackTimes = 0;
                flag = false;
            }
        }

        private string GetPath(string srcUrl, bool requestNotify)
        {
            if (dm == null)
            {
                FSLogger.ErrorC("FSDownloadManager is not ready");
                return null;
            }
            string url = dm.GetPath(srcUrl, requestNotify);
            FSLogger.DebugC("GetPath: srcUrl:%s1, localUrl:%s2, requestNotify:%s3", srcUrl, url, requestNotify ? "T" : "F");
            // A path to a missing file is treated like an empty one. With requestNotify set, the
            // download is requested again and the URL queued, but the stale or empty path is still
            // returned.
            if ((url == "" || !File.Exists(url)) && requestNotify == true)
            {
                FSLogger.DebugC("Request Again");
                dm.RequestDownloadImage(new FSUrl(DB.PACKAGE_NAME, "", srcUrl));
                reqDownloadNotify.Add(srcUrl);
            }
            return url;
        }

        public void OnDownloadComponet(FSUrl url, FSDLResult result)
        {
            // Failed downloads are ignored, so a queued URL waits for a later success or for
            // OnRemove.
            if (result != FSDLResult.Success)
                return;

            if (reqDownloadNotify.Contains(url.srcUrl))
            {
                reqDownloadNotify.Remove(url.srcUrl);
                BPIFactory.GetInstance().NotifyDownloadDone(url.srcUrl);
            }
        }

        public void OnRemove(string url)
        {
            if (reqDownloadNotify.Contains(url))
            {
                reqDownloadNotify.Remove(url);
            }
        }

        private class JsonData
        {
            public string focused_icon { get; set; } = null;
        }

        private Dictionary<string, string> hashUrl = null;
        /// <summary>
        /// Walks preview rows level by level. It starts from the top-level keys, records each row's
        /// focused_icon, then replaces the list with every child id. It stops when a level is empty
        /// or Keys returns null.
        /// </summary>
        public void Begin()
        {
            hashUrl = new Dictionary<string, string>();
            PreviewManager previewManager = new PreviewManager();
            var row_ids = previewManager.Keys();
            using (new CheckTime("Check Preview"))
            {
                while (row_ids != null)
                {
                    if (row_ids.Count == 0)
                        break;
                    var new_row_ids = new List<string>();
                    foreach (string k in row_ids)
                    {
                        string row = previewManager.Data(k);
                        try
                        {
                            JsonData thumb_info = JsonMap.Deserialize<JsonData>(row);
                            if (thumb_info != null && !string.IsNullOrEmpty(thumb_info.focused_icon))
                            {
                                // Dictionary.Add throws on an icon URL that is already present.
                                // That, like malformed JSON, lands in the catch below, which only
                                // logs, so the row's children are still visited.
                                hashUrl.Add(thumb_info.focused_icon, null);
                            }
                        }
                        catch (Exception e)
                        {
                            FSLogger.DebugC("MESSAGE : %s1", e.Message);
                        }


                        string[] ids = previewManager.Childs(k);
                        if (ids != null && ids.Length > 0)
                        {
                            foreach (var id in ids)
                            {
                                new_row_ids.Add(id);
                            }
                        }
                    }
                    row_ids = new_row_ids;
                }
            }
        }
        public void End()
        {
            hashUrl = null;
        }
    }
}
