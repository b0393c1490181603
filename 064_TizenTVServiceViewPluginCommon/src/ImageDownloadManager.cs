/*
 * Resolves remote image URLs to local cached files through a download manager that is created on
 * first use. For misses the caller wants to hear about, it requests a download and later reports
 * the finished URL through the callback given to Create. The pending URL list links the two
 * halves: GetPath and NewGetPath add to it on a miss, OnDownloadComponet consumes it on success,
 * and OnRemove drops entries. Image sizes go to SizeManager on a cache hit and again when a
 * tracked download succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class ImageDownloadManager : IFSGlobalHandler
    {
        private FSDownloadManager dm = null;
        /// <summary>
        /// Gets an entry on every notifying miss, even when the URL is already listed; each success
        /// or removal takes out just one entry.
        /// </summary>
        private List<string> reqDownloadNotify = new List<string>();      // 다운로드 요청한 url

        private event Action<string> notifyDownloadDone = null;

        private static readonly int CHECK_REFCOUNT_THREAD_SLEEP = 1000;
        private static readonly int MAX_WAITING_TIME = 10000; // 밀리초 단위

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
                this.refCount = 1;
                this.callTimes = 1;
                this.callbackTimes = 0;
                this.flag = false;
            }
        }

        public void Create(Action<string> notifyDownloadDone)
        {
            this.notifyDownloadDone = notifyDownloadDone;
        }

        /// <summary>
        /// Unsubscribes and drops the download manager. A later GetPath builds and subscribes a new
        /// one, and the callback from Create is kept.
        /// </summary>
        public void Destroy()
        {
            dm?.UnsubscribeHandler(this);
            dm = null;
        }

        private void CreateFSDownloadManager()
        {
            dm = new FSDownloadManager();
            dm.SubscribeHandler(this);
        }

        public string GetPath(string srcUrl, bool requestNotify)
        {
            if (null == dm)
            {
                CreateFSDownloadManager();
            }

            // A null or empty result means the file is not cached yet; width and height are used
            // only when a path comes back.
            var fullFilename = dm.GetPath(srcUrl, out int width, out int height);

            FSLogger.DebugC("requestNotify:%s1, Url(%s2 <- %s3)", requestNotify ? "T" : "F", fullFilename, srcUrl);
            if (string.IsNullOrEmpty(fullFilename))
            {
                if (requestNotify)
                {
                    FSLogger.DebugC("Request Again");
                    // No per-request listener is given, so completion arrives through
                    // OnDownloadComponet because this object is subscribed as the global handler.
                    dm.RequestDownloadImage(new FSDownloadManager.FSUrl(DB.PACKAGE_NAME, "", srcUrl), (IFSDownloadManagerListener)null);
                    reqDownloadNotify.Add(srcUrl);
                }
            }
            else
            {
                SizeManager.GetInstance().SetImageSize(fullFilename, width, height);
            }
            return fullFilename;
        }
        public string NewGetPath(string srcUrl, bool requestNotify, bool isLarge)
        {
            if (null == dm)
            {
                CreateFSDownloadManager();
            }

            var fullFilename = dm.GetPath(srcUrl, out int width, out int height);

            FSLogger.DebugC("requestNotify:%s1, isLarge:%s2, Url(%s3 <- %s4)",
                requestNotify ? "T" : "F",
                isLarge ? "T" : "F",
                fullFilename,
                srcUrl);

            if (string.IsNullOrEmpty(fullFilename))
            {
                if (requestNotify)
                {
                    FSLogger.DebugC("Request Again");
                    // Large requests use the five-argument FSUrl with 1048576 and null; otherwise
                    // the three-argument form from GetPath is used.
                    var fsurl = isLarge ?
                        new FSDownloadManager.FSUrl(DB.PACKAGE_NAME, "", srcUrl, 1048576, null) :
                        new FSDownloadManager.FSUrl(DB.PACKAGE_NAME, "", srcUrl);
                    dm.RequestDownloadImage(fsurl, (IFSDownloadManagerListener)null);
                    reqDownloadNotify.Add(srcUrl);
                }
            }
            else
            {
                SizeManager.GetInstance().SetImageSize(fullFilename, width, height);
            }
            return fullFilename;
        }

        public void OnDownloadComponet(FSDownloadManager.FSUrl url, FSDLResult result)
        {
            // Failed downloads are ignored and their URLs stay in the pending list.
            if (result != FSDLResult.Success)
                return;

            if (reqDownloadNotify.Contains(url.srcUrl))
            {
                reqDownloadNotify.Remove(url.srcUrl);
                SizeManager.GetInstance().SetImageSize(url.fullfilename, url.width, url.height);
                notifyDownloadDone?.Invoke(url.srcUrl);
            }
        }
        public void OnRemove(string url)
        {
            if (reqDownloadNotify.Contains(url))
            {
                reqDownloadNotify.Remove(url);
            }
        }
    }
}
