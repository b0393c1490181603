/*
 * Exposes the cached TV key operator profiles to the rest of the service and manages listeners for
 * changes in installed status. The constructor creates the JSON file cache with BuildCache and
 * OnTVKeyCacheUpdated as its callbacks, and queues signal subscription as a lazy job. It also
 * registers the cache file names with the service for files kept across a Smart Hub reset. Most
 * query methods read one cache.Data() snapshot and report false when it is null or holds no
 * profiles. Listeners are held by weak reference in listNotify, which is guarded by locking the
 * list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications;
using Tizen.TV;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class TVKeyManager : Singleton<TVKeyManager>
    {
        /// <summary>
        /// Number of bits that CovertProfileName shifts each character right by.
        /// </summary>
        private const int ONE_BYTE = 8;
        private const string CACHE_FILENAME = ".tvkeyCache";
        /// <summary>
        /// Vdb custom key for the LiveTV setting; only the values show and hide are written or
        /// acted on.
        /// </summary>
        private const string LIVETV_ENABLE = "livetv_enable";

        /// <summary>
        /// Created in the constructor, so the public methods call Data() on it directly.
        /// </summary>
        private JsonFileCache<TVKeyCacheData> cache = null;
        /// <summary>
        /// Weak references let registered listeners be collected; dead entries are pruned only in
        /// UnregisterEventHandler.
        /// </summary>
        private List<WeakReference<ITVKeyStatusListener>> listNotify = new List<WeakReference<ITVKeyStatusListener>>();
        private Tizen.TV.Security.CA.SignalSubscriber tvkeySignalSubscriber = null;

        /// <summary>
        /// Reports only the first cached profile, whether or not it is enabled, and guideLogoPath
        /// comes from its launcher logo path. All outputs stay null when false is returned.
        /// </summary>
        public bool GetTVKeyOperatorInfo(out string name, out string guideLogoPath, out string sourceLogoPath)
        {
            name = null;
            guideLogoPath = null;
            sourceLogoPath = null;

            var data = cache.Data();

            if (data == null)
            {
                FSLogger.Debug("TVKeyCacheData = null");
                return false;
            }

            if (data.profiles.Count == 0)
            {
                FSLogger.Debug("profiles is 0");
                return false;
            }

            name = data.profiles[0].name;
            guideLogoPath = data.profiles[0].launcherLogoPath;
            sourceLogoPath = data.profiles[0].sourceLogoPath;

            FSLogger.Debug("GetTVKeyOperatorInfo = %s1, %s2, %s3", (data.profiles[0].enabled ? "T" : "F"),
                            data.profiles[0].launcherLogoPath, data.profiles[0].sourceLogoPath);

            return true;
        }

        /// <summary>
        /// True as soon as one profile is enabled, meaning its TV mode had at least one service
        /// when the cache was built; an empty list gives false.
        /// </summary>
        public bool IsinstalledOperatorExist()
        {
            var data = cache.Data();
            if (data == null)
            {
                FSLogger.Debug("TVKeyCacheData is null");
                return false;
            }

            foreach (var tvKeyProf in data.profiles)
            {
                if (tvKeyProf.enabled == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares uuid by string equality against each profile in order and returns a new
        /// TVKeyProfileInfo built from the first match. When nothing matches, profile stays null.
        /// </summary>
        public bool GetTVKeyProfileData(string uuid, out TVKeyProfileInfo profile)
        {
            profile = null;

            var data = cache.Data();

            if (data == null || data.profiles.Count == 0)
            {
                FSLogger.Debug("No profile data");
                return false;
            }

            foreach (var tvKeyProf in data.profiles)
            {
                if (tvKeyProf.uuid == uuid)
                {
                    profile = new TVKeyProfileInfo(tvKeyProf);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// On success, hands back a new TVKeyCacheData constructed from the current snapshot rather
        /// than the cache's own object.
        /// </summary>
        public bool GetTVKeyProfiles(out TVKeyCacheData tvkeyCache)
        {
            tvkeyCache = null;

            var data = cache.Data();

            if (data == null || data.profiles.Count == 0)
            {
                FSLogger.Debug("No profile data");
                return false;
            }

            tvkeyCache = new TVKeyCacheData(data);
            tvkeyCache.Print("GetTVKeyProfiles");

            return true;
        }

        public bool CheckTVKeyAppSupport(TVKeyApp app)
        {
            return false;
        }

        public void LaunchTVKeyApplication(TVKeyApp app)
        {
        }

        /// <summary>
        /// There is no duplicate check, so registering the same handler twice adds two entries, and
        /// it is notified twice until unregistered.
        /// </summary>
        public void RegisterEventHandler(ITVKeyStatusListener handler)
        {
            lock (listNotify)
            {
                listNotify.Add(new WeakReference<ITVKeyStatusListener>(handler));
                FSLogger.Debug("RegisterEventHandler %s1 Total : %d1", handler?.ToString(), listNotify.Count);
            }
        }

        /// <summary>
        /// Removes every entry whose target, as read through Ext.Get, equals handler, then drops
        /// entries whose target reads as null.
        /// </summary>
        public void UnregisterEventHandler(ITVKeyStatusListener handler)
        {
            lock (listNotify)
            {
                listNotify.RemoveAll(item => Ext.Get(item) == handler);
                listNotify.RemoveAll(item => Ext.Get(item) == null);
                FSLogger.Debug("UnregisterEventHandler %s1 Total : %d1", handler?.ToString(), listNotify.Count);
            }
        }

        /// <summary>
        /// Returns true for the first profile whose tvMode equals the given one, whether or not
        /// that profile is enabled.
        /// </summary>
        public bool IsTVKeyTvMode(Broadcast.TVService.Types.TvMode tvMode)
        {
            var data = cache.Data();

            if (data == null || data.profiles.Count == 0)
            {
                FSLogger.Debug("No profile data");
                return false;
            }

            foreach (var prof in data.profiles)
            {
                if (prof.tvMode == tvMode)
                {
                    var antennaModeName = FSLogger.GetEnumName(tvMode.antennaMode);
                    var serviceModeName = FSLogger.GetEnumName(tvMode.serviceMode);
                    FSLogger.Info("%s1,%s2 is tvkey tvmode (profile id: %s3)",
                        antennaModeName, serviceModeName, prof.uuid);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Other keys and other values are ignored without any log. An accepted value is stored in
        /// Vdb, then a cache update is requested so BuildCache rereads LiveTVEnable from it.
        /// </summary>
        public void SetTVKeyOption(string key, string value)
        {
            if (key == LIVETV_ENABLE)
            {
                if (value == "show" || value == "hide")
                {
                    Vdb.Instance.SetCustomKey(key, value);

                    cache?.UpdateCacheAsync();
                }
            }
        }

        internal bool CheckTVKeyChannelList(Broadcast.TVService.Types.TvMode tvMode)
        {
            if (tvMode == null)
            {
                FSLogger.Error("tvMode is null");
                return false;
            }

            // Any of the four PVR service modes counts as a TV key channel list without consulting
            // the cache, while other modes depend on IsTVKeyTvMode. For example,
            // ServiceModePvrPlayback gives true even with no profiles cached.
            switch (tvMode.serviceMode)
            {
                case Broadcast.TVService.Types.ServiceMode.ServiceModePvr:
                case Broadcast.TVService.Types.ServiceMode.ServiceModePvrRecording:
                case Broadcast.TVService.Types.ServiceMode.ServiceModePvrPlayback:
                case Broadcast.TVService.Types.ServiceMode.ServiceModePvrTimeshift:
                    return true;
            }

            return IsTVKeyTvMode(tvMode);
        }

        private TVKeyManager()
        {
            // Signal subscription is not done here but later, by the job registered with
            // FSLazyThread.
            cache = new JsonFileCache<TVKeyCacheData>(CACHE_FILENAME, BuildCache, OnTVKeyCacheUpdated);
            FSLazyThread.RegisterJob(RegisterTVKeyStatusEvent, "TVKeyManager.ctor");

            // The file names are handed over only if that service is ready at construction time.
            // It receives ".tvkeyCache.1" under key "0" and ".tvkeyCache.2" under key "1".
            if (Singleton<ServiceManager>.Instance.IsServiceReady(ServiceClass.NO_DELETE_ON_SMARTHUB_RESET))
            {
                Dictionary<string, string> param = new Dictionary<string, string>()
                {
                    { "0", CACHE_FILENAME + ".1" },
                    { "1", CACHE_FILENAME + ".2" }
                };
                Singleton<ServiceManager>.Instance.InvokeService(ServiceClass.NO_DELETE_ON_SMARTHUB_RESET, param);
            }

        }

        ~TVKeyManager()
        {
            cache = null;
            tvkeySignalSubscriber = null;
        }
    }
}
