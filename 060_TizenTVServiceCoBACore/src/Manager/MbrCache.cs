/*
 * Keeps an in-memory map from each source to its list of MBR activity entries, filled first from a
 * JSON file and then refreshed from the MBR service. The constructor starts a background thread.
 * If MBR is supported, that thread loads the saved file, which rebuilds on failure, then waits for
 * the service-ready flag and rebuilds again. A build reads activity info under a time limit and
 * groups the entries by source into a new dictionary. It swaps that dictionary in under autolock
 * and writes it back to the file. Get reads the current map under the same lock, and filelock
 * serializes every read and write of the file.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.System.Mbr;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;
using System.Linq;
using static Tizen.TV.Service.CoBA.Common.ServiceReadyChecker;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    internal class MbrCache
    {
        /// <summary>
        /// Shape of the JSON file; wrapping the map in a data property lets sm_Load treat a payload
        /// without it as invalid and rebuild.
        /// </summary>
        private class MbrCacheFile
        {
            public Dictionary<SourceType, List<MbrCacheEntry>> data {
                get;
                set;
            } = null;
        }

        private const string MBR_CACHE_FILE = ".mbrCache";

        /// <summary>
        /// The whole dictionary is replaced rather than edited in place, so a reader holding
        /// autolock sees either the old map or the new one, never a half-built one.
        /// </summary>
        private Dictionary<SourceType, List<MbrCacheEntry>> cache = new Dictionary<SourceType, List<MbrCacheEntry>>();
        /// <summary>
        /// Static, so every instance shares one lock for the same file path.
        /// </summary>
        private static readonly object filelock = new object();
        private readonly object autolock = new object();
        private readonly object buildlock = new object();

        /// <summary>
        /// Returns at once; until the background thread loads or builds, Get returns null for every
        /// source.
        /// </summary>
        public MbrCache()
        {
            Thread thread = new Thread(m_Init);
            thread.Start();
        }

        /// <summary>
        /// Returns the list stored for source, or null when the source has no entry, the cache is
        /// still empty, or an exception is caught and logged.
        /// </summary>
        public List<MbrCacheEntry> Get(SourceType source)
        {
            using (var check = new CheckTime($"{nameof(MbrCache)}.{nameof(Get)}"))
            {
                try
                {
                    List<MbrCacheEntry> results = null;
                    lock (autolock)
                    {
                        if (cache.ContainsKey(source))
                        {
                            results = cache[source];
                        }
                    }

                    return results;
                }
                catch(Exception e)
                {
                    FSLogger.Exception(e);
                }

                return null;
            }
        }

        /// <summary>
        /// startup run
        /// </summary>
        private void m_Init(object unused)
        {
            FSThread.SetName("FSMbrCache");

            var isSupport = Mbr.IsSupported();
            FSLogger.DebugC($"Mbr.IsSupported {(isSupport ? "T" : "F")}");

            // When MBR is unsupported the thread ends here, with no file read and the cache left
            // empty.
            if (!isSupport)
            {
                return;
            }

            FSLogger.DebugC($"Init.Load");
            // Loading first lets Get serve the previous run's data while the service is still
            // starting.
            sm_Load();

            // Wait until Mbr Service is ready.
            if (WaitServiceReady("/run/user/5001/mbr_service_ready"))
            {
                FSLogger.DebugC($"Init.Build");
                // If the wait fails, the loaded data stays in place until Build is called from
                // outside.
                m_Build();
            }
            else
            {
                FSLogger.DebugC($"MBR Service isn't ready. Cache will be updated by MessageServiceReady event later.");
            }

            FSLogger.DebugC($"Init.Done");
        }

        // event is raised almost in TV Init progress.
        public void Build()
        {
            // Only calls through Build take buildlock; the startup builds in m_Init and sm_Load
            // call m_Build directly.
            lock (buildlock)
            {
                m_Build();
            }
        }

        private void m_Build()
        {
            using (var check = new CheckTime($"{nameof(MbrCache)}.{nameof(Build)}"))
            {
                try
                {
                    // Entries go into a separate map so that an exception partway through leaves
                    // the current cache untouched. A null activity info still produces an empty
                    // map, which is swapped in and saved.
                    Dictionary<SourceType, List<MbrCacheEntry>> tmp_cache = new Dictionary<SourceType, List<MbrCacheEntry>>();

                    // Get ActivityInfo from MBR
                    ActivityInfo infoUnit = GetMbrActivityInfo();

                    if(infoUnit != null)
                    {
                        // Each unit becomes one entry, and units that share a source are appended
                        // to the same list.
                        foreach (ActivityInfoUnit info in infoUnit.activityInfoUnit)
                        {
                            if (info == null)
                            {
                                FSLogger.DebugC("no activity info");
                                continue;
                            }

                            MbrCacheEntry mbrEntry = new MbrCacheEntry();

                            // Special Case for P2P Wi-Fi supports double activities.
                            // In CoBA, we use specific number (99) for internal use.
                            SourceType tmpSource = SourceType.Undefined;
                            // Example: a unit with videoSource -5 in DIRECT_SETTING mode is stored
                            // under key 99, while a -5 unit in any other mode stays under
                            // (SourceType)-5, so the two activities keep separate lists.
                            if (info.videoSource == -5 && info.activityMode == MbrActivityMode.DIRECT_SETTING)
                            {
                                tmpSource = (SourceType)99;
                            }
                            else
                            {
                                tmpSource = (SourceType)info.videoSource;
                            }

                            FSLogger.InfoC($"Add MBR Activity: {FSLogger.GetEnumName(tmpSource)}");
                            FSLogger.InfoC($"  - {info.activityName} / {FSLogger.GetEnumName(info.activityIndex)} / {FSLogger.GetEnumName(info.activityMode)}");
                            FSLogger.InfoC($"  - {FSLogger.GetEnumName(info.firstDeviceType)} / {info.firstBrand}, {FSLogger.GetEnumName(info.secondDeviceType)} / {info.secondBrand}");

                            mbrEntry.ActivityIndex = (int)info.activityIndex;
                            mbrEntry.ActivityName = info.activityName;

                            // These four modes keep the second device's key map, and every other
                            // mode keeps the first device's.
                            if (info.activityMode == MbrActivityMode.STB ||
                                info.activityMode == MbrActivityMode.DVD ||
                                info.activityMode == MbrActivityMode.AUDIO_SYSTEM ||
                                info.activityMode == MbrActivityMode.EXTERNAL_SPEAKER_1)
                            {
                                FSLogger.InfoC($"Use supportedKeyMapForSecond");
                                mbrEntry.SupportedKeyMap = info.supportedKeyMapForSecond;
                            }
                            else
                            {
                                FSLogger.InfoC($"Use supportedKeyMapForFirst");
                                mbrEntry.SupportedKeyMap = info.supportedKeyMapForFirst;
                            }

                            if (!tmp_cache.ContainsKey(tmpSource))
                            {
                                tmp_cache.Add(tmpSource, new List<MbrCacheEntry>());
                            }
                            tmp_cache[tmpSource].Add(mbrEntry);

                            FSLogger.ErrorC($"Add MBR Activity: {FSLogger.GetEnumName(tmpSource)}/{FSLogger.GetEnumName(info.activityIndex)} - {FSLogger.GetEnumName(info.activityMode)} - {mbrEntry.ActivityName}");
                            FSLogger.ErrorC($"Add MBR Activity: => {FSLogger.GetEnumName(info.firstDeviceType)}, {FSLogger.GetEnumName(info.secondDeviceType)}");
                        }
                    }

                    // The swap is a single reference assignment under the same lock Get uses.
                    lock (autolock)
                    {
                        cache = tmp_cache;
                    }

                    // Runs after the swap and outside autolock; Save reads the new map back under
                    // its own lock.
                    Save();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        private void sm_Load()
        {
            using (var check = new CheckTime($"{nameof(MbrCache)}.Load"))
            {   
                // Set when the file cannot be read, does not parse, or has no data. The rebuild
                // runs after the try block, so a failure there is handled by m_Build's own
                // handler.
                bool reset = false;
                try
                {
                    string jsonString;
                    lock (filelock)
                    {
                        using (FSStreamReader reader = new FSStreamReader(DB.PATH_DATA + MBR_CACHE_FILE))
                        {
                            jsonString = reader.ReadToEnd();
                        }
                    }
                    // This local named cache shadows the field, which is why the assignment below
                    // uses this.cache.
                    MbrCacheFile cache = JsonMap.Deserialize<MbrCacheFile>(jsonString);
                    if (cache == null || cache.data == null)
                    {
                        FSLogger.ErrorC("Invalid cache data. => rebuild cache.");
                        reset = true;
                    }
                    else
                    {
                        foreach (KeyValuePair<SourceType, List<MbrCacheEntry>> cacheEntry in cache.data)
                        {
                            FSLogger.DebugC($"Loaded Entry : {FSLogger.GetEnumName(cacheEntry.Key)}");
                        }

                        lock (autolock)
                        {
                            this.cache = cache.data;
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't read mbr cache file. Exception:" + e.Message);
                    reset = true;
                }

                if (reset)
                {
                    m_Build();
                }
            }
        }

        /// <summary>
        /// Takes the map reference under autolock, then writes under filelock, so the two locks are
        /// never held together. A write failure is only logged, and the in-memory cache stays as it
        /// is.
        /// </summary>
        public void Save()
        {
            using (var check = new CheckTime($"{nameof(MbrCache)}.{nameof(Save)}"))
            {
                try
                {
                    MbrCacheFile data = new MbrCacheFile();
                    lock(autolock)
                    {
                        data.data = this.cache;
                    }
                    lock (filelock)
                    {
                        using (FSStreamWriter writer = new FSStreamWriter(DB.PATH_DATA + MBR_CACHE_FILE))
                        {
                            writer.WriteLine(JsonMap.Serialize(data));
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't Save mbr cache file. Exception:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns the service's activity info, or null on timeout or exception.
        /// </summary>
        private ActivityInfo GetMbrActivityInfo()
        {
            ActivityInfo tmpInfo = null;
            try
            {
                // A false result is handled as a timeout after the 5000 limit.
                bool timeout = FSTimeoutCall.Run<object>((unused) =>
                {
                    Mbr.GetActivityInfo(out tmpInfo);
                }, null, 5000);

                if (!timeout)
                {
                    FSLogger.ErrorC("Timeout MBR GetActivityInfo");
                    // Cleared so that a timed-out call never passes partial data to m_Build.
                    tmpInfo = null;
                }
            }
            catch (Exception)
            {
                FSLogger.DebugC("FAILED to get MBR Activity Info");
            }

            return tmpInfo;
        }
    }
}
