/*
 * Keeps one integer count in memory and stores it in .virtualCountCache under the data directory.
 * The constructor of the singleton reads the file's first line. UpdateCache changes the value in
 * memory at once and writes the file on a background task, so GetLastCount reflects a new value
 * even before, or without, a successful write.
 */
using System;
using System.Globalization;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA;
using static Tizen.Applications.Messages.MessagePort;
using Tizen.TV.Service.CoBA.BPI.Scenario;

namespace Com.Quavilor.TV.Home.Media
{
    internal class VirtualServiceCache : Singleton<VirtualServiceCache>
    {
        const string VIRTUARL_SERVICE_CACHE = ".virtualCountCache";
        private int lastCount = 0;

        private VirtualServiceCache()
        {
            // Runs once, when the singleton is first created.
            LoadCacheFile();
        }

        private void LoadCacheFile()
        {
            try
            {
                using (var reader = new FSStreamReader(DB.PATH_DATA + VIRTUARL_SERVICE_CACHE))
                {
                    string count = reader.ReadLine();
                    // TryParse writes 0 into lastCount when it fails, so text that cannot be
                    // parsed yields 0. A missing file leaves the initial 0.
                    if (false == Int32.TryParse(count, NumberStyles.Any, CultureInfo.InvariantCulture, out lastCount))
                    {
                        FSLogger.Error("Cannot parse Count");
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't read CacheFile. {0}", e.Message);
            }
        }

        public int GetLastCount()
        {
            return lastCount;
        }

        public void UpdateCache(int changedValue)
        {
            FSLogger.Debug("lastCount {0}, changedValue {1}", lastCount, changedValue);

            // Set before the write is queued, so readers see the new value even if saving fails.
            lastCount = changedValue;

            // The task writes the captured changedValue. Write errors are only logged inside the
            // task and never reach the caller.
            FSParallelThread.Task((arg) =>
            {
                try
                {
                    using (new CheckTime("Update Virtual Service Cache"))
                    {
                        try
                        {
                            using (var writer = new FSStreamWriter(DB.PATH_DATA + VIRTUARL_SERVICE_CACHE))
                            {
                                writer.WriteLine(changedValue.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            FSLogger.Error("Can't save virtual service count cache. Exception {0}", ex.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return null;
            }, null, false, 5000);

        }

    }
}
