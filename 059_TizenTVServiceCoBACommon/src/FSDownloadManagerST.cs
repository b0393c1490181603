/*
 * Caches downloaded images on disk, sorted into categories where each category is a directory path
 * with its own size limit, and remembers which source URL produced which local file. A request
 * either reuses a verified cached file, joins a download already running for the same URL, waits
 * in a queue while DownloadableMax downloads are active, or goes to FSFileDownloader. Each
 * finished download runs ResultCallback.OnFSResult, which records the file, starts the next queued
 * request and then notifies the listeners through FSEventManager. Two files under INDEX_PATH
 * persist the state: a counter file for file names and recency, and a JSON copy of the cache map.
 * Writes to them are coalesced and run on FSLazyThread, and eviction removes the least recently
 * used entries first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Timers;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Implements FSLogger.IExceptionLog and registers itself with FSLogger in the constructor. The
    /// finalizer unregisters it again.
    /// </summary>
    internal class FSDownloadManagerST : FSLogger.IExceptionLog
    {
        /// <summary>
        /// Subscribed handlers get OnDownloadComponet for every finished download and OnRemove for
        /// every removed cache entry.
        /// </summary>
        internal void SubscribeHandler(IFSGlobalHandler handler)
        {
            listGlobalHandler.Add(handler);
        }
        internal void UnsubscribeHandler(IFSGlobalHandler handler)
        {
            listGlobalHandler.Remove(handler);
        }

        /// <summary>
        /// Runs from an event that RemoveImage posts after the entry has already left
        /// hashImageObject. Null handlers are skipped.
        /// </summary>
        protected void NotifyRemove(string url)
        {
            foreach (var item in listGlobalHandler)
            {
                if (item == null)
                    continue;
                item.OnRemove(url);
            }
        }

        /// <summary>
        /// CbResult calls this first, before the listener of the request and before any listeners
        /// that were merged onto the same download.
        /// </summary>
        protected void NotifyDownloadComplete(FSDownloadManager.FSUrl url, FSDLResult success)
        {
            foreach (var item in listGlobalHandler)
                item.OnDownloadComponet(url, success);
        }
        /// <summary>
        /// Holds the counter file and the JSON list file. SetInitValue can replace it.
        /// </summary>
        internal static string INDEX_PATH = DB.PATH_DATA + "/fsdm/";
        /// <summary>
        /// Default category directory. Init always adds it to CategoryInfoList, even when
        /// CategoryList leaves it out.
        /// </summary>
        internal static string IMAGE_PATH = DB.PATH_SHARED_TRUSTED + "/data/image/fsdm/";
        /// <summary>
        /// Init and ClearFiles delete this directory recursively, and CreateFolder creates it
        /// again, so it starts empty at every Init.
        /// </summary>
        internal static string IMAGE_SUB_PATH = "/run/user/5001/" + DB.PACKAGE_NAME + "/data/image/fsdm/";
        /// <summary>
        /// Evaluated on every access, so an INDEX_PATH set by SetInitValue takes effect.
        /// CbSaveIndex writes three lines to it: the format version, index_index and
        /// index_timeindex.
        /// </summary>
        private static string FILE_INDEX { get { return INDEX_PATH + "downloadmanagerindex.txt"; } }
        /// <summary>
        /// Holds the whole hashImageObject map as indented JSON. SaveInStorage writes it and
        /// LoadList reads it back.
        /// </summary>
        private static string NEW_FILE_FILES { get { return INDEX_PATH + "newdownloadmanagerlist.txt"; } }
        /// <summary>
        /// Not locked. Subscribing or unsubscribing while a notification loop is running would
        /// change the list during enumeration.
        /// </summary>
        private List<IFSGlobalHandler> listGlobalHandler = new List<IFSGlobalHandler>();

        /// <summary>
        /// Created by the first Init with MaxFileSize. A later Init only updates its settings.
        /// </summary>
        private FSFileDownloader fileDownloader = null;

        /// <summary>
        /// Counter for file names. AllocIndex hands out 1, 2, 3 and so on, and a download becomes
        /// e.g. "42.png".
        /// </summary>
        private int index_index = 0;
        /// <summary>
        /// Recency counter. A larger value means the entry was used more recently, and eviction
        /// removes the smallest values first.
        /// </summary>
        private int index_timeindex = 0;

        /// <summary>
        /// Uses indexLock, the same lock as AllocIndex. The new value is written to disk only when
        /// a later index save runs, because only AllocIndex and the load-failure path call
        /// SaveIndex.
        /// </summary>
        private int AllocSequence()
        {
            lock (indexLock)
            {
                index_timeindex++;
                return index_timeindex;
            }
        }

        /// <summary>
        /// While it is true, LoadList keeps what it loaded. When it is false, LoadList wipes the
        /// index, the files and the map.
        /// </summary>
        private bool FilesValidation = true;
        /// <summary>
        /// Size bookkeeping for one category directory. CurrentSize is a sum of file lengths in
        /// bytes and is compared with MaxSize. A MaxSize equal to FSDownloadManager.UNLIMITED turns
        /// eviction off for that category.
        /// </summary>
        private class CategoryInfo
        {
            public int MaxSize = 0;
            public long CurrentSize = 0;
            public CategoryInfo(int _MaxSize)
            {
                MaxSize = _MaxSize;
            }
        }
        /// <summary>
        /// One cached file. Its public properties are what System.Text.Json writes to the list file
        /// and what LoadList reads back.
        /// </summary>
        public class ImageObject
        {
            public ImageObject(string _uri, long _orgSize)
            {
                uri = _uri;
                orgSize = _orgSize;
            }
            public override string ToString()
            {
                // The null-conditional keeps ToString from throwing when uri is null.
                return $"ImageObject {uri?.ToString()} SEQ:{sequence}";
            }
            /// <summary>
            /// Path of the local file, taken from url.fullfilename. The source URL is not stored
            /// here; it is the key of the inner dictionary.
            /// </summary>
            public string uri { get; set; }
            /// <summary>
            /// Stays -1 until Save stores the downloaded length. GetPath and
            /// CalculateTotalSumOfImages compare it with the real file length, so an unset entry
            /// never passes the check.
            /// </summary>
            public long size { get; set; } = -1;
            /// <summary>
            /// Length reported when the file was saved. DownloadImage copies it back into
            /// url.filesize when it checks an existing file again.
            /// </summary>
            public long orgSize { get; set; }
            /// <summary>
            /// Value from AllocSequence, refreshed on every cache hit. LoadList sets it to 0, so
            /// loaded entries count as the oldest until they are used.
            /// </summary>
            public int sequence { get; set; }
            public int width { get; set; }
            public int height { get; set; }
            /// <summary>
            /// Set only by RemoveOldImage, just before sorting, so every sorted object can still be
            /// passed back to RemoveImage by its source URL.
            /// </summary>
            public string key { get; set; }
            /// <summary>
            /// True once the file has been seen with the expected length. LoadList sets it to
            /// false, so the first GetPath after startup checks the file on disk.
            /// </summary>
            public bool validCheck { get; set; } = false;
        }

        /// <summary>
        /// One-shot cleanup timer. OnTimer stops it after the first elapse.
        /// </summary>
        private Timer timer = null;
        /// <summary>
        /// Category path → source URL → ImageObject. All access goes through tsLock. LoadList can
        /// replace the whole object, so callers must not keep the inner dictionaries.
        /// </summary>
        private Dictionary<string, Dictionary<string, ImageObject>> hashImageObject = new Dictionary<string, Dictionary<string, ImageObject>>();
        /// <summary>
        /// Static and shared by every instance. SetInitValue sets it, or Init fills in defaults.
        /// Static helpers such as ClearFiles and CreateFolder read CategoryList from it.
        /// </summary>
        private static FSDownloadManager.FSInit initData = null;
        /// <summary>
        /// Static and rebuilt by every Init. CurrentSize starts at 0 and stays there until
        /// CalculateTotalSumOfImages or Save updates it.
        /// </summary>
        private static Dictionary<string, CategoryInfo> CategoryInfoList = new Dictionary<string, CategoryInfo>();
        /// <summary>
        /// Static one-shot flag. It stops RemoveOldImage from writing FsdmMemoryFull more than once
        /// per process.
        /// </summary>
        private static bool deleteStarted = false;
        /// <summary>
        /// A request that CheckDownloading merged onto a download already running for the same
        /// source URL. CbResult calls its listener.
        /// </summary>
        private class RequestInfo
        {
            public FSDownloadManager.FSUrl fsUrl = null;
            public FSListener listener = null;
            public RequestInfo(FSDownloadManager.FSUrl fsUrl, FSListener listener)
            {
                this.fsUrl = fsUrl;
                this.listener = listener;
            }
        }
        /// <summary>
        /// A source URL is present as a key while its download is running. The value stays null
        /// until a second request for that URL arrives. All access goes through downloadingLock.
        /// </summary>
        private Dictionary<string, List<RequestInfo>> downloading = new global::System.Collections.Generic.Dictionary<string, List<RequestInfo>>();
        /// <summary>
        /// One instance per started download, carrying the listener of that request.
        /// FSFileDownloader reports the result through OnFSResult. DownloadImage also calls it
        /// directly when disk space cannot be freed.
        /// </summary>
        protected class ResultCallback : FSFileDownloader.FSResult
        {
            FSDownloadManagerST parent = null;
            FSListener listener = null;
            public ResultCallback(FSDownloadManagerST p, FSListener l)
            {
                parent = p;
                listener = l;
            }

            /// <summary>
            /// Runs from FSEventManager.Send. The layout it unpacks is the one OnFSResult builds:
            /// userdata is the ResultCallback, param[0] the result and param[1] the url.
            /// </summary>
            public static void CbResult(FSEventManager.Object context)
            {
                ResultCallback _t = (ResultCallback)context.userdata;
                FSDLResult ret = (FSDLResult)context.param[0];
                FSDownloadManager.FSUrl url = (FSDownloadManager.FSUrl)context.param[1];

                using (new CheckTime($"CbResult : {url.srcUrl}, {url.fullfilename}, ret:{ret}"))
                {
                    try
                    {
                        // Order of notification: global handlers first, then the listener of the
                        // request, then every listener that was merged onto it.
                        _t.parent.NotifyDownloadComplete(url, ret);

                        _t.listener?.Invoke(ret, url);

                        // Merged listeners are collected under downloadingLock and called after
                        // the entry is removed. A listener that asks for the same URL again
                        // therefore starts a new download instead of being added to a list that
                        // has already been handled.
                        List<DownloadingNoti> waitingListeners = new List<DownloadingNoti>();
                        lock (_t.parent.downloadingLock)
                        {
                            // A download started through the oversized branch of CheckDownloading
                            // never registered its URL, so only its own listener is notified.
                            if (!_t.parent.downloading.ContainsKey(url.srcUrl))
                                return;

                            if (_t.parent.downloading[url.srcUrl] != null)
                            {
                                foreach (var item in _t.parent.downloading[url.srcUrl])
                                {
                                    if (item != null && item.listener != null)
                                        waitingListeners.Add(new DownloadingNoti(item.listener, ret, item.fsUrl));
                                }
                                _t.parent.downloading[url.srcUrl] = null;
                            }
                            _t.parent.downloading.Remove(url.srcUrl);
                        }

                        foreach (var item in waitingListeners)
                        {
                            item.listener.Invoke(item.result, item.url);
                        }

                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                }
            }

            /// <summary>
            /// Snapshot of one waiting listener, so the listener can be called after
            /// downloadingLock is released.
            /// </summary>
            private class DownloadingNoti
            {
                public FSListener listener;
                public FSDLResult result;
                public FSDownloadManager.FSUrl url;
                public DownloadingNoti(FSListener listener, FSDLResult result, FSDownloadManager.FSUrl url)
                {
                    this.listener = listener;
                    this.result = result;
                    this.url = url;
                }
            }

            /// <summary>
            /// Frees the slot of the finished download, then starts at most one parked request. The
            /// high-priority queue is served first. Both queues have new entries inserted at index
            /// 0, so the newest parked request goes first. An entry whose URL is already
            /// downloading gets merged by CheckDownloading and the loop moves on. For example, with
            /// queued A, B, C where B is already in flight, B is merged and C starts.
            /// </summary>
            private void RequestDownloadFromBuffer()
            {
                using (new CheckTime())
                {
                    try
                    {
                        lock (parent.listBufferLock)
                        {
                            // Pairs with the increment in DownloadImage. DownloadImage increments
                            // again for the request started here, so the number of active
                            // downloads stays the same.
                            parent.activityCount--;
                        }

                        // High-priority queue. The loop ends as soon as one download starts or the
                        // queue is empty.
                        while (true)
                        {
                            DownloadBuffer _buffer;
                            lock (parent.listBufferLock)
                            {
                                if (parent.listBufferHigh.Count <= 0)
                                    break;
                                FSLogger.DebugC("COUNT:%d1", parent.listBufferHigh.Count);
                                _buffer = parent.listBufferHigh[0];
                                parent.listBufferHigh.RemoveAt(0);
                            }
                            if (!parent.CheckDownloading(_buffer.url, _buffer.listener))
                            {
                                parent.DownloadImage(_buffer.url, _buffer.listener, _buffer.autofilename, _buffer.height, _buffer.pixelPerUnit);
                                return;
                            }

                        }

                        // Normal queue, drained only when no high-priority request could be
                        // started.
                        while (true)
                        {
                            DownloadBuffer _buffer;
                            lock (parent.listBufferLock)
                            {
                                if (parent.listBuffer.Count <= 0)
                                    break;
                                FSLogger.DebugC("COUNT:%d1", parent.listBuffer.Count);
                                _buffer = parent.listBuffer[0];
                                parent.listBuffer.RemoveAt(0);
                            }
                            if (!parent.CheckDownloading(_buffer.url, _buffer.listener))
                            {
                                parent.DownloadImage(_buffer.url, _buffer.listener, _buffer.autofilename, _buffer.height, _buffer.pixelPerUnit);
                                return;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }

                }
            }
            /// <summary>
            /// Success records the file and refreshes its recency. Equal keeps the existing file
            /// and only refreshes recency. Fail and Cancel change nothing. Any other value throws
            /// before the slot is released and before any listener is told.
            /// </summary>
            public override void OnFSResult(FSDLResult ret, FSDownloadManager.FSUrl url)
            {
                switch (ret)
                {
                    case FSDLResult.Success:

                        // Save allocates a new sequence anyway, so SaveSequence matters here only
                        // for an entry that Save will then replace.
                        parent.SaveSequence(url);
                        parent.Save(url);

                        break;

                    case FSDLResult.Fail:
                    case FSDLResult.Cancel:
                        break;

                    case FSDLResult.Equal:

                        parent.SaveSequence(url);
                        break;

                    default:
                        throw new Exception($"don't know {ret} type");

                }
                FSLogger.DebugC("ResultCallback::OnResult ret:%s1 srcurl:%s2 desturl:%s3 orgSize:%d1 ", url.filesize,
                    FSLogger.GetEnumName(ret), url.srcUrl, url.fullfilename);

                // Runs on the calling thread before the listeners are notified, so the next queued
                // download starts without waiting for the posted event.
                this.RequestDownloadFromBuffer();

                // Listeners and global handlers run later through CbResult via
                // FSEventManager.Send, not on the downloader's thread.
                FSEventManager.Send((_o) =>
                {
                    CbResult(_o);

                }, new FSEventManager.Object(this, ret, url));

            }

        }


        /// <summary>
        /// Arguments of a request parked because DownloadableMax downloads were already active.
        /// RequestDownloadFromBuffer or Cancel takes it out again.
        /// </summary>
        internal class DownloadBuffer
        {
            public FSDownloadManager.FSUrl url;
            public FSListener listener;
            public string autofilename;
            public int height;
            public int pixelPerUnit;

            public DownloadBuffer(FSDownloadManager.FSUrl url, FSListener listener, string autofilename, int height = 0, int pixelPerUnit = 0)
            {
                this.url = url;
                this.listener = listener;
                this.autofilename = autofilename;
                this.height = height;
                this.pixelPerUnit = pixelPerUnit;
            }
        }
        /// <summary>
        /// Downloads started but not yet finished. listBufferLock guards it, and it is compared
        /// with initData.DownloadableMax.
        /// </summary>
        protected int activityCount = 0;
        /// <summary>
        /// tsLock guards hashImageObject. downloadingLock guards downloading. listBufferLock guards
        /// both queues and activityCount. indexLock guards both counters. CategoryInfoLock guards
        /// CategoryInfoList.
        /// </summary>
        protected readonly object tsLock = new object();
        protected readonly object downloadingLock = new object();
        protected readonly object flagDirtyLock = new object();
        protected readonly object listBufferLock = new object();
        protected readonly object indexLock = new object();
        protected readonly object CategoryInfoLock = new object();

        /// <summary>
        /// Normal-priority parking queue, with the newest entry first.
        /// </summary>
        public List<DownloadBuffer> listBuffer = new List<DownloadBuffer>();
        /// <summary>
        /// High-priority parking queue, always drained before listBuffer.
        /// </summary>
        public List<DownloadBuffer> listBufferHigh = new List<DownloadBuffer>();

        public FSDownloadManagerST()
        {
            using (new CheckTime("FSDownloadManagerST:Constructor"))
            {
                // Init must finish first, because it loads the map that the timer's cleanup
                // compares against.
                Init();
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }
                // System.Timers.Timer counts in milliseconds, so 300000 is 300 seconds, i.e. five
                // minutes. It would normally repeat, but OnTimer stops it after the first tick.
                timer = new Timer(300000);//5분
                timer.Elapsed += OnTimer;
                timer.Start();

                FSLogger.RegisterException(this);
            }
        }

        /// <summary>
        /// Drops the map and the in-flight table. A callback still running after this point would
        /// find them null.
        /// </summary>
        ~FSDownloadManagerST()
        {
            FSLogger.UnregisterException(this);
            FSLogger.DebugC("Destructor");

            lock (tsLock)
            {
                hashImageObject = null;
            }
            lock (downloadingLock)
            {
                downloading = null;
            }

            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }

        /// <summary>
        /// Has effect only when called before an instance is constructed, because Init reads
        /// initData and the paths then. Null or empty paths keep the defaults. IMAGE_SUB_PATH
        /// cannot be changed here.
        /// </summary>
        public static void SetInitValue(FSDownloadManager.FSInit data)
        {
            FSLogger.DebugC("");
            initData = null;
            initData = data;
            if (!string.IsNullOrEmpty(data.IndexPath))
            {
                INDEX_PATH = data.IndexPath;
            }
            if (!string.IsNullOrEmpty(data.ImagePath))
            {
                IMAGE_PATH = data.ImagePath;
            }

            if (data.CategoryList != null)
            {
                // Copies the category dictionary, so later changes to the caller's dictionary do
                // not change the configured categories.
                initData.CategoryList = new Dictionary<string, int>(data.CategoryList);
            }
        }

        /// <summary>
        /// Order: defaults, category table, downloader settings, wipe of the sub path, folder
        /// creation, counter load, list load, then a background size recount. Any exception is
        /// logged and stops the remaining steps.
        /// </summary>
        public void Init()
        {
            try
            {
                if (initData == null)
                {
                    initData = new FSDownloadManager.FSInit();
                }
                // With no category list, the only category is IMAGE_PATH, limited to MaxSize.
                if (initData.CategoryList == null)
                {
                    initData.CategoryList = new Dictionary<string, int>
                    {
                        { IMAGE_PATH, initData.MaxSize }
                    };
                }
                lock (CategoryInfoLock)
                {
                    // Cleared and rebuilt from CategoryList, so every CurrentSize starts again at
                    // 0 until the recount or Save adds to it.
                    CategoryInfoList.Clear();
                    foreach (var category in initData.CategoryList)
                    {
                        CategoryInfoList.Add(category.Key, new CategoryInfo(category.Value));
                    }
                    if (!CategoryInfoList.ContainsKey(IMAGE_PATH))
                    {
                        CategoryInfoList.Add(IMAGE_PATH, new CategoryInfo(initData.MaxSize));
                    }
                }
                FSLogger.DebugC("Init : INDEX_PATH:%s1, IMAGE_PATH:%s2", INDEX_PATH, IMAGE_PATH);
                FSLogger.DebugC("Init : DownloadableMax:%d1, MaxSize:%d2, MAX_FILE_SIZE:%d3", initData.DownloadableMax, initData.MaxSize, initData.MaxFileSize);
                FSLogger.DebugC("Init : UpdateCheck:%s1, CheckValidation:%s2, UseEnhance:%s3", initData.UpdateCheck ? "T" : "F", initData.CheckValidation ? "T" : "F", initData.UseEnhance ? "T" : "F");
                if (fileDownloader == null)
                    fileDownloader = new FSFileDownloader(initData.MaxFileSize);
                else
                    fileDownloader.MaxFileSize = initData.MaxFileSize;

                fileDownloader.updateCheck = initData.UpdateCheck;
                fileDownloader.checkValidation = initData.CheckValidation;
                fileDownloader.useEnhance = initData.UseEnhance;

                // A missing directory just throws and is logged. CreateFolder below creates it
                // again either way.
                try
                {
                    Directory.Delete(IMAGE_SUB_PATH, true);
                }
                catch (Exception e)
                {
                    FSLogger.DebugC("Can't file path: %s1", e.Message);
                }

                // LoadIndex comes before LoadList. On a first run the missing counter file makes
                // LoadIndex call ClearFiles, which deletes any old list and category folders, so
                // LoadList then starts with an empty map.
                CreateFolder();
                Start();
                LoadIndex();
                LoadList();

                // With an unlimited MaxSize the sizes are never recounted, and eviction is skipped
                // elsewhere too.
                if (initData.MaxSize != FSDownloadManager.UNLIMITED)
                {
                    FSParallelThread.Task((o) =>
                    {
                        using (new CheckTime("FSDownloadManager::CalculateTotalSumOfImages"))
                        {
                            CalculateTotalSumOfImages();
                        }
                        return null;
                    }, null, false, 5000);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        // app이 끝나는 시점에 한번만 호출하면 된다.
        public static void Finish()
        {
        }

        internal void Start()
        {
        }

        /// <summary>
        /// Refreshes recency only for an entry that already exists. A URL with no entry is left
        /// alone.
        /// </summary>
        protected void SaveSequence(FSDownloadManager.FSUrl url)
        {
            lock (tsLock)
            {
                if (hashImageObject.ContainsKey(url.category))
                {
                    if (hashImageObject[url.category].ContainsKey(url.srcUrl))
                    {
                        hashImageObject[url.category][url.srcUrl].sequence = AllocSequence();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the entry for the source URL with a new ImageObject, gives it a new sequence,
        /// marks it verified and adds its size to the category total. url.category must be a key of
        /// CategoryInfoList, or the indexer throws KeyNotFoundException to OnFSResult.
        /// </summary>
        protected void Save(FSDownloadManager.FSUrl url)
        {
            FSLogger.DebugC(url.category);
            FSLogger.DebugC(url.filesize.ToString());
            using (new CheckTime())
            {
                lock (tsLock)
                {
                    // Removing first lets the Add below succeed when the URL is saved a second
                    // time, instead of throwing on the duplicate key.
                    if (hashImageObject.ContainsKey(url.category) && hashImageObject[url.category].ContainsKey(url.srcUrl))
                    {
                        FSLogger.DebugC("Remove url: %s1", url.srcUrl);
                        hashImageObject[url.category].Remove(url.srcUrl);
                    }
                    if (hashImageObject.ContainsKey(url.category))
                        hashImageObject[url.category].Add(url.srcUrl, new ImageObject(url.fullfilename, url.filesize));
                    else
                        hashImageObject.Add(url.category, new Dictionary<string, ImageObject> { { url.srcUrl, new ImageObject(url.fullfilename, url.filesize) } });
                    hashImageObject[url.category][url.srcUrl].size = url.filesize;
                    hashImageObject[url.category][url.srcUrl].sequence = AllocSequence();
                    hashImageObject[url.category][url.srcUrl].width = url.width;
                    hashImageObject[url.category][url.srcUrl].height = url.height;
                    hashImageObject[url.category][url.srcUrl].validCheck = true;
                }
                lock (CategoryInfoLock)
                {
                    CategoryInfoList[url.category].CurrentSize += url.filesize;
                }
            }

            // Coalesces list saves. Only the first Save after CbSaveList has cleared flagDirty
            // posts a new CbSaveList, and later ones ride along on it.
            lock (flagDirtyLock)
            {
                if (!flagDirty)
                {
                    flagDirty = true;
                    FSEventManager.Send(CbSaveList, new FSEventManager.Object(this));
                }
            }
        }

        /// <summary>
        /// Set when a CbSaveIndex event is already pending, so repeated AllocIndex calls post only
        /// one.
        /// </summary>
        bool flagIndexDirty = false;
        object objIndex = new object();
        /// <summary>
        /// Number of queued index-writing jobs. Only the job that brings it back to 0 writes the
        /// file.
        /// </summary>
        int eventIndex = 0;
        void SaveIndex()
        {
            if (flagIndexDirty == false)
            {
                flagIndexDirty = true;
                FSEventManager.Send(CbSaveIndex, new FSEventManager.Object(this));
            }
        }
        /// <summary>
        /// Example: if three CbSaveIndex calls queue three jobs before the lazy thread runs, the
        /// first two jobs see 2 and 1 and return, and only the third writes, with the latest
        /// counters.
        /// </summary>
        void CbSaveIndex(FSEventManager.Object o)
        {
            flagIndexDirty = false;
            lock (objIndex)
            {
                eventIndex++;
            }
            FSLazyThread.RegisterJob(new DelegateJob((oo) =>
            {
                int _cnt = 0;
                lock (objIndex)
                {
                    eventIndex--;
                    _cnt = eventIndex;
                }

                if (_cnt != 0)
                    return;

                FSLogger.DebugC("   index:%d1 / %d2", index_index, index_timeindex);
                try
                {
                    // Layout that LoadIndex expects: the version "1", then index_index, then
                    // index_timeindex, one number per line.
                    using (var file = new FSStreamWriter(FILE_INDEX))
                    {
                        file.WriteLine("1");
                        file.WriteLine(index_index.ToString());
                        file.WriteLine(index_timeindex.ToString());
                    }
                }
                catch (IOException e)
                {
                    FSLogger.Error(e);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

            }), "FSDownloadManagerST.CbSaveIndex");
        }

        /// <summary>
        /// Allocates under indexLock, then schedules a coalesced save. The returned number becomes
        /// the file name in DownloadImage.
        /// </summary>
        private int AllocIndex()
        {
            int allocatedIndex = 0;
            lock (indexLock)
            {
                index_index++;
                allocatedIndex = index_index;
            }
            SaveIndex();
            return allocatedIndex;
        }

        /// <summary>
        /// Reads the version, index_index and index_timeindex. Any version number is accepted. A
        /// missing or malformed file goes to the catch, which wipes the cached files and writes a
        /// new counter file. Counters keep whatever was parsed before the failure.
        /// </summary>
        protected void LoadIndex()
        {
            FSLogger.DebugC("LoadIndex");
            try
            {
                bool reset = false;

                using (CheckTime ct = new CheckTime())
                {
                    using (var file = new FSStreamReader(FILE_INDEX))
                    {
                        int ver = Int32.Parse(file.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        switch (ver)
                        {
                            case 1:
                            default:
                                break;
                        }

                        lock (indexLock)
                        {
                            index_index = Int32.Parse(file.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                            index_timeindex = Int32.Parse(file.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        }
                        FSLogger.DebugC(".");
                    }
                    lock (indexLock)
                    {
                        // Index saves are deferred, so the file can lag behind numbers already
                        // handed out. Skipping 1000 ahead keeps new file names clear of up to 1000
                        // unsaved allocations.
                        index_index += 1000;
                    }
                }

                lock (indexLock)
                {
                    // Restarts both counters well before int.MaxValue (2,147,483,647), which
                    // leaves room for the +1000 jump and later increments.
                    if (index_index > 2000000000)
                    {
                        index_index = 0;
                        index_timeindex = 0;
                        FSLogger.DebugC("index_index overflow");
                        reset = true;
                    }
                }
                // Names restart at 1 after the reset, so the existing numbered files are deleted
                // to avoid reusing their names.
                if (reset)
                    ClearFiles();

            }
            catch (Exception e)
            {
                FSLogger.ErrorC("File is not found : %s1", e.Message);
                ClearFiles();
                SaveIndex();
            }
        }

        /// <summary>
        /// Set while a CbSaveList event is pending. flagDirtyLock guards it.
        /// </summary>
        bool flagDirty = false;
        object objList = new object();
        /// <summary>
        /// Number of queued list-saving jobs. Only the job that brings it back to 0 does the work.
        /// </summary>
        int eventList = 0;

        /// <summary>
        /// Clears flagDirty first, so any Save after this point schedules another pass. The job
        /// copies each category dictionary under tsLock and serializes outside the lock. The
        /// ImageObject instances are shared with the live map, not copied.
        /// </summary>
        void CbSaveList(FSEventManager.Object o)
        {
            FSDownloadManagerST _t = (FSDownloadManagerST)o.userdata;
            lock (_t.flagDirtyLock)
            {
                _t.flagDirty = false;
            }

            lock (objList)
            {
                eventList++;
            }
            FSLazyThread.RegisterJob(new DelegateJob((oo) =>
            {
                int _cnt = 0;
                lock (objList)
                {
                    eventList--;
                    _cnt = eventList;
                }

                if (_cnt != 0)
                    return;

                Dictionary<string, Dictionary<string, ImageObject>> dic = new Dictionary<string, Dictionary<string, ImageObject>>();
                using (new CheckTime("SaveFile"))
                {
                    lock (_t.tsLock)
                    {
                        foreach (var cata in _t.hashImageObject)
                        {
                            var dictemp = new Dictionary<string, ImageObject>(cata.Value);
                            dic.Add(cata.Key, dictemp);
                        }
                    }
                    _t.SaveInStorage(dic);
                }
                // After each save of a limited cache, categories over their limit are trimmed.
                if (initData.MaxSize != FSDownloadManager.UNLIMITED)
                {
                    using (new CheckTime("RemoveOldImage"))
                    {
                        _t.RemoveOldImage();
                    }
                }

            }), "FSDownloadManagerST.CbSaveList");
        }

        /// <summary>
        /// Errors are logged and not rethrown, so a failed write leaves the in-memory map as the
        /// only up-to-date copy.
        /// </summary>
        private void SaveInStorage(Dictionary<string, Dictionary<string, ImageObject>> dic)
        {
            try
            {
                using (var file = new FSStreamWriter(NEW_FILE_FILES))
                {
                    string data = global::System.Text.Json.JsonSerializer.Serialize(dic, new global::System.Text.Json.JsonSerializerOptions { WriteIndented = true });
                    file.WriteLine(data);
                }
            }
            catch (IOException e)
            {
                FSLogger.Error(e);
            }
            catch (UnauthorizedAccessException e)
            {
                FSLogger.Error(e);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        // 저장된 파일을 확인해서 카테고리별 용량을 다시 계산한다.
        private void CalculateTotalSumOfImages()
        {
            // Works on a snapshot, but marks and removes entries in the live map. Each category
            // total becomes the sum of the files that really exist.
            Dictionary<string, Dictionary<string, ImageObject>> dictionary = new Dictionary<string, Dictionary<string, ImageObject>>();
            lock (tsLock)
            {
                foreach (KeyValuePair<string, Dictionary<string, ImageObject>> item in hashImageObject)
                {
                    Dictionary<string, ImageObject> objectDictionary = new Dictionary<string, ImageObject>(item.Value);
                    dictionary.Add(item.Key, objectDictionary);
                }
            }

            try
            {
                foreach (var category in dictionary)
                {
                    // Maps a local file path back to its source URL. Two entries sharing one file
                    // make Add throw, and the outer catch then ends the recount for all remaining
                    // categories.
                    Dictionary<string, string> uriToKey = new Dictionary<string, string>();
                    foreach (var item in category.Value)
                    {
                        uriToKey.Add(item.Value.uri, item.Key);
                    }

                    long _sum = 0;
                    foreach (var item in category.Value)
                    {
                        if (string.IsNullOrEmpty(item.Value.uri))
                            continue;

                        try
                        {
                            FileInfo file = new FileInfo(item.Value.uri);
                            if (file.Exists)
                            {
                                _sum += file.Length;
                                // Only an exact length match marks the entry valid. A mismatched
                                // file still counts toward the sum.
                                if (item.Value.size == file.Length)
                                {
                                    lock (tsLock)
                                    {
                                        // An entry removed after the snapshot makes this indexer
                                        // throw, and the inner catch just logs it.
                                        hashImageObject[category.Key][uriToKey[item.Value.uri]].validCheck = true;
                                    }
                                }
                            }
                            else
                            {
                                // The file is gone, so the entry is dropped from the live map. The
                                // next list save no longer contains it.
                                lock (tsLock)
                                {
                                    hashImageObject[category.Key].Remove(uriToKey[item.Value.uri]);
                                    FSLogger.ErrorC("%s1 is deleted", uriToKey[item.Value.uri]);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            FSLogger.ErrorC("%s1, %s2", item.Value.uri, e.Message);
                        }
                    }

                    lock (CategoryInfoLock)
                    {
                        // Categories that appear only in the map and not in CategoryInfoList are
                        // counted but not stored.
                        if (CategoryInfoList.ContainsKey(category.Key))
                        {
                            CategoryInfoList[category.Key].CurrentSize = _sum;
                        }
                    }
                }

                lock (CategoryInfoLock)
                {
                    foreach (var item in CategoryInfoList)
                    {
                        FSLogger.ErrorC("%s1, %d1, %d2", item.Value.MaxSize, item.Value.CurrentSize, item.Key);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Only the counter file is removed. The in-memory counters keep their values.
        /// </summary>
        private static void ClearIndex()
        {
            try
            {
                FSFile.Remove(FILE_INDEX);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Affects disk state only. Each configured category directory is deleted recursively,
        /// including files the cache never wrote. If one delete fails, the categories after it in
        /// the loop are skipped. CreateFolder then recreates all folders.
        /// </summary>
        private static void ClearFiles()
        {
            try
            {
                FSFile.Remove(NEW_FILE_FILES);
                foreach (var category in initData.CategoryList)
                {
                    if (Directory.Exists(category.Key))
                    {
                        Directory.Delete(category.Key, true);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Can't delete file. path: %s1", e.Message);
            }

            try
            {
                Directory.Delete(IMAGE_SUB_PATH, true);
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Can't delete file. path: %s1", e.Message);
            }

            CreateFolder();
        }

        public bool CheckFileValidation()
        {
            return FilesValidation;
        }

        /// <summary>
        /// Replaces the map with the JSON list, if the file exists. A read or parse failure wipes
        /// the counter file, the files, the counters and the map, so the disk and memory start
        /// empty together.
        /// </summary>
        protected void LoadList()
        {
            FSLogger.DebugC("LoadList");
            try
            {
                if (FSFile.Exists(NEW_FILE_FILES))
                {
                    using (new CheckTime("LoadList - NewDownloadManagerList"))
                    {
                        using (var file = new FSStreamReader(NEW_FILE_FILES))
                        {
                            string json = file.ReadToEnd();
                            Dictionary<string, Dictionary<string, ImageObject>> objectList = JsonMap.Deserialize<Dictionary<string, Dictionary<string, ImageObject>>>(json);
                            if (objectList != null)
                            {
                                lock (tsLock)
                                {
                                    hashImageObject = objectList;
                                    foreach (var category in hashImageObject)
                                    {
                                        foreach (var item in category.Value)
                                        {
                                            // Recency from the last run is discarded, so every
                                            // loaded entry ranks as the oldest, and every file is
                                            // checked again by GetPath.
                                            item.Value.sequence = 0;
                                            item.Value.validCheck = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (!FilesValidation)
                {
                    ClearIndex();
                    ClearFiles();
                    lock (indexLock)
                    {
                        index_index = 0;
                        index_timeindex = 0;
                    }
                    lock (tsLock)
                    {
                        hashImageObject.Clear();
                    }
                }
            }
            catch (Exception)
            {
                FSLogger.ErrorC("");
                ClearIndex();
                ClearFiles();
                lock (indexLock)
                {
                    index_index = 0;
                    index_timeindex = 0;
                }

                lock (tsLock)
                {
                    hashImageObject.Clear();
                }
            }
        }
        /// <summary>
        /// Each of the three steps has its own try block, so a failure in one does not stop the
        /// others. The category step reads initData, so it needs Init or SetInitValue to have run
        /// first.
        /// </summary>
        internal static void CreateFolder()
        {
            try
            {
                DirectoryInfo df = new DirectoryInfo(INDEX_PATH);
                if (!df.Exists)
                    df.Create();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            try
            {
                foreach (var category in initData.CategoryList)
                {
                    DirectoryInfo df = new DirectoryInfo(category.Key);
                    if (!df.Exists)
                        df.Create();
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            try
            {
                DirectoryInfo df = new DirectoryInfo(IMAGE_SUB_PATH);
                if (!df.Exists)
                    df.Create();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        // 다운로드 받기전에 이미 파일이 존재하는지, 레퍼런스가 있는지 체크한다.
        public string GetPath(string url, bool requestNotify)
        {
            // Same lookup as the overload below, discarding the stored width and height.
            return this.GetPath(url, out int width, out int height);
        }
        /// <summary>
        /// Returns the local path for a cached, verified URL and refreshes its recency. Otherwise
        /// it returns "" and forgets the entry. Width and height are -1 unless a hit returns the
        /// stored values.
        /// </summary>
        public string GetPath(string url, out int width, out int height)
        {
            // Only used for logging, keeping at most the last 100 characters of a long URL.
            string tmpstr = (url.Length > 100) ? url.Substring(url.Length - 100) : url;
            width = height = -1;
            // Any string starting with "http", including "https", passes. Everything else is never
            // cached here.
            if (url.StartsWith("http") == false)
            {
                FSLogger.DebugC("This is not HTTP URL : %s1", url);
                return "";
            }

            FSLogger.DebugC("GetPath:: %s1", tmpstr);

            // Linear scan over categories. The first category holding the URL wins.
            string category = GetCategory(url);
            if (category == null)
            {
                FSLogger.DebugC("GetPath Fail");
                return "";
            }

            try
            {
                // The flag and the path are read under the lock, and the file is checked without
                // it, so disk I/O does not hold tsLock. The lock is taken again to store the
                // result.
                bool validCheck = false;
                string fileUri = "";
                lock (tsLock)
                {
                    validCheck = hashImageObject[category][url].validCheck;
                    fileUri = hashImageObject[category][url].uri;
                }
                if (!validCheck) // 한 번도 확인을 안 했으니까 파일을 체크한다.
                {
                    FSLogger.DebugC("GetFileInfo:: %s1", url);
                    FileInfo file = new FileInfo(fileUri);
                    lock (tsLock)
                    {
                        // Example: a stored size of -1, or a file truncated to a different length,
                        // fails the check even when the file exists.
                        validCheck = hashImageObject[category][url].validCheck = (file.Exists && file.Length == hashImageObject[category][url].size);
                    }
                }
                if (validCheck) // file 이 존재한다
                {
                    lock (tsLock)
                    {
                        FSLogger.DebugC("GetPath Success: %s1, URL : %s2", hashImageObject[category][url].uri, url);
                        // A hit counts as use, which moves the entry to the back of the eviction
                        // order.
                        hashImageObject[category][url].sequence = AllocSequence();
                        width = hashImageObject[category][url].width;
                        height = hashImageObject[category][url].height;
                        return hashImageObject[category][url].uri;
                    }
                }
                else
                {
                    lock (tsLock)
                    {
                        FSLogger.DebugC("GetPath Fail: %s1 not exists", hashImageObject[category][url].uri);
                        // Only the entry is dropped. The file, if any, stays on disk until
                        // RemoveUnnecessaryImage removes unreferenced files.
                        hashImageObject[category].Remove(url);
                    }
                }
            }
            catch
            {
                // Reached when the entry disappears between the locked steps, or when reading the
                // file info throws.
                lock (tsLock)
                {
                    FSLogger.ErrorC("GetPath Exception: %s1", hashImageObject[category][url].uri);
                    hashImageObject[category].Remove(url);
                }
            }
            return "";
        }


        /// <summary>
        /// A null category means IMAGE_PATH. Returns the source URLs cached in that category, or
        /// null when the category is unknown or an error occurs.
        /// </summary>
        public List<string> GetDownloadedUrl(string category = null)
        {
            try
            {
                if (category == null)
                {
                    category = IMAGE_PATH;
                }
                FSLogger.DebugC("category : %s1", category);
                Dictionary<string, ImageObject> objectList = null;
                lock (tsLock)
                {
                    if (!hashImageObject.ContainsKey(category))
                    {
                        FSLogger.DebugC("category is not in cache");
                        return null;

                    }

                    // The keys are copied under the lock, so the returned list is unaffected by
                    // later cache changes.
                    objectList = new Dictionary<string, ImageObject>(hashImageObject[category]);
                }
                return new List<string>(objectList.Keys);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Returns the first category holding the source URL, or null when no category does.
        /// </summary>
        private string GetCategory(string srcUrl)
        {
            FSLogger.DebugC("GetCategory:: %s1", srcUrl);
            lock (tsLock)
            {
                foreach (KeyValuePair<string, Dictionary<string, ImageObject>> cateKVP in hashImageObject)
                {
                    if (cateKVP.Value.ContainsKey(srcUrl))
                    {
                        return cateKVP.Key;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Always returns true. While DownloadableMax downloads are active the request is parked.
        /// Otherwise it is merged onto a running download or started right away.
        /// </summary>
        public bool RequestDownloadImage(FSDownloadManager.FSUrl url, FSListener listener, string autofilename = null, int height = 0, int pixelPerUnit = 0)
        {
            lock (listBufferLock)
            {
                // download 파일 숫자를 제한하기 위해서
                if (activityCount >= initData.DownloadableMax)
                {
                    FSLogger.DebugC("%s1 Add buffer", url.srcUrl);
                    if (url.priority == FSDownloadManager.Priority.High)
                    {
                        // Inserted at the front, so the most recent high-priority request is
                        // served first.
                        listBufferHigh.Insert(0, new DownloadBuffer(url, listener, autofilename, height, pixelPerUnit));
                    }
                    else
                    {
                        listBuffer.Insert(0, new DownloadBuffer(url, listener, autofilename, height, pixelPerUnit));
                    }
                    return true;
                }
            }
            if (!CheckDownloading(url, listener))
                DownloadImage(url, listener, autofilename, height, pixelPerUnit);
            return true;
        }

        /// <summary>
        /// Returns true when the request was attached to a download already running for the same
        /// URL, and false when the caller must start the download. On false the URL is registered
        /// as running, with a null waiter list.
        /// </summary>
        private bool CheckDownloading(FSDownloadManager.FSUrl url, FSListener listener)
        {
            // When the requested maxFileSize exceeds the configured MaxFileSize and CheckFailcase
            // returns true, the download starts without registering the URL. Duplicates of such a
            // URL are not merged.
            if (url.maxFileSize > initData.MaxFileSize && fileDownloader.CheckFailcase(url))
            {
                FSLogger.DebugC("RequestDownloadImage, size: %d1 > %d2,  url: %s1", url.maxFileSize, initData.MaxFileSize, url.srcUrl);
                return false;
            }
            // 다운로드 받은 파일이 아니고, 이미 다운로드 중고, 리스트에 등록되어 있다.
            lock (downloadingLock)
            {
                if (downloading.ContainsKey(url.srcUrl))
                {
                    FSLogger.DebugC("STEP1");
                    // A null value means only the first request is in flight, so the first waiter
                    // creates the list.
                    if (downloading[url.srcUrl] == null)
                    {
                        downloading[url.srcUrl] = new List<RequestInfo>();
                        downloading[url.srcUrl].Add(new RequestInfo(url, listener));
                    }
                    else
                    {
                        downloading[url.srcUrl].Add(new RequestInfo(url, listener));
                    }

                    FSLogger.DebugC("RequestDownloadImage same image:%s1", url.srcUrl);
                    return true;
                }

                downloading.Add(url.srcUrl, null);
            }
            FSLogger.DebugC("CheckDownloading return false :%s1", url.srcUrl);
            return false;
        }

        //image파일인지, 다운로드할 size, 파일 이름을 정함
        private bool DownloadImage(FSDownloadManager.FSUrl url, FSListener listener, string autofilename,
            int height, int pixelPerUnit)
        {
            // Decides whether the URL still needs a new file. If so it makes room on disk and
            // picks a file name; otherwise it reuses the cached file's path and size. Either way
            // it takes a slot and hands the work to FSFileDownloader.
            FSLogger.DebugC("DownloadImage url : %s1, packageName:%s2", url.srcUrl, url.packageName);

            // Set to true when a usable cached file already exists. The download then reuses that
            // path and size instead of getting a new file name.
            bool reDownloadWork = false;
            // 혹시 모르니까 한번 더 체크해보자
            string path = GetPath(url.srcUrl, out int w, out int h);
            if (!string.IsNullOrEmpty(path))
            {
                FSLogger.DebugC("Rechecking image");

                try
                {
                    FileInfo f = new FileInfo(path);
                    if (f.Exists)
                    {
                        // A requested height of 0 accepts any cached height. Otherwise a cached
                        // image of a different height is deleted and fetched again under a new
                        // name.
                        if (height != 0 && h != height)
                        {
                            FSLogger.ErrorC("%s1 is removed", path);
                            File.Delete(path);
                            reDownloadWork = false;
                        }
                        else
                        {
                            reDownloadWork = true;
                        }

                    }
                }
                catch (Exception)
                {
                    FSLogger.DebugC("file '%s1' is not exist.", path);
                }
            }

            if (!reDownloadWork)
            {
                // Marks the request as a new file rather than a recheck of an existing one.
                url.newUrl = true;// new url
                long _needSize = 0;
                // PreserveSize 0 turns the disk check off. Only a positive shortfall from
                // GetNeedSize leads to eviction or failure.
                if (initData.PreserveSize != 0 && (_needSize = GetNeedSize(url)) > 0)
                {
                    // Fails at once when even deleting every cached image could not cover the
                    // shortfall. activityCount is raised first because OnFSResult releases one
                    // slot, so the net change is zero.
                    if (!IsMemoryAvailable(_needSize))
                    {
                        lock (listBufferLock)
                        {
                            activityCount++;
                        }
                        ResultCallback _r = new ResultCallback(this, listener);
                        _r.OnFSResult(FSDLResult.Fail, url);
                        return false;
                    }
                    // Evicts least recently used images from this URL's category until at least
                    // the needed size has been freed.
                    RemoveOldImage(url, _needSize);
                }

                if (autofilename == null)
                {
                    // With UseEnhance the file gets a .jpg extension, otherwise .png. When
                    // autofilename is given, both filename and fullfilename are set to it as
                    // given.
                    int _index = AllocIndex();
                    if (initData.UseEnhance)
                    {
                        url.filename = _index.ToString() + ".jpg";
                    }
                    else
                    {
                        url.filename = _index.ToString() + ".png";
                    }
                }
                else
                {
                    url.filename = autofilename;
                    url.fullfilename = autofilename;
                }
            }
            else
            {
                // Recheck of a cached file. The downloader gets the existing path and size and may
                // answer Equal, in which case OnFSResult only refreshes recency.
                url.fullfilename = path;
                string category = GetCategory(url.srcUrl);
                lock (tsLock)
                {
                    url.filesize = hashImageObject[category][url.srcUrl].orgSize;
                }
            }

            // Taken for every download started here. RequestDownloadFromBuffer gives it back when
            // the result arrives.
            lock (listBufferLock)
            {
                activityCount++;
            }

            FSLogger.DebugC("RequestDownloadImage src : %s1 / %s2", url.srcUrl, path);
            fileDownloader.DownloadInBackground(url, new ResultCallback(this, listener), height, pixelPerUnit);
            return true;
        }

        /// <summary>
        /// Bytes still missing to keep PreserveSize free after one more file. Example: PreserveSize
        /// 500 MB, 480 MB free and no per-URL maxFileSize with MaxFileSize 10 MB gives 500 - 480 +
        /// 10 = 30 MB. Zero or less means there is enough room.
        /// </summary>
        private long GetNeedSize(FSDownloadManager.FSUrl url)
        {
            DriveInfo di = new DriveInfo(url.category);
            long needSize = initData.PreserveSize - di.AvailableFreeSpace + (url.maxFileSize > 0 ? url.maxFileSize : initData.MaxFileSize);
            FSLogger.DebugC("FreeSpace%d1, Preserve%d2, MaxFileSize %d3", di.AvailableFreeSpace, initData.PreserveSize, url.maxFileSize);
            return needSize;
        }

        /// <summary>
        /// Checks the cache, not device memory. It returns true when all categories together hold
        /// at least needSize bytes, i.e. when eviction could in principle free enough space.
        /// </summary>
        private bool IsMemoryAvailable(long needSize)
        {
            long _totalImageSize = 0;
            lock (CategoryInfoLock)
            {
                foreach (var item in CategoryInfoList)
                {
                    _totalImageSize += item.Value.CurrentSize;
                }
            }
            FSLogger.DebugC("NeedSize:%d1, TotalSize:%d2", needSize, _totalImageSize);
            return (_totalImageSize >= needSize);
        }

        /// <summary>
        /// Removes the map entry and deletes its file. A null category is looked up first. Returns
        /// true only when a file existed and was deleted. A missing file still removes the entry,
        /// notifies handlers and schedules a list save.
        /// </summary>
        public bool RemoveImage(string srcUrl, string category)
        {
            FSLogger.DebugC("RemoveImage   srcUrl: %s1", srcUrl);

            if (category is null)
            {
                category = GetCategory(srcUrl);
                if (category is null)
                {
                    return false;
                }
            }

            bool needRemove = false;
            bool ret = false;
            using (new CheckTime())
            {
                lock (tsLock)
                {
                    // Checked under the lock and acted on under a second lock, so the entry may
                    // change between the two.
                    needRemove = hashImageObject.ContainsKey(category) && hashImageObject[category].ContainsKey(srcUrl);
                }
                if (needRemove)
                {
                    ImageObject item;
                    lock (tsLock)
                    {
                        item = hashImageObject[category][srcUrl];
                        hashImageObject[category][srcUrl] = null;
                        hashImageObject[category].Remove(srcUrl);
                    }

                    FSLogger.DebugC("File remove :%s1", item.uri);
                    try
                    {
                        FileInfo file = new FileInfo(item.uri);
                        if (file.Exists)
                        {
                            lock (CategoryInfoLock)
                            {
                                // Uses the length measured on disk right before deleting, not the
                                // stored size.
                                CategoryInfoList[category].CurrentSize -= file.Length;
                            }
                            file.Delete();
                            ret = true;
                        }
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("MESSAGE:%s1", e.Message);
                        // When deletion throws, handlers are not notified and no list save is
                        // scheduled, although the entry is already gone from the map.
                        needRemove = false;
                    }
                }
                else
                {
                    FSLogger.DebugC("File not found:%s1", srcUrl);
                }
            }

            if (needRemove)
            {
                // Handlers hear about the removal through an event, after the entry has left the
                // map.
                FSEventManager.Send((o) =>
                {
                    NotifyRemove(srcUrl);
                }, (FSEventManager.Object)null);

                lock (flagDirtyLock)
                {
                    if (!flagDirty)
                    {
                        flagDirty = true;
                        FSEventManager.Send(CbSaveList, new FSEventManager.Object(this));
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Only parked requests are cancelled. A download already running for the URL continues.
        /// Listeners of every removed entry from both queues get Cancel after the lock is released.
        /// Always returns true.
        /// </summary>
        public bool Cancel(string srcUrl)
        {
            List<DownloadBuffer> _list = new List<DownloadBuffer>();
            lock (listBufferLock)
            {
                foreach (var item in listBuffer)
                {
                    if (item.url.srcUrl == srcUrl)
                    {
                        _list.Add(item);
                    }
                }
                listBuffer.RemoveAll(item => item.url.srcUrl == srcUrl);

                foreach (var item in listBufferHigh)
                {
                    if (item.url.srcUrl == srcUrl)
                    {
                        _list.Add(item);
                    }
                }
                listBufferHigh.RemoveAll(item => item.url.srcUrl == srcUrl);
            }

            foreach (var item in _list)
            {
                FSLogger.DebugC("Cancel %s1", item.url.srcUrl);
                item.listener.Invoke(FSDLResult.Cancel, item.url);
            }
            return true;
        }

        /// <summary>
        /// Deletes the counter file and the cached files. The in-memory map and counters keep their
        /// values.
        /// </summary>
        public void Clear()
        {
            FSLogger.ErrorC("");
            ClearIndex();
            ClearFiles();
        }

        /// <summary>
        /// Writes a listing of fixed directories and the JSON list to writer, and always returns
        /// null. The first four listings are outside any try block, so a missing directory throws
        /// to the caller.
        /// </summary>
        public string DebugInfo(ref StreamWriter writer)
        {
            writer.WriteLine("# DownloadManager");
            writer.WriteLine("--" + IMAGE_PATH);
            long sum = 0;
            string[] files = Directory.GetFiles(FSDownloadManagerST.IMAGE_PATH, "*");
            foreach (string item in files)
            {
                FileInfo f2 = new FileInfo(item);
                writer.WriteLine($"{f2.Name}:{f2.Length}");
                sum += f2.Length;
            }
            writer.WriteLine($"SIZE:{sum}");

            writer.WriteLine("--" + FSDownloadManagerST.INDEX_PATH);
            sum = 0;
            files = Directory.GetFiles(FSDownloadManagerST.INDEX_PATH, "*");
            foreach (string item in files)
            {
                FileInfo f2 = new FileInfo(item);
                writer.WriteLine($"{f2.Name}:{f2.Length}");
                sum += f2.Length;
            }
            writer.WriteLine($"SIZE:{sum}");

            writer.WriteLine("--/home/owner/share-----");
            files = Directory.GetFiles("/home/owner/share/", "*");
            sum = 0;
            foreach (string item in files)
            {
                FileInfo f2 = new FileInfo(item);
                writer.WriteLine($"{f2.Name}:{f2.Length}");
                sum += f2.Length;
            }
            writer.WriteLine($"SIZE:{sum}");

            writer.WriteLine("--/opt/usr/home/owner/share/voltapps/firstscreen_data/edenRecommendedAssist-----");
            files = Directory.GetFiles("/opt/usr/home/owner/share/voltapps/firstscreen_data/edenRecommendedAssist/", "*");
            sum = 0;
            foreach (string item in files)
            {
                FileInfo f2 = new FileInfo(item);
                writer.WriteLine($"{f2.Name}:{f2.Length}");
                sum += f2.Length;
            }
            writer.WriteLine($"SIZE:{sum}");
            try
            {
                writer.WriteLine("--DIR_RECUR------");
                // Breadth-first walk: each step lists the files of the front directory, then
                // appends its subdirectories to the end of the pool.
                List<string> dirPool = new List<string>();
                string[] dir = Directory.GetDirectories("/home/owner/share/");
                foreach (string item in dir)
                {
                    dirPool.Add(item);
                }
                sum = 0;
                while (dirPool.Count > 0)
                {
                    string step = dirPool[0];
                    writer.WriteLine(step + "\n");
                    files = Directory.GetFiles(step, "*");

                    foreach (string item in files)
                    {
                        FileInfo f2 = new FileInfo(item);
                        writer.WriteLine($"{item}:{f2.Length}");
                        sum += f2.Length;
                    }
                    dirPool.RemoveAt(0);
                    var folder = Directory.GetDirectories(step);
                    if (folder.Length > 0)
                    {
                        foreach (string f in folder)
                        {
                            dirPool.Add(f);
                        }
                    }
                }
                writer.WriteLine($"SIZE:{sum}");
                writer.WriteLine("-----------------");
            }
            catch (Exception e)
            {
                FSLogger.DebugC("ERROR :%s1", e.Message);
            }

            try
            {
                // Appends the raw JSON list. A missing file is only logged.
                using (var file = new FSStreamReader(FSDownloadManagerST.NEW_FILE_FILES))
                {
                    writer.WriteLine(file.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("ERROR :%s1", e.Message);
            }

            writer.WriteLine("-----------------");

            return null;
        }

        // 이미지 폴더를 분석해서 용량을 제한하는 역할.
        private void RemoveOldImage(FSDownloadManager.FSUrl url = null, long needSize = 0)
        {
            // With no url, every category over its limit is trimmed until it drops below the
            // limit. With a url, only that category is trimmed, whatever its size, until needSize
            // bytes have been freed. Entries go in ascending sequence order, i.e. least recently
            // used first.
            Dictionary<string, Dictionary<string, ImageObject>> dictionary = new Dictionary<string, Dictionary<string, ImageObject>>();

            lock (tsLock)
            {
                if (url == null)
                {
                    foreach (KeyValuePair<string, Dictionary<string, ImageObject>> item in hashImageObject)
                    {
                        Dictionary<string, ImageObject> objectDictionary = new Dictionary<string, ImageObject>(item.Value);
                        dictionary.Add(item.Key, objectDictionary);
                    }

                }
                else
                {
                    if (hashImageObject.ContainsKey(url.category))
                        dictionary.Add(url.category, new Dictionary<string, ImageObject>(hashImageObject[url.category]));
                }
            }

            long _totalRemovedSize = 0;

            // path 별로 각각 작업 처리
            foreach (var category in dictionary)
            {
                long _folderSize = 0;
                int _categorySize = 0;
                lock (CategoryInfoLock)
                {
                    // Every category in the map must also be in CategoryInfoList. Otherwise this
                    // indexer throws out of the method, because it is outside the try block.
                    _folderSize = CategoryInfoList[category.Key].CurrentSize;
                    _categorySize = CategoryInfoList[category.Key].MaxSize;
                }
                FSLogger.DebugC("%s1, %d1 / %d2", _folderSize, _categorySize, category.Key);
                if (_categorySize == FSDownloadManager.UNLIMITED)
                {
                    continue;
                }

                // Without a url, categories under their limit are skipped. With a url, the
                // category is always processed.
                if (_folderSize < _categorySize && url == null)
                {
                    continue;
                }

                // sequence 크기순으로 정렬함.. 오래된것 부터..
                List<ImageObject> objectList = new List<ImageObject>();
                foreach (var item in category.Value)
                {
                    // Stores the source URL on the object, so it is still available after sorting.
                    item.Value.key = item.Key;
                    objectList.Add(item.Value);
                }
                // Ascending sequence order. Example: entries with sequences 7, 0 and 3 are tried
                // in the order 0, 3, 7, so entries loaded at startup and never touched go first.
                objectList.Sort((a, b) =>
                {
                    if (a.sequence < b.sequence)
                    {
                        return -1;
                    }
                    else if (a.sequence > b.sequence)
                    {
                        return 1;
                    }
                    return 0;
                });

                try
                {
                    foreach (var ima in objectList)
                    {
                        FSLogger.DebugC("Current Status - %s1, %d1 / %s2 / %s3/ %d2/ current size :%d3 ", ima.sequence, ima.size, _folderSize, category.Key, ima.key, ima.uri);

                        // RemoveImage takes its own locks and works on the live map. A false
                        // result (file already missing) removes nothing from the running totals,
                        // and the loop continues.
                        if (RemoveImage(ima.key, category.Key))
                        {

                            _folderSize -= ima.size;
                            _totalRemovedSize += ima.size;
                            // Fires once per process: on the first eviction from IMAGE_PATH of an
                            // entry used in this session (sequence > 0), when
                            // FSSystemProperty.IsEdenProfile is set, FsdmMemoryFull is set to 1.
                            if (!deleteStarted && ima.sequence > 0 && FSSystemProperty.IsEdenProfile && category.Key == IMAGE_PATH)
                            {
                                deleteStarted = true;
                                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.FsdmMemoryFull, 1);
                            }

                        }

                        if (url != null)//새로 받아야 되는 이미지 제어
                        {
                            FSLogger.DebugC("%d1 / %d2", _totalRemovedSize, needSize);
                            // Example: with needSize 30 MB and files of 12, 12 and 8 MB, the loop
                            // stops after the third removal, having freed 32 MB.
                            if (_totalRemovedSize >= needSize)
                            {
                                return;
                            }
                        }
                        else
                        {
                            // Returns from the whole method once this category is under its limit.
                            if (_folderSize < _categorySize)//전체 폴더를 탐색해서 용량을 확보함
                            {
                                return;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }

        /// <summary>
        /// Queues one cleanup on FSParallelThread, then stops the timer. The cleanup therefore runs
        /// once per instance, about five minutes after construction.
        /// </summary>
        void OnTimer(object sender, ElapsedEventArgs e)
        {
            FSParallelThread.Task((o) =>
            {
                try
                {
                    using (new CheckTime("FSDownloadManager::RemoveUnnecessaryImage"))
                    {
                        RemoveUnnecessaryImage();
                    }
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
                return null;
            }, null, false, 5000);
            timer.Stop();
        }

        /// <summary>
        /// Deletes files in each category directory that no map entry points to. Entries are
        /// matched by exact path string, so a file is kept only when some entry's uri equals the
        /// full path that Directory.GetFiles returns for it.
        /// </summary>
        private void RemoveUnnecessaryImage()
        {
            Dictionary<string, Dictionary<string, ImageObject>> dictionary = new Dictionary<string, Dictionary<string, ImageObject>>();
            lock (tsLock)
            {
                foreach (KeyValuePair<string, Dictionary<string, ImageObject>> item in hashImageObject)
                {
                    Dictionary<string, ImageObject> objectDictionary = new Dictionary<string, ImageObject>(item.Value);
                    dictionary.Add(item.Key, objectDictionary);
                }
            }

            // Not cleared between categories, so a path referenced by an earlier category also
            // protects a file here.
            List<string> inMemory = new List<string>(); //메모리상 저장되어 있는 uri 목록
            foreach (KeyValuePair<string, Dictionary<string, ImageObject>> cps in dictionary)
            {
                foreach (KeyValuePair<string, ImageObject> ima in cps.Value)
                {
                    inMemory.Add(ima.Value.uri);
                }
                try
                {
                    string[] files = Directory.GetFiles(cps.Key, "*");

                    foreach (string f in files)
                    {
                        if (!inMemory.Contains(f))
                        {
                            FileInfo fr = new FileInfo(f);
                            if (fr.Exists)
                            {
                                fr.Delete();
                                FSLogger.ErrorC("Delete Image : %s1", f);
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
    }
}
