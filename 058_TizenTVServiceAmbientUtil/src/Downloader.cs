/*
 * Downloads one URL to a local file, through a single shared instance, with a timeout, watching
 * for loss of network and optional throttling. DownloadFileAsync skips targets that already exist,
 * then claims the target path in a locked job list so one path is not fetched twice at once. A
 * watcher task checks the connection and the elapsed time once a second and cancels a shared token
 * source, which the read loop checks on every block. The body goes to a temp file that is renamed
 * to the target only when complete. The finally block then cleans up and releases the claim.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Network.Connection;

namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>
    /// Downloader (singleton). This class supports following functions.
    /// 1. async download and check whether a connection is lost.
    /// 2. throttling for background downloading.
    ///    - It delays 1.5 seconds every 10 seconds of downloading, and 1 millisecond after every read block.
    ///    - that keeps CPU & network usage low.
    /// </summary>
    public sealed class Downloader
    {
        /// <summary>
        /// For background downloading, 
        /// when indicating this field as true, Downloader delays 1.5 seconds every 10 seconds of downloading.
        /// </summary>
        public bool BackgroundState
        {
            get
            {
                return flagBackground;
            }
            set
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "SET "+value.ToString());
                flagBackground = value;
            }
        }

        /// <summary>
        /// downloads the package from Cloud Server with the default download timeout.
        /// </summary>
        /// <param name="url">whole URL of File of Cloud Contents</param>
        /// <param name="targetPath">the file path in your device</param>
        /// <param name="ct">cancellation token</param>
        /// <returns></returns>
        public async Task DownloadFileAsync(string url, string targetPath, CancellationToken ct = default)
        {
            // Uses TIMEOUT_DOWNLOAD, 30 * 60 * 1000 = 1,800,000 ms, as the limit for both the
            // watcher and HttpClient.
            await DownloadFileAsync(url, targetPath, DEFINE.COMMON.TIMEOUT_DOWNLOAD, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// downloads the package from Cloud Server
        /// </summary>
        /// <param name="url">whole URL of File of Cloud Contents</param>
        /// <param name="targetPath">the file path in your device</param>
        /// <param name="timeoutv">the timeout value in milliseconds. if the download takes longer than the value or the network connection is lost, Downloader will cancel the download.</param>
        /// <param name="ctxx">cancellation token</param>
        /// <returns></returns>
        public async Task DownloadFileAsync(string url, string targetPath, long timeoutv, CancellationToken ctxx = default)
        {
            Log.Error(DEFINE.COMMON.LOG_TAG, "url : " + url + " / targetPath : " + targetPath + " timeout "+timeoutv.ToString());
            // An existing target is taken as already downloaded and returns at once, before the
            // path is claimed or any network access is made.
            if (File.Exists(targetPath))
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "already downloaded " + targetPath);
                return;
            }

            // Partial data goes to this side path, so a file at the target name only appears
            // through the final rename.
            string tempPath = targetPath + "_ing";
            // Claims the target before any file work; a second concurrent call for the same path
            // gets AleadyWorkingException instead of sharing the temp file. The finally block
            // releases the claim.
            if (!jl.CheckIn(targetPath))
            {
                throw new AleadyWorkingException("already working " + targetPath);
            }
            // This source can be cancelled by the caller's token (through the registration below)
            // or by the watcher task, and every await and check in the download uses its token.
            CancellationTokenSource cts = new CancellationTokenSource();
            ctxx.Register(() =>
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "can");
                cts.Cancel();
            });
            // Every second the watcher cancels cts if the network is gone or more than timeoutv ms
            // have passed since it started. Once cts is cancelled, the Delay throws
            // TaskCanceledException and the watcher ends.
            Task run = Task.Run(async () =>
            {
                try
                {
                    long st = GetTickMs();
                    Log.Error(DEFINE.COMMON.LOG_TAG, "Run Task for Network Connection / time : " + st.ToString());
                    while (true)
                    {
                        ConnectionItem connection = ConnectionManager.CurrentConnection;
                        // A Disconnected type, or any state other than Connected, counts as loss
                        // of network.
                        if (connection.Type == ConnectionType.Disconnected || connection.State != ConnectionState.Connected)
                        {
                            Log.Error(DEFINE.COMMON.LOG_TAG, "NET!"+connection.Type.ToString() + " " +connection.State.ToString());
                            cts.Cancel();
                            break;
                        }
                        // Example: with the default 1,800,000 ms, the first poll more than 30
                        // minutes after the watcher starts cancels the download.
                        if (GetTickMs() - st > timeoutv)
                        {
                            Log.Error(DEFINE.COMMON.LOG_TAG, "timeout! "+ (GetTickMs() - st).ToString());
                            cts.Cancel();
                            break;
                        }
                        await Task.Delay(1000, cts.Token).ConfigureAwait(false);
                    }
                }
                catch (TaskCanceledException)
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, "Canceled Network Connection Task");
                }
                catch (Exception e)
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, e.ToString());
                }
            });
            try
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "create Directory : " + targetPath);
                // Creates the parent folder if it is missing and removes any temp file left by an
                // earlier attempt.
                Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
                File.Delete(tempPath);
                // Stops before sending any request if the caller or the watcher has already
                // cancelled.
                cts.Token.ThrowIfCancellationRequested();
                long takes = 0;
                using (HttpClient httpClient = new HttpClient())
                {
                    // HttpClient gets the same timeoutv, so it applies its own limit alongside the
                    // watcher.
                    httpClient.Timeout = TimeSpan.FromMilliseconds(timeoutv);
                    Log.Error(DEFINE.COMMON.LOG_TAG, string.Format("HttpClient Timeout {0}", httpClient.Timeout));
                    // ResponseHeadersRead returns once the headers arrive, so the body is streamed
                    // block by block rather than buffered whole.
                    using (HttpResponseMessage response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cts.Token).ConfigureAwait(false))
                    {
                        // Null when the server sends no Content-Length (a chunked body): the
                        // body is then read to its end, with no progress and no size check.
                        long? contentLength = response.Content.Headers.ContentLength;
                        cts.Token.ThrowIfCancellationRequested();
                        Log.Error(DEFINE.COMMON.LOG_TAG, string.Format("contentLength : {0}", contentLength));
                        using (Stream streamWrite = File.Open(tempPath, FileMode.Create))
                        {
                            Log.Error(DEFINE.COMMON.LOG_TAG, "tempPath file opened");
                            using (Stream streamRead = await response.Content.ReadAsStreamAsync())
                            {
                                long st = GetTickMs();
                                long lastTake = 0;
                                // Reads in blocks of 0x10000 = 65,536 bytes.
                                byte[] buffer = new byte[0x10000];
                                long totalBytesRead = 0;
                                int currProg = 0;
                                int bytesRead = 0;
                                Log.Error(DEFINE.COMMON.LOG_TAG, string.Format("GetTickMs() : {0}",
                                                                         new TimeSpan(TimeSpan.TicksPerMillisecond * st)));
                                // ReadAsync returns 0 only at the end of the body, which ends the
                                // loop; if the token is cancelled, it throws into the catch below.
                                while ((bytesRead = await streamRead.ReadAsync(buffer, 0, buffer.Length, cts.Token)) != 0)
                                {
                                    cts.Token.ThrowIfCancellationRequested();
                                    streamWrite.Write(buffer, 0, bytesRead);
                                    totalBytesRead += bytesRead;
                                    takes = GetTickMs() - st;
                                    // True when the elapsed time crosses into a new 10-second
                                    // bucket. Example: lastTake 9,900 and takes 10,050 give 0 and
                                    // 1, so progress is logged and, in background mode, a 1.5 s
                                    // pause follows; that pause counts toward later takes values.
                                    if (!(lastTake/10000 == takes/10000))
                                    {
                                        lastTake = takes;
                                        // ?? binds looser than the arithmetic, so a missing length
                                        // makes the whole quotient null and progress 0. Example:
                                        // 5,000,000 of 20,000,000 bytes gives 25.
                                        currProg = (int)(totalBytesRead * 100 / contentLength ?? 0);
                                        Log.Error(DEFINE.COMMON.LOG_TAG, flagBackground.ToString()+" "+currProg.ToString() + "% ev/"+tempPath);
                                        if (flagBackground) //for background downloading
                                        {
                                            Log.Error(DEFINE.COMMON.LOG_TAG, "sleep 1.5 sec (every 10 sec)"+tempPath);
                                            // Wait holds the thread running this loop for 1.5 s
                                            // rather than yielding it.
                                            Task.Delay(1500).Wait();
                                        }
                                    }
                                    if (flagBackground) //for background downloading
                                    {
                                        // In background mode, a 1 ms wait after every block spaces
                                        // out the reads.
                                        Task.Delay(1).Wait();
                                    }
                                }
                                Log.Error(DEFINE.COMMON.LOG_TAG, "StreamWriteFlush");
                                // Flushed before the size check, so the length of the file on disk
                                // includes every written byte.
                                streamWrite.Flush();
                            }

                            // A size mismatch with the sent length means a truncated body; the temp file is discarded
                            // and the target is never created.
                            if (contentLength.HasValue && !CheckFileCompletion(tempPath, contentLength.Value))
                            {
                                throw new Exception("not comp h" + tempPath);
                            }
                            Log.Error(DEFINE.COMMON.LOG_TAG, "downloaded takes("+takes.ToString()+"ms)" + tempPath);
                            // Reached only after a full read and, when a length was sent, a
                            // matching size; this rename is what makes the target exist.
                            File.Move(tempPath, targetPath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "download failed : " + url +" "+e.ToString());
                // Removes any target on failure, then rethrows the original exception,
                // cancellation included, to the caller.
                File.Delete(targetPath);
                throw;
            }
            finally
            {

                Log.Error(DEFINE.COMMON.LOG_TAG, "Finally");
                // Runs on success, failure and cancellation. It deletes the temp file (nothing to
                // do after the rename), stops the watcher through cts and frees the target path
                // for new calls.
                File.Delete(tempPath);
                cts.Cancel();
                jl.CheckOut(targetPath);
            }
        }

        /// <summary>
        /// Holds the target paths being downloaded right now; because there is one shared instance,
        /// it covers every caller.
        /// </summary>
        private JobList jl = new JobList();

        private Downloader()
        {
            Log.Error(DEFINE.COMMON.LOG_TAG, "constructor");
        }


        /// <summary>
        /// Volatile, so a BackgroundState change made on another thread is seen by a running read
        /// loop at its next block.
        /// </summary>
        private volatile bool flagBackground = false;

        /// <summary>
        /// Returns true only when the file exists and its byte length equals expectedSize; a
        /// missing file or any exception gives false.
        /// </summary>
        private bool CheckFileCompletion(string targetPath, double expectedSize)
        {
            try
            {
                if (File.Exists(targetPath))
                {
                    FileInfo fileInfo = new FileInfo(targetPath);
                    Log.Error(DEFINE.COMMON.LOG_TAG, targetPath + " : " + fileInfo.Length.ToString() + " / " + expectedSize.ToString());
                    if (fileInfo.Length == expectedSize)
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, e.Message.ToString());
            }
            return false;
        }

        /// <summary>
        /// A set of strings that is only read or changed under one lock object; paths are compared
        /// as exact strings, so two spellings of one file count as different jobs.
        /// </summary>
        private class JobList {

            public bool CheckIn(string v)
            {
                lock(obj)
                {
                    // The check and the add happen under the same lock, so two callers cannot both
                    // claim one path.
                    if(list.Exists(a => a == v))
                    {
                        return false;
                    }
                    list.Add(v);
                    return true;
                }
            }

            public void CheckOut(string v)
            {
                lock (obj)
                {
                    // Removes every matching entry; checking out a path that was never checked in
                    // does nothing.
                    list.RemoveAll(a => a == v);
                }
            }

            private object obj = new object();
            private List<string> list = new List<string>();
        }

        private long GetTickMs()
        {
            // One DateTime tick is 100 ns, so dividing by 10,000 gives milliseconds; for example,
            // 25,000,000 ticks give 2,500 ms. The value follows the local wall clock.
            return DateTime.Now.Ticks/1000/10;
        }

        /// <summary>
        /// call Downloader instance.
        /// 
        /// Usage :
        /// Downloader.Instance.DownloadFileAsync(String UrlPath, String TargetPath, CancellationToken);
        /// </summary>
        public static Downloader Instance { get; } = new Downloader();
    }
}
