/*
 * Downloads images from URLs into local files, with a cap on concurrent tasks, retries, size
 * limits and a shared list of failed URLs, then can validate, resize and AI-enhance each image.
 * DownloadInBackground checks the fail list and queues DownloadAsync on a limited scheduler.
 * DownloadAsync picks the target path from free space and calls DownloadOnce up to three times.
 * DownloadOnce streams the body to disk, records server errors and oversize responses in failList,
 * and post-processes the file. failList is guarded by its own lock, the PictureEnhancer is created
 * lazily under autolock, and results reach callers through FSResult.OnFSResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.Multimedia.Aifw.Api;
using OpenCvSharp;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// A File downloader engine for FileServer. (recommended to use just one instance for Application)
    /// </summary>
    /// <remarks>
    /// It manages use the concurrent task and retrying to download.
    /// </remarks>
    public sealed class FSFileDownloader
    {
        /// <summary>
        /// Used as the concurrency limit of the scheduler pair behind taskFactory, so at most two
        /// queued download work items execute at the same moment.
        /// </summary>
        static readonly int MAX_CONCURRENT_THREADS = 2;
        /// <summary>
        /// Total number of attempts, not extra retries: a download is tried at most three times.
        /// </summary>
        static readonly int RETRY_COUNT = 3;
        /// <summary>
        /// Chunk size in bytes for each Read from the response stream (64 KiB).
        /// </summary>
        static readonly int NETWORK_READ_BUFFER_SIZE = 65536;
        /// <summary>
        /// Applied as the HttpClient timeout and quoted in the TimeoutException message when a
        /// TaskCanceledException is caught.
        /// </summary>
        static readonly int REQUEST_TIMEOUT_MS = 30 * 1000;

        /// <summary>
        /// Static and shared by all instances; it only tags log lines so interleaved attempts can
        /// be told apart.
        /// </summary>
        static int nIndex = 0;

        HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(REQUEST_TIMEOUT_MS) };

        /// <summary>
        /// The ConcurrentScheduler of the pair runs no more than MAX_CONCURRENT_THREADS work items
        /// at once; work started through taskFactory is queued behind that limit.
        /// </summary>
        TaskFactory taskFactory = new TaskFactory(
            new ConcurrentExclusiveSchedulerPair(TaskScheduler.Default, MAX_CONCURRENT_THREADS).ConcurrentScheduler);

        /// <summary>
        /// When true, the body is saved to fullfilename + ".origin.jpg" and the enhancer writes the
        /// final image to url.fullfilename.
        /// </summary>
        internal bool useEnhance = false;
        /// <summary>
        /// When false, a URL without newUrl set is skipped without any network request if its local
        /// file already exists.
        /// </summary>
        internal bool updateCheck = true;
        /// <summary>
        /// When true, an invalid image is deleted and an exception thrown, which DownloadAsync
        /// treats as a retryable failure.
        /// </summary>
        internal bool checkValidation = false;
        /// <summary>
        /// Serializes enhancer creation in InitPictureEnhancer with Deinit in the finalizer.
        /// </summary>
        private object autolock = new object();
        /// <summary>
        /// Set only after PictureEnhancer.Init succeeds; a failed Init leaves it false so the next
        /// enhancement tries again.
        /// </summary>
        bool isAIReady = false;
        private PictureEnhancer enhancement = null;

        /// <summary>
        /// URLs that failed with a server error or an oversize body; entries persist for the
        /// instance's lifetime, and only OverSize entries are ever removed (in
        /// DownloadInBackground).
        /// </summary>
        List<FailInfo> failList = new List<FailInfo>();

        /// <summary>
        /// Create an instance with the given max file size
        /// </summary>
        public FSFileDownloader(int max = 368640)
        {
            // The privilege check runs before any field is configured.
            FSPrivilegeUtil.PrivilegeChecker();

            FSLogger.DebugC("Max file size : %d1", max);
            // Instance-wide limit in bytes, used only when a URL carries no positive maxFileSize
            // of its own.
            MaxFileSize = max;
        }

        /// <summary>
        /// Create an instance with default settings
        /// </summary>
        public FSFileDownloader()
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // Same 368640-byte (360 KiB) default as the parameterized constructor.
            MaxFileSize = 368640;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~FSFileDownloader()
        {
            FSLogger.DebugC("Destroy");
            try
            {
                // Taken so Deinit cannot run while InitPictureEnhancer is creating or initializing
                // the same enhancer.
                lock (autolock)
                {
                    if (enhancement != null)
                    {
                        enhancement.Deinit();
                        enhancement = null;
                    }
                }
            }
            catch(Exception e)
            {
                // Exceptions are logged and swallowed here, since nothing can catch them from a
                // finalizer.
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Download an async. > To CREATE IMAGE SOURCE
        /// </summary>
        /// <param name="url"></param>
        /// <returns>Correct Image download or not</returns>
        internal async Task<FSDLResult> DownloadAsync(FSDownloadManager.FSUrl url, int height, int pixelPerUnit)
        {
            // A path is derived only when the caller has not already set one; a preset
            // fullfilename is used as given.
            if (string.IsNullOrEmpty(url.fullfilename))
            {
                try
                {
                    DriveInfo drv = new DriveInfo(url.category);
                    // Fraction of space available to the caller, e.g. 3 GB free of 100 GB gives
                    // 0.03, below 0.05, so the IMAGE_SUB_PATH location is chosen.
                    double per = (double)drv.AvailableFreeSpace / (double)drv.TotalSize;

                    FSLogger.DebugC("Total:%d1, Free:%d2, availableFree:%d3 / per:%f1", drv.TotalSize, drv.TotalFreeSpace, drv.AvailableFreeSpace, f1: per);
                    if (per < 0.05)
                    {
                        FSLogger.ErrorC("The storage capacity is not enough. Total:%d1, Free:%d2, availableFree:%d3", drv.TotalSize, drv.TotalFreeSpace, drv.AvailableFreeSpace);
                        // Paths are built by plain concatenation, so IMAGE_SUB_PATH and category
                        // must already end with a separator.
                        url.fullfilename = FSDownloadManagerST.IMAGE_SUB_PATH + url.filename;
                    }
                    else
                    {
                        url.fullfilename = url.category + url.filename;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    // If drive information cannot be read for category, no download is attempted.
                    return FSDLResult.Fail;
                }
            }

            FSLogger.DebugC("DOWNBEGIN : %s1, URI:%s2", s1: url.fullfilename, s2: url.srcUrl);

            FSDLResult ret = FSDLResult.Unknown;

            // Only exceptions from DownloadOnce cause another attempt; a returned Fail (server
            // error, oversize) ends the loop at once. Example: throw, throw, Success returns
            // Success, and three throws return Fail.
            for (int i = 0; i < RETRY_COUNT; i++)
            {
                try
                {
                    ret = await DownloadOnce(url, height, pixelPerUnit);
                }
                catch (Exception e)
                {
                    if (i == RETRY_COUNT - 1)
                    {
                        FSLogger.ErrorC("Download fail for %s1, %s2", s1: url.srcUrl, s2: url.fullfilename);
                        FSLogger.ErrorC("Exception: %s1, %s2", s1: e.GetType().FullName, s2: e.Message);
                        if (e.InnerException != null)
                        {
                            FSLogger.ErrorC(e.InnerException.Message);
                        }
                        return FSDLResult.Fail;
                    }
                    FSLogger.DebugC("Doing trial %d1 for %s1 , %s2", i + 1, s1: url.fullfilename, s2: url.srcUrl);
                    continue;
                }
                break;
            }

            // Equal means nothing was fetched, so no completion line is logged.
            if (ret != FSDLResult.Equal)
            {
                FSLogger.DebugC("Download Complete :%s1 URI:%s2   done %s3", s1: url.fullfilename, s2: url.srcUrl, s3: FSLogger.GetEnumName(ret));
            }

            FSLogger.DebugC("DOWNEND   : %s1, URI:%s2", s1: url.fullfilename, s2: url.srcUrl);

            return ret;
        }

        /// <summary>
        /// When the download is complete, the callback will be called.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="handler"></param>
        internal async Task DownloadAsync(FSDownloadManager.FSUrl url, FSResult handler, int height, int pixelPerUnit)
        {
            // Any exception from path selection or from all attempts is already turned into Fail,
            // so the handler receives a result.
            FSDLResult ret = await DownloadAsync(url, height, pixelPerUnit);

            handler?.OnFSResult(ret, url);
        }

        internal bool CheckFailcase(FSDownloadManager.FSUrl url)
        {
            // Count is read without the lock purely as a shortcut; the actual lookup happens under
            // it.
            if (failList.Count == 0)
            {
                return false;
            }
            else
            {
                FailInfo retFailinfo;
                // Matches on source URL only, whatever the recorded failcase.
                lock (failList) retFailinfo = failList.Find(uriItem => uriItem.url.Equals(url.srcUrl));
                if (retFailinfo == null)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Background download
        /// </summary>
        /// <param name="url"></param>
        /// <param name="handler"></param>
        internal void DownloadInBackground(FSDownloadManager.FSUrl url, FSResult handler, int height, int pixelPerUnit)
        {
            FailInfo retFailinfo;
            // Any entry for this source URL blocks the download unless the oversize rule below
            // clears it.
            lock (failList) retFailinfo = failList.Find(f => f.url.Equals(url.srcUrl));
            if (retFailinfo != null)
            {
                // An OverSize entry is dropped when the new limit covers the recorded size; e.g.
                // recorded 500000 bytes and a new limit of 600000 lets the URL be fetched again.
                // ServerError entries always block.
                if (retFailinfo.failcase == FailCase.OverSize && (url.maxFileSize >= retFailinfo.maxSize))
                {
                    lock (failList) failList.Remove(retFailinfo);
                    FSLogger.DebugC("Remove failure list. url : %s1", s1: url.srcUrl);
                }
                else
                {
                    // Reported synchronously on the caller's thread, without queueing any task.
                    handler?.OnFSResult(FSDLResult.Fail, url);
                    FSLogger.ErrorC("Already in failure list : %s1", s1: url.srcUrl);
                    return;
                }
            }
            using (new CheckTime("taskFactory.StartNew"))
            {
                // The returned task is not kept; the caller learns the outcome only through
                // handler.
                taskFactory.StartNew(async () => await DownloadAsync(url, handler, height, pixelPerUnit));
            }
        }

        /// <summary>
        /// When the download is complete, the callback will be called.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="handler"></param>
        public void DownloadInBackground(FSDownloadManager.FSUrl url, FSResult handler)
        {
            // Passing zero for height and pixelPerUnit disables resizing in DownloadOnce.
            DownloadInBackground(url, handler, 0, 0);
        }

        /// <summary>
        /// Max FileSize
        /// </summary>
        public int MaxFileSize { get; set; }

        /// <summary>
        /// Result Class
        /// </summary>
        public class FSResult
        {
            /// <summary>
            /// Default does nothing; callers subclass FSResult and override this to receive
            /// results.
            /// </summary>
            public virtual void OnFSResult(FSDLResult result, FSDownloadManager.FSUrl url) { }
        }

#region private
        /// <summary>
        /// download an async
        /// </summary>
        /// <param name="url"></param>
        /// <returns>result</returns>
        private async Task<FSDLResult> DownloadOnce(FSDownloadManager.FSUrl url, int height, int pixelPerUnit)
        {
            int myIndex = nIndex++;
            FSLogger.DebugC("IDX[%d1] DownloadOnce: %s1 / %s2", myIndex, s1: url.srcUrl, s2: useEnhance ? "T" : "F");

            // A positive per-URL limit wins; e.g. url.maxFileSize 0 falls back to MaxFileSize,
            // 368640 by default.
            int maxFileSize = url.maxFileSize > 0 ? url.maxFileSize : MaxFileSize;
            FSLogger.DebugC("IDX[%d1] MaxFileSize = %d2 bytes (%d3 vs %d4))", myIndex, maxFileSize, url.maxFileSize, MaxFileSize);

            // fi describes the final path even when useEnhance later redirects the raw download to
            // the ".origin.jpg" file.
            FileInfo fi = new FileInfo(url.fullfilename);
            string fullfilename = url.fullfilename;
            if (!updateCheck && !url.newUrl)
            {
                if (fi.Exists == true)
                {
                    FSLogger.DebugC("IDX[%d1] file Equal", myIndex);
                    return FSDLResult.Equal;
                }
            }

            if (useEnhance == true)
            {
                // The raw body goes to this intermediate file and the enhancer writes
                // url.fullfilename from it.
                fullfilename += ".origin.jpg";
            }

            FSImageInfo imgInfo;
            bool fileOpened = false;

            try
            {
                // ResponseHeadersRead returns once headers arrive, so the size checks run before
                // any body is read.
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url.srcUrl))
                using (var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    long fileSize = 0;
                    // fileSize stays 0 when the server sends no Content-Length.
                    if (response.Content?.Headers.ContentLength != null)
                        fileSize = (long)response.Content.Headers.ContentLength;

                    if (fi.Exists == true)
                    {
                        FSLogger.DebugC("IDX[%d1] ServerFileSize:%d2 LocalFileSize:%d3 url.filesize:%d4", myIndex, fileSize, fi.Length, url.filesize);
                        // Treated as unchanged when the server size matches either the local file
                        // length or the size recorded by the last download of this URL.
                        if ((fi.Length == fileSize) || (url.filesize == fileSize))
                        {
                            FSLogger.DebugC("IDX[%d1] FileDownloader engine don't download this file because the size of this file is equal to the file size of server. : ", myIndex);
                            if (url.newUrl == true)
                            {
                                // A newUrl caller still gets Success, so it uses the existing file
                                // as freshly delivered.
                                return FSDLResult.Success;
                            }
                            return FSDLResult.Equal;
                        }
                    }

                    FSLogger.DebugC("IDX[%d1] FileExist : %s1 -> %s2", myIndex, s1: url.srcUrl, s2: fi.Exists ? "T" : "F");
                    // 4xx and 5xx are returned as Fail rather than thrown, so they are recorded in
                    // failList and not retried.
                    if ((int)response.StatusCode >= 400 && (int)response.StatusCode < 600)
                    {
                        FSLogger.ErrorC("IDX[%d1] StatusCode : %s1 %s2", myIndex, s1: FSLogger.GetEnumName(response.StatusCode), s2: url.srcUrl);
                        lock (failList) failList.Add(new FailInfo(url.srcUrl, FailCase.ServerError, url.maxFileSize));
                        return FSDLResult.Fail;
                    }

                    if (url.maxFileSize != FSDownloadManager.UNLIMITED)
                    {
                        if (fileSize > maxFileSize)
                        {
                            FSLogger.ErrorC("IDX[%d1] ServerFileSize (%d2) is larger than %d3. %s1", myIndex, response.Content?.Headers.ContentLength ?? -1, maxFileSize, s1: url.srcUrl);
                            // Records the server size when known so a later request with a large
                            // enough limit can clear it; e.g. 500000 bytes against 368640 stores
                            // 500000.
                            lock (failList) failList.Add(new FailInfo(url.srcUrl, FailCase.OverSize, fileSize > 0 ? (int)fileSize : url.maxFileSize));
                            return FSDLResult.Fail;
                        }
                    }

                    // Only logged; reads always use the fixed NETWORK_READ_BUFFER_SIZE buffer.
                    int bufferSize = (fileSize > 0 ? (int)fileSize : maxFileSize);  // there is no fileSize in a response, use maxFileSize
                    FSLogger.DebugC("bufferSize: IDX[%d1] %d2", myIndex, bufferSize);

                    try
                    {
                        // Other non-success codes that passed the range check above return Fail
                        // without a failList entry.
                        response.EnsureSuccessStatusCode();

                        FSLogger.DebugC("IDX[%d1] DEBUG 2 ContentLength:%d2 -> %s1", myIndex, response.Content?.Headers.ContentLength ?? -1, s1: url.fullfilename);
                    }
                    catch (global::System.Exception)
                    {
                        return FSDLResult.Fail;
                    }

                    // Reset here and rebuilt from bytes received; it feeds the progress callback
                    // and the size comparison on the next download.
                    url.filesize = 0;
                    byte[] buf = new byte[NETWORK_READ_BUFFER_SIZE];
                    long pos = 0;
                    bool overSize = false;
                    using (Stream w = await response.Content.ReadAsStreamAsync())
                    using (FileStream file = new FileStream(fullfilename, FileMode.Create))
                    {
                        fileOpened = true;
                        int bytesRead = 0;
                        do
                        {
                            // Loop ends when Read returns 0 at end of stream.
                            bytesRead = w.Read(buf, 0, NETWORK_READ_BUFFER_SIZE);
                            if (bytesRead > 0)
                            {
                                pos += bytesRead;
                                // The limit is checked before writing, so the chunk that crosses
                                // it is never written and the partial file is deleted below.
                                if (url.maxFileSize != FSDownloadManager.UNLIMITED && pos > maxFileSize)
                                {
                                    overSize = true;
                                    break;
                                }
                                file.Write(buf, 0, bytesRead);
                            }
                            url.filesize += bytesRead;
                            if (url.callback != null)
                            {
                                // Reports expected total (0 when unknown) and bytes so far; it is
                                // also called once more after the final zero-byte read.
                                url.callback(fileSize, url.filesize);
                            }
                        } while (bytesRead > 0);
                        FSLogger.DebugC("IDX[%d1] Download Size: %s1 -> pos:%d2 complete : %d3  filesize:%d4", myIndex, pos, bytesRead, url.filesize, s1: url.srcUrl);
                    } // using
                    buf = null;

                    if (overSize)
                    {
                        File.Delete(fullfilename);
                        FSLogger.ErrorC("IDX[%d1] Received size (%d2) is larger than %d3. %s1", myIndex, pos, maxFileSize, s1: url.srcUrl);
                        // The recorded size is capped at int.MaxValue because FailInfo holds an
                        // int.
                        lock (failList) failList.Add(new FailInfo(url.srcUrl, FailCase.OverSize, (int)Math.Min(pos, int.MaxValue)));
                        return FSDLResult.Fail;
                    }
                } // using
            }
            catch (TaskCanceledException)
            {
                // HttpClient timeouts surface as TaskCanceledException; rethrowing as
                // TimeoutException lets DownloadAsync retry. The partial file is removed only if
                // it was opened.
                if (fileOpened) File.Delete(fullfilename);
                throw new TimeoutException($"IDX[{myIndex}] ContentStream timeout: could not read in {REQUEST_TIMEOUT_MS} ms");
            }
            catch (Exception e)
            {
                if (fileOpened) File.Delete(fullfilename);
                // Rethrown so the retry loop in DownloadAsync sees the failure.
                throw e;
            }

            FSLogger.DebugC("IDX[%d1] Download done:%s1", myIndex, s1: url.srcUrl);

            imgInfo = ImageChecker.GetImageInfo(fullfilename);

            if (checkValidation == true)
            {
                if (imgInfo.Validation == false)
                {
                    File.Delete(fullfilename);
                    // Thrown, not returned, so the image is fetched again on the next attempt.
                    throw new Exception($"IDX[{myIndex}] Invalid image");
                }
            }
            if (height > 0 && pixelPerUnit > 0)
            {
                FSLogger.DebugC("IDX[%d1] original image : %d2 x %d3", myIndex, imgInfo.Width, imgInfo.Height);
                float ratio = (float)imgInfo.Width / (float)imgInfo.Height;
                // Width keeps the aspect ratio and is rounded to a multiple of pixelPerUnit; e.g.
                // 1920x1080 at height 300, unit 16: 300*1.7778/16 = 33.33, rounds to 33, giving
                // 528.
                int newWidth = (int)Math.Round((height * ratio / pixelPerUnit), MidpointRounding.AwayFromZero) * pixelPerUnit;
                FSLogger.DebugC("IDX[%d1] resize image : %d2 x %d3, pixelPerUnit:%d4", myIndex, newWidth, height, pixelPerUnit);
                bool retResize = ResizeImage(fullfilename, newWidth, height);
                if (retResize == true)
                {
                    // url dimensions reflect the resize only when it succeeded; otherwise the
                    // original size is reported.
                    imgInfo.Width = newWidth;
                    imgInfo.Height = height;
                }
                else
                {
                    FSLogger.ErrorC("IDX[%d1] img resize fail", myIndex);
                }
            }
            url.width = imgInfo.Width;
            url.height = imgInfo.Height;

            if (useEnhance == true)
            {
                using (new CheckDeadlock("AI"))
                {
                    try
                    {
                        // Cheap unlocked check; InitPictureEnhancer checks again under autolock.
                        if (isAIReady == false)
                            InitPictureEnhancer();
                        FSLogger.DebugC("Call API : IDX[%d1] %s1", myIndex, s1: fullfilename);
                        enhancement.RunFile(fullfilename, url.fullfilename);
                        FSLogger.DebugC("Call API END: IDX[%d1] %s1", myIndex, s1: fullfilename);
                        File.Delete(fullfilename);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception: %s1", s1: fullfilename);
                        FSLogger.Error(e);
                        // On enhancer failure the unenhanced file, if still present, becomes the
                        // final image; otherwise the final file is removed and Fail returned.
                        try
                        {
                            if (File.Exists(fullfilename))
                            {
                                File.Copy(fullfilename, url.fullfilename, true);
                                File.Delete(fullfilename);
                            }
                            else
                            {
                                if (File.Exists(url.fullfilename))
                                {
                                    File.Delete(url.fullfilename);
                                }

                                return FSDLResult.Fail;
                            }
                        } // try
                        catch (Exception)
                        {
                            return FSDLResult.Fail;
                        }
                    } // catch
                }
            }

            return FSDLResult.Success;
        }

        /// <summary>
        /// Overwrites the file at path with a Lanczos4-resized copy, keeping channels via
        /// ImreadModes.Unchanged; returns the SaveImage result, while exceptions are logged and
        /// rethrown into the retry loop.
        /// </summary>
        private bool ResizeImage(string path, int width, int height)
        {
            try
            {
                bool ret = false;
                using (Mat src = Cv2.ImRead((string)path, ImreadModes.Unchanged))
                {
                    Cv2.Resize(src, src, new Size(width, height), 0, 0, InterpolationFlags.Lanczos4);
                    ret = src.SaveImage(path);
                    src.Dispose();
                }
                return ret;
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                throw e;
            }
        }

        /// <summary>
        /// Creates the enhancer if needed and initializes it with CtxSr once; on failure the
        /// exception propagates to the enhancement catch in DownloadOnce, which falls back to the
        /// unenhanced image.
        /// </summary>
        private void InitPictureEnhancer()
        {
            lock (autolock)
            {
                if (isAIReady)
                    return;

                try
                {
                    using (CheckTime check = new CheckTime("InitPictureEnhance"))
                    {
                        if (enhancement == null)
                        {
                            enhancement = new PictureEnhancer();
                        }
                        enhancement.Init(PictureEnhancerType.CtxSr);
                        isAIReady = true;
                    }
                }
                catch (Exception e)
                {
                    isAIReady = false;
                    throw e;
                }
            }
        }

#endregion

    } // End of FSFileDownloader
    // End of File
}
