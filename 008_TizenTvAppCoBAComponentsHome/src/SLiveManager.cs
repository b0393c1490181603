/*
 * Keeps a cache of broadband live channel data and passes Hybridcast channel events on to
 * registered listeners. The singleton constructor builds the cache with a callback and subscribes
 * to two channel events, and the finalizer unsubscribes them. An availability change makes the
 * cache resync, and the cache callback then sends the event out. An info change is forwarded
 * directly with its first parameter. Each listener is called through FSEventManager at mid
 * priority, and channel and logo lookups read from the cache before using the thumbnail API.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail;
using Tizen.TV.Broadcast.Hybridcast.Thumbnail.Data;
using Tizen.TV.Broadcast.Hybridcast; // for hybridcast events
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /*
     * SLiveManager is a manager for Broadband Service information
     */
    public class SLiveEventArgs : EventArgs
    {
        public HybridcastEvent EventName;
        /// <summary>
        /// Stays -1 for events that come from the cache callback, because NotifySLiveUpdate is then
        /// called without a parameter.
        /// </summary>
        public int param1 = -1;
    }


    public sealed class SLiveManager : Singleton<SLiveManager>, IHybridcastEventListener
    {
        /// <summary>
        /// Holds listeners weakly, so registering does not keep them alive. The list also serves as
        /// the lock for every access. Collected entries are skipped when notifying and removed only
        /// by UnregisterEventHandler.
        /// </summary>
        private List<WeakReference<ISLiveEventListener>> listSLiveEventNotify = new List<WeakReference<ISLiveEventListener>>();

        private SLiveCacheLive LiveChannelCache = null;

        private SLiveManager()
        {
            // The cache is created before the subscriptions below, so it already exists when the
            // first event reaches OnHybridcastEvent.
            LiveChannelCache = new SLiveCacheLive(OnSLiveCacheUpdated);
            HybridcastEventSubscriber.GetInstance().Subscribe(HybridcastEvent.SLiveChannelAvailableChanged, this);
            HybridcastEventSubscriber.GetInstance().Subscribe(HybridcastEvent.SLiveChannelInfoChanged, this);
            FSLogger.DebugC("SLiveManager CREATED");
        }

        ~SLiveManager()
        {
            // Removes the same two subscriptions that the constructor added.
            HybridcastEventSubscriber.GetInstance().Unsubscribe(HybridcastEvent.SLiveChannelAvailableChanged, this);
            HybridcastEventSubscriber.GetInstance().Unsubscribe(HybridcastEvent.SLiveChannelInfoChanged, this);

            FSLogger.DebugC("SLiveManager DESTORYED");
        }

        public void OnHybridcastEvent(HybridcastEventArgs args)
        {
            // param2 and param3 are only logged below; only param1 is passed on to listeners.
            OnHybridcastEvent(args.EventName, args.param1, args.param2, args.param3);
        }

        private void OnHybridcastEvent(HybridcastEvent eventName, int param1, int param2, int param3)
        {
            FSLogger.ErrorC("Event Received [EVENT] %s1, param1: %d1, param2: %d2, param3: %d3", param1, param2, param3, FSLogger.GetEnumName(eventName));
            switch (eventName)
            {
                // PlaybackStatusChange is accepted but ignored, and any event not listed here also
                // does nothing.
                case HybridcastEvent.PlaybackStatusChange:
                    break;
                case HybridcastEvent.SLiveChannelAvailableChanged:
                    {
                        // No listener is notified here. The notification comes later through
                        // OnSLiveCacheUpdated, once the cache calls back after syncing.
                        LiveChannelCache.SyncCache(); // Sync cache! when notify is received
                        break;
                    }
                case HybridcastEvent.SLiveChannelInfoChanged:
                    NotifySLiveUpdate(eventName, param1);
                    break;
            }
        }

        /// <summary>
        /// Passed to SLiveCacheLive as its update callback, so param1 keeps its default of -1.
        /// </summary>
        private void OnSLiveCacheUpdated(HybridcastEvent ev)
        {
            NotifySLiveUpdate(ev);
        }
        public void RegisterEventHandler(ISLiveEventListener handler)
        {
            lock (listSLiveEventNotify)
            {
                // There is no duplicate check. Registering the same handler twice gives two
                // notifications per event, and one UnregisterEventHandler call removes both
                // entries.
                listSLiveEventNotify.Add(new WeakReference<ISLiveEventListener>(handler));
                FSLogger.DebugC("RegisterEventHandler %s1 Total : %d1", listSLiveEventNotify.Count, handler);
            }
        }

        public void UnregisterEventHandler(ISLiveEventListener handler)
        {
            lock (listSLiveEventNotify)
            {
                // Removes every entry for this handler and also any entry whose target has already
                // been collected.
                listSLiveEventNotify.RemoveAll((WeakReference<ISLiveEventListener> item) =>
                {
                    ISLiveEventListener listener;
                    item.TryGetTarget(out listener);
                    return listener == null || listener == handler;
                });
                FSLogger.DebugC("UnregisterEventHandler %s1 Total : %d1", listSLiveEventNotify.Count, handler);
            }
        }

        private void NotifySLiveUpdate(HybridcastEvent eventName, int param1=-1)
        {
            FSLogger.DebugC("Notifying SLive Event: %s1", eventName);
            SLiveEventArgs args = new SLiveEventArgs();
            args.EventName = eventName;
            args.param1 = param1;
            // Live targets are copied out under the lock. The posting loop below then runs without
            // holding the lock and never walks the shared list while other threads change it.
            List<ISLiveEventListener> ls = new List<ISLiveEventListener>();
            lock (listSLiveEventNotify)
            {
                foreach (var ls_ref in listSLiveEventNotify)
                {
                    ISLiveEventListener cb;
                    ls_ref.TryGetTarget(out cb);
                    if (cb != null)
                    {
                        ls.Add(cb);
                    }
                }
            }

            using (new CheckTime("Notifying SLive Event"))
            {

                foreach (var listener in ls)
                {
                    // Each listener gets its own posted callback, and all of them share the same
                    // args instance.
                    FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((FSEventManager.Object o) =>
                    {
                        listener.OnSLiveEvent(args);
                    }
                    ), null, FSEventManager.Priority.Mid);
                }
            }
        }

        public List<String> GetMsoChannelList(SourceType source)
        {
            return LiveChannelCache.GetChannelList(source);
        }

        public SLiveChannelInfo GetMsoChannelInfo(SourceType source, string chKey)
        {
            return LiveChannelCache.Get(source, chKey);
        }

        /// <summary>
        /// Both outputs stay null and -1 unless the channel is cached, the thumbnail API is
        /// available and the channel has an icon URL. Exceptions are logged and swallowed, so
        /// outputs already set by RequestDownloadItem are kept.
        /// </summary>
        public void RequestMsoChannelLogo(SourceType source, string chKey, out string logoPath, out int logoDownloadID)
        {
            logoPath = null;
            logoDownloadID = -1;
            var info = GetMsoChannelInfo(source, chKey);
            if (info != null)
            {
                try
                {
                    IThumbnail thumbnailApi = null;
                    using (new CheckDeadlock("HybridcastAPIFactory.GetThumbnailAPI"))
                    {
                        thumbnailApi = HybridcastAPIFactory.GetThumbnailAPI();

                    }
                    if (thumbnailApi != null)
                    {
                        if (info.IconUrl != null)
                        {
                            DownloadStatus status;
                            using (new CheckDeadlock("RequestDownloadItem [" + info.IconUrl + "]"))
                            {
                                // The returned status is only logged. Callers must judge the
                                // result from logoPath and logoDownloadID.
                                status = thumbnailApi.RequestDownloadItem(info.IconUrl, DownloadLocation.Preload, out logoDownloadID, out logoPath);
                                FSLogger.InfoC("RequestDownloadItem [%s1] %s2, %d1, %s3", chKey, status, logoDownloadID, logoPath);
                            }

                            // An empty path becomes null, so callers need to check only for null.
                            // The download ID can later be passed to GetMsoChannelLogo to fetch
                            // the path.
                            if (String.IsNullOrEmpty(logoPath))
                            {
                                logoPath = null;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("Can't retrieve logo path %s1: %s2", chKey, e.Message);
                }
            }
        }

        /// <summary>
        /// Looks up a download by an ID from RequestMsoChannelLogo. logoPath stays null if the API
        /// is missing or any exception occurs.
        /// </summary>
        public void GetMsoChannelLogo(int downloadID, out string logoPath)

        {
            logoPath = null;
            try
            {
                IThumbnail thumbnailApi = null;
                using (new CheckDeadlock("HybridcastAPIFactory.GetThumbnailAPI"))
                {
                    thumbnailApi = HybridcastAPIFactory.GetThumbnailAPI();
                    if (thumbnailApi == null)
                    {
                        FSLogger.ErrorC("Failed to get Thumbnail API.");
                        logoPath = null;
                        // Returning inside the using block still disposes the CheckDeadlock.
                        return;
                    }
                }
                using (new CheckDeadlock($"GetDownloadedItem[{downloadID}]"))
                {
                    DownloadStatus status = thumbnailApi.GetDownloadedItem(downloadID, out logoPath);
                    FSLogger.InfoC("GetDownloadedItem [%d1] %s1, %s2", downloadID, status, logoPath);
                }

                // As in RequestMsoChannelLogo, an empty path is reported as null, and the download
                // status is only logged.
                if (String.IsNullOrEmpty(logoPath))
                {
                    logoPath = null;
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't retrieve logo path %d1: %s1", downloadID, e.Message);
            }
        }
    }
}
