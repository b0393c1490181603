/*
 * Sends every request to CoSS. It passes each request's end, and each framework change CoSS
 * raises, to the listener while that listener is still alive. Requests return at once with their
 * Request, and the outcome arrives later in OnRequestDone or through GetResponseInfo. Construction
 * subscribes to the static CoSS event, and only Dispose undoes that.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing.Cache;
using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// The resolver of Standalone mode: each call goes to CoSS in this process. The listener is held weakly and hears
    /// a request's end on the worker thread that ran it.
    /// </summary>
    internal class ContentResolverStandalone : IContentResolver
    {
        private const string TAG = "[CoSS] ";

        private WeakReference<IContentResolverListener> contentResolverListener = null;
        private UserConfigurationInfo userInfo = null;

        public ContentResolverStandalone(IContentResolverListener listener, UserConfigurationInfo userConfigurationInfo)
        {
            FSLogger.Info(TAG);
            contentResolverListener = new WeakReference<IContentResolverListener>(listener);
            // The static event holds a reference to this resolver, so it stays alive and hears
            // changes until Dispose unsubscribes.
            CoSS.FrameworkChanged += OnFrameworkChanged;
            if (userConfigurationInfo != null)
            {
                SetUserConfigurationInfo(userConfigurationInfo);
            }
        }

        public void GetContentSharingFrameworkInfo(out ContentSharingFrameworkInfo cossInfo)
        {
            cossInfo = CoSS.GetContentSharingFrameworkInfo();
        }

        public void GetContentProviderInfo(out ContentProviderInfo cpInfo)
        {
            // Throws when this app has no provider folder with content.db.
            cpInfo = CoSS.GetContentProviderInfo(PackageInfo.AppID);
        }

        /// <summary>The user's cache mode and size are set once (CacheManager).</summary>
        public void SetUserConfigurationInfo(UserConfigurationInfo configurationInfo)
        {
            CacheManager.GetInstance(true, configurationInfo.CacheMode, configurationInfo.CacheSize);
            // userInfo is set only after the CacheManager call returns, so if that call throws,
            // the old value stays.
            userInfo = configurationInfo;
        }

        /// <summary>
        /// Each call queues its request with OnRequestDone as the done callback.
        /// </summary>
        public Request Insert(SqlInsert sql) => CoSS.Execute(RequestType.Insert, sql, OnRequestDone);

        public Request Query(SqlQuery sql) => CoSS.Execute(RequestType.Query, sql, OnRequestDone);

        public Request Update(SqlUpdate sql) => CoSS.Execute(RequestType.Update, sql, OnRequestDone);

        public Request Delete(SqlDelete sql) => CoSS.Execute(RequestType.Delete, sql, OnRequestDone);

        public Request Refresh(SqlRefresh sql) => CoSS.Execute(RequestType.Refresh, sql, OnRequestDone);

        public Request CopyTo(SqlCopyTo sql) => CoSS.Execute(RequestType.CopyTo, sql, OnRequestDone);

        public void GetResponseInfo(Request request, out ResponseInfo responseInfo)
        {
            responseInfo = CoSS.GetResponseInfo(request);
        }

        public void CancelRequest(List<Request> requestList = null)
        {
            CoSS.Cancel(requestList);
        }

        public void Dispose()
        {
            CoSS.FrameworkChanged -= OnFrameworkChanged;
            // Requests still queued keep running after Dispose, but their ends reach no listener.
            contentResolverListener = null;
        }

        /// <summary>A failed request's response goes to the ResponsePool before the listener hears it.</summary>
        private void OnRequestDone(RequestDoneEventArgs args)
        {
            FSLogger.Info(TAG + $"REQFLOW[{args.RequestID}] - End, Result : {args.Result}]");
            // Result is false for failed and for cancelled requests, so both kinds are added to
            // the ResponsePool.
            if (args.Result == false)
            {
                Singleton<ResponsePool>.GetInstance().Add(args.RequestID, args.ResponseInfo);
            }
            IContentResolverListener listener = null;
            // TryGetTarget leaves listener null once the listener has been collected, and the
            // reference itself is null after Dispose; either way nothing is called.
            contentResolverListener?.TryGetTarget(out listener);
            listener?.OnRequestDone(args);
        }

        private void OnFrameworkChanged(ContentSharingFrameworkInfo info)
        {
            IContentResolverListener listener = null;
            contentResolverListener?.TryGetTarget(out listener);
            listener?.OnContentSharingFrameworkChanged();
        }
    }
}
