/*
 * Client-side resolver that forwards each content operation over IPC to the CoSS service
 * application and relays the service's pushed messages to an IContentResolverListener. The
 * constructor connects a Proxy. Once OnConnected fires, an IPC listener is registered, and
 * incoming bundles are routed by message type to handlers that fill the shared ResponsePool,
 * refresh the cached framework info, or notify the listener on a worker task. Synchronous calls
 * wrap their arguments in a Bundle, call SendSync, and turn a serialized exception in the reply
 * into a thrown one. The listener is held weakly.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.CustomIPC;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Proxy;
using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    internal class ContentResolverService : IContentResolver, IDisposable
    {
        private const string TAG = "[CoSS] ";

        /// <summary>
        /// Owned IPC channel to the service. It is created and connected in the constructor, then
        /// disposed and set to null in Dispose, after which calls through it fail.
        /// </summary>
        private Proxy proxy;
        /// <summary>
        /// Set on Connected and cleared on Disconnected; a Rejected connection leaves it unchanged.
        /// </summary>
        private bool connected = false;
        /// <summary>
        /// Held weakly so this resolver does not keep the listener alive; each notification uses
        /// TryGetTarget and skips a collected listener. Set to null on explicit Dispose, which
        /// makes the Process methods return early.
        /// </summary>
        private WeakReference<IContentResolverListener> contentResolverListener = null;
        /// <summary>
        /// Random GUID made per instance; in this class it only labels the Dispose log line.
        /// </summary>
        private string sessionID = null;
        private UserConfigurationInfo userInfo = null;
        /// <summary>
        /// Cached framework info shared by GetContentSharingFrameworkInfo and
        /// ProcessContentSharingFrameworkEvent; it is read and written only under autolock.
        /// </summary>
        private ContentSharingFrameworkInfo cossInfo = null;
        private object autolock = null;

        public ContentResolverService(IContentResolverListener listener, UserConfigurationInfo userConfigurationInfo)
        {
            FSLogger.Info(TAG);
            autolock = new object();
            contentResolverListener = new WeakReference<IContentResolverListener>(listener);

            /// IPC Init & Connect
            proxy = new Proxy(Globals.COSS_SERVICE_APPID, Globals.IPC_PORT);
            // Handlers are attached before Connect so that a callback raised during or right after
            // connecting reaches them.
            proxy.Connected += OnConnected;
            proxy.Disconnected += OnDisconnected;
            proxy.Rejected += OnRejected;
            proxy.Connect();

            /// Get SessionID
            sessionID = Guid.NewGuid().ToString();

            /// Set User Configuration Info
            if (userConfigurationInfo != null)
            {
                // A non-null configuration is refused here; in Service mode configuration is sent
                // separately through SetUserConfigurationInfo.
                throw new ArgumentException("Service Mode doesn't support creating ContentResolver w/ UserConfigurationInfo!");
            }
        }

        private void OnConnected(object sender, EventArgs e)
        {
            FSLogger.Info(TAG);
            connected = true;
            // Runs on every Connected callback, so each reconnect registers a fresh listener with
            // a new id before the listener is told the connection is up.
            RegisterListener();
            ContentProviderEventArgs args = new ContentProviderEventArgs();
            args.EventType = ContentProviderEventType.Connected;
            ProcessContentProviderEventArgs(args);
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            FSLogger.Info(TAG);
            connected = false;
            ContentProviderEventArgs args = new ContentProviderEventArgs();
            args.EventType = ContentProviderEventType.NotConnected;
            ProcessContentProviderEventArgs(args);
        }

        private void OnRejected(object sender, EventArgs e)
        {
            FSLogger.Info(TAG);
            ContentProviderEventArgs args = new ContentProviderEventArgs();
            // Unlike OnDisconnected, this reports NotConnected without touching the connected
            // flag.
            args.EventType = ContentProviderEventType.NotConnected;
            ProcessContentProviderEventArgs(args);
        }

        public void GetContentSharingFrameworkInfo(out ContentSharingFrameworkInfo cossInfo)
        {
            // Fast path that returns the cached object. The lock is released before the IPC call,
            // so two concurrent first callers may both query the service, and the later result
            // replaces the earlier cache entry.
            lock (autolock) {
                if (this.cossInfo != null) {
                    // The same instance is handed out on every call, and
                    // ProcessContentSharingFrameworkEvent later updates its Version and
                    // AllContentProviders in place, so callers holding it see those changes.
                    cossInfo = this.cossInfo;
                    return;
                }
            }
            try
            {
                cossInfo = new ContentSharingFrameworkInfo();
                using (Bundle outBundle = proxy.SendSync("GetContentSharingFrameworkInfo", null))
                {
                    // Throws first if the service reported an exception, so nothing is cached on
                    // failure.
                    TryCheckException(outBundle);

                    string allContentProvidersInfo;
                    outBundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_MESSAGE, out allContentProvidersInfo);
                    cossInfo.AllContentProviders = Serializer.Deserialize<List<ContentProviderInfo>>(allContentProvidersInfo);

                    string version;
                    outBundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_VERSION, out version);
                    cossInfo.Version = version;
                }

                lock (autolock) {
                    this.cossInfo = cossInfo;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(TAG + $"Exception: {ex}");
                cossInfo = null;
                throw ex;
            }
        }

        public void GetContentProviderInfo(out ContentProviderInfo cpInfo)
        {
            try
            {
                using (Bundle outBundle = proxy.SendSync("GetContentProviderInfo", null))
                {
                    TryCheckException(outBundle);

                    string allContentProvidersInfo;
                    outBundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_MESSAGE, out allContentProvidersInfo);
                    // Unlike the framework info, provider info is fetched from the service on
                    // every call and never cached.
                    cpInfo = Serializer.Deserialize<ContentProviderInfo>(allContentProvidersInfo);
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(TAG + $"Exception: {ex}");
                cpInfo = null;
                throw ex;
            }
        }

        public void SetUserConfigurationInfo(UserConfigurationInfo configurationInfo)
        {
            try
            {
                using (Bundle inBundle = new Bundle())
                {
                    // The configuration travels as a serialized string under the request-data key.
                    inBundle.AddItem(Globals.RequestKey.COSS_RESERVED_DATA, Serializer.Serialize(configurationInfo));

                    using (Bundle outBundle = proxy.SendSync("SetUserConfigurationInfo", inBundle))
                    {
                        TryCheckException(outBundle);
                    }
                }

                // userInfo is updated only after the service accepted the configuration, that is,
                // when TryCheckException did not throw.
                userInfo = configurationInfo;
            }
            catch (Exception ex)
            {
                FSLogger.Error(TAG + $"Exception: {ex}");
                throw ex;
            }
        }

        public Request Insert(SqlInsert sql)
        {
            // Each SQL wrapper is serialized and sent under its RequestType name. For example,
            // Query goes out as function "Query" and returns the Request deserialized from the
            // reply.
            return SendRequest(RequestType.Insert.ToString(), Serializer.Serialize(sql));
        }

        public Request Query(SqlQuery sql)
        {
            return SendRequest(RequestType.Query.ToString(), Serializer.Serialize(sql));
        }

        public Request Update(SqlUpdate sql)
        {
            return SendRequest(RequestType.Update.ToString(), Serializer.Serialize(sql));
        }

        public Request Delete(SqlDelete sql)
        {
            return SendRequest(RequestType.Delete.ToString(), Serializer.Serialize(sql));
        }

        public Request Refresh(SqlRefresh sql)
        {
            return SendRequest(RequestType.Refresh.ToString(), Serializer.Serialize(sql));
        }

        public Request CopyTo(SqlCopyTo sql)
        {
            return SendRequest(RequestType.CopyTo.ToString(), Serializer.Serialize(sql));
        }

        /// <summary>
        /// Shared path for the six SQL operations. sqlData goes under the request-data key, and the
        /// reply's request-id entry is deserialized into the returned Request, the handle callers
        /// pass to GetResponseInfo and CancelRequest.
        /// </summary>
        private Request SendRequest(string functionID, string sqlData)
        {
            try
            {
                using (Bundle inBundle = new Bundle())
                {
                    inBundle.AddItem(Globals.RequestKey.COSS_RESERVED_DATA, sqlData);

                    using (Bundle outBundle = proxy.SendSync(functionID, inBundle))
                    {
                        TryCheckException(outBundle);

                        string requestInfo;
                        outBundle.TryGetItem(Globals.RequestKey.COSS_RESERVED_REQUEST_ID, out requestInfo);
                        return Serializer.Deserialize<Request>(requestInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Key roles are swapped relative to SendRequest: the request goes under the request-id key
        /// and the answer is read from the data key. The reply is not passed through
        /// TryCheckException.
        /// </summary>
        public void GetResponseInfo(Request request, out ResponseInfo responseInfo)
        {
            try
            {
                using (Bundle inBundle = new Bundle())
                {
                    inBundle.AddItem(Globals.RequestKey.COSS_RESERVED_REQUEST_ID, Serializer.Serialize(request));

                    using (Bundle outBundle = proxy.SendSync("GetResponseInfo", inBundle))
                    {
                        string info;
                        outBundle.TryGetItem(Globals.RequestKey.COSS_RESERVED_DATA, out info);
                        responseInfo = Serializer.Deserialize<ResponseInfo>(info);
                    }
                }
            }
            catch (Exception ex)
            {
                responseInfo = null;
                throw ex;
            }
        }

        /// <summary>
        /// Sent with SendAsync, so this returns without waiting for or checking a reply. With a
        /// null list no bundle is built and null is passed as the payload.
        /// </summary>
        public void CancelRequest(List<Request> requestList = null)
        {
            try
            {
                Bundle inBundle = null;
                if (requestList != null)
                {
                    inBundle = new Bundle();
                    inBundle.AddItem(Globals.RequestKey.COSS_RESERVED_REQUEST_ID, Serializer.Serialize(requestList));
                }

                proxy.SendAsync(RequestType.CancelRequest.ToString(), inBundle);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region [Dispose Pattern]
        #region - Properties & Fields -

        private bool disposedValue = false;

        #endregion // [Properties & Fields

        #region - Methods -
        /// <summary>
        /// disposedValue makes repeated calls do nothing beyond logging. The listener reference is
        /// dropped only on an explicit Dispose, while the proxy is released on both the explicit
        /// path and the finalizer path.
        /// </summary>
        private void Dispose(bool disposing)
        {
            FSLogger.Info(TAG + $"Dispose -> [{sessionID}]");
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.contentResolverListener = null;
                }

                if (this.proxy != null)
                {
                    proxy.Dispose();
                    proxy = null;
                }
                disposedValue = true;
            }
        }

        ~ContentResolverService()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // The finalizer is suppressed because the proxy has already been released.
            GC.SuppressFinalize(this);
        }
        #endregion // [Methods]
        #endregion // [Dispose Pattern]

        #region [Internal Methods]
        private void RegisterListener()
        {
            // A new IPCListener is made per connection; the GUID suffix keeps the ListenerId
            // distinct across reconnects.
            IPCListener ipcListener = new IPCListener(false);
            ipcListener.Received += new IPCListener.Callback(OnContentResolverEvent);
            ipcListener.ListenerId = nameof(OnContentResolverEvent) + Guid.NewGuid().ToString();

            try
            {
                proxy.RegisterListener(ipcListener);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Process message by MessageType & EventType
        /// </summary>
        /// <param name="message"></param>
        private void OnContentResolverEvent(Bundle message)
        {
            string messageType;
            message.TryGetItem(Globals.MessageKey.COSS_RESERVED_MESSAGETYPE, out messageType);
            FSLogger.Info(TAG + $"MessageTyp:[{messageType}]");
            // Routes on the message-type string; unknown or missing types are ignored.
            switch (messageType)
            {
                case "Request":
                    ProcessRequestMessage(message);
                    break;
                case "ContentProviderEvent":
                    ProcessContentProviderEvent(message);
                    break;
                case "ResponseInfo":
                    ProcessResponseInfoMessage(message);
                    break;
                case "ContentSharingFrameworkEvent":
                    ProcessContentSharingFrameworkEvent(message);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Process Request message
        /// </summary>
        /// <param name="bundle"></param>
        private void ProcessRequestMessage(Bundle bundle)
        {
            // After Dispose the listener reference is null, so late messages are dropped here.
            if (this.contentResolverListener == null)
            {
                FSLogger.Info(TAG+"contentResolverListener is null");
                return;
            }

            RequestDoneEventArgs args = new RequestDoneEventArgs();
            try
            {
                string message;
                bundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_MESSAGE, out message);
                // A malformed or missing payload is logged and the message is dropped without
                // notifying the listener.
                args = Serializer.Deserialize<RequestDoneEventArgs>(message);
                FSLogger.Info(TAG+"Message in string");
            } catch(Exception ex) {
                FSLogger.Error(TAG+$"Exception : {ex}");
                return;
            }
            FSLogger.Info(TAG + $"REQFLOW[{args.RequestID}] - End, Result : {args.Result}]");

            // A failed request's ResponseInfo is stored in the shared ResponsePool under its
            // RequestID before the task is queued, so it is in place when OnRequestDone runs.
            if (args.Result == false)
            {
                Singleton<ResponsePool>.GetInstance().Add(args.RequestID, args.ResponseInfo);
            }

            // The listener is invoked through FSParallelThread.Task rather than inline. The field
            // is re-checked inside the task because Dispose may have set it to null by the time
            // the task runs.
            FSParallelThread.Task(((Object o) =>
            {
                if (contentResolverListener != null)
                {
                    IContentResolverListener listener;
                    contentResolverListener.TryGetTarget(out listener);
                    if (listener == null) return null;
                    listener.OnRequestDone(args);
                }
                return null;
            }), null);
        }

        /// <summary>
        /// Process ContentProviderEvent with message
        /// </summary>
        /// <param name="bundle"></param>
        private void ProcessContentProviderEvent(Bundle bundle)
        {
            ContentProviderEventArgs args = new ContentProviderEventArgs();
            try
            {
                string message;
                bundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_MESSAGE, out message);
                // Events pushed by the service arrive serialized under the message key and then
                // take the same delivery path as the locally raised Connected and NotConnected
                // events.
                args = Serializer.Deserialize<ContentProviderEventArgs>(message);
                FSLogger.Info(TAG + "Message in string");
            }
            catch (Exception ex)
            {
                FSLogger.Error(TAG + $"Exception : {ex}");
                return;
            }
            ProcessContentProviderEventArgs(args);
        }

        /// <summary>
        /// Process ContentProviderEventArgs
        /// </summary>
        /// <param name="args"></param>
        private void ProcessContentProviderEventArgs(ContentProviderEventArgs args)
        {
            if (this.contentResolverListener == null)
            {
                FSLogger.Info(TAG+"contentResolverListener is null");
                return;
            }
            
            FSParallelThread.Task(((Object o) =>
            {
                if (contentResolverListener != null)
                {
                    IContentResolverListener listener;
                    contentResolverListener.TryGetTarget(out listener);
                    if (listener == null) return null;
                    listener.OnContentProviderChanged(args);
                }
                return null;
            }), null);
        }

        /// <summary>
        /// Process ResponseInfo Message, responseInfos won't have more than 1 now.
        /// </summary>
        /// <param name="bundle"></param>
        private void ProcessResponseInfoMessage(Bundle bundle)
        {
            string requestID, responses;
            bundle.TryGetItem(Globals.RequestKey.COSS_RESERVED_REQUEST_ID, out requestID);
            bundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_MESSAGE, out responses);
            FSLogger.Info(TAG + $"RequestID:[{requestID}] ResponseInfo:[{responses}]");

            // Both the request id and the serialized info must be present; otherwise nothing is
            // stored.
            if (String.IsNullOrEmpty(requestID) || String.IsNullOrEmpty(responses))
            {
                FSLogger.Info(TAG + "No requestID or info");
                return;
            }

            try
            {
                ResponseInfo responseInfo = Serializer.Deserialize<ResponseInfo>(responses);
                // Stored under the request id string taken from the bundle, in the same pool that
                // ProcessRequestMessage fills for failed results.
                Singleton<ResponsePool>.GetInstance().Add(requestID, responseInfo);
            }
            catch (Exception ex)
            {
                FSLogger.Error(TAG + $"Exception : {ex}");
            }
        }

        /// <summary>
        /// Process ContentSharingFrameworkEvents
        /// </summary>
        /// <param name="bundle"></param>
        private void ProcessContentSharingFrameworkEvent(Bundle bundle)
        {
            string eventType;
            bundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_EVENTTYPE, out eventType);
            FSLogger.Info(TAG + $"EventType:[{eventType}]");

            // Only AllContentProviderInfo is handled; other event types are ignored.
            switch (eventType)
            {
                case "AllContentProviderInfo":
                    {
                        List<ContentProviderInfo> cpInfoList = null;
                        string version = null;
                        try
                        {
                            string message;
                            bundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_MESSAGE, out message);
                            cpInfoList = Serializer.Deserialize<List<ContentProviderInfo>>(message);
                            FSLogger.Info(TAG + "Message in string");

                            bundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_VERSION, out version);
                        }
                        catch(Exception ex)
                        {
                            FSLogger.Error(TAG + $"Exception : {ex}");
                            // On a deserialization failure the cache is left as it was and the
                            // listener is not notified.
                            break;
                        }
                        FSLogger.Info(TAG + $"CoSS Version: [{version}]");
                        foreach(var cpInfo in cpInfoList)
                        {
                            FSLogger.Info(TAG+$"READ - ID:{cpInfo.ID}|Name:{cpInfo.Name}|BasePath:{cpInfo.BasePath}|Description:{cpInfo.Description}");
                        }
                        // Creates the cache if no caller has fetched it yet; otherwise overwrites
                        // the fields of the existing object that earlier callers already hold.
                        lock (autolock) {
                            if (this.cossInfo == null) {
                                this.cossInfo = new ContentSharingFrameworkInfo();
                            }
                            this.cossInfo.Version = version;
                            this.cossInfo.AllContentProviders = cpInfoList;
                        }
                        FSParallelThread.Task(((Object o) =>
                        {
                            if (contentResolverListener != null)
                            {
                                IContentResolverListener listener;
                                contentResolverListener.TryGetTarget(out listener);
                                if (listener == null) return null;
                                // The notification carries no data; a later
                                // GetContentSharingFrameworkInfo returns the refreshed cache
                                // without an IPC call.
                                listener.OnContentSharingFrameworkChanged();
                            }
                            return null;
                        }), null);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Try Check Exception in the Bundle
        /// </summary>
        /// <param name="bundle"></param>
        private void TryCheckException(Bundle bundle)
        {
            string message;
            bundle.TryGetItem(Globals.MessageKey.COSS_RESERVED_EXCEPTION, out message);
            // The service reports a failure as a serialized System.Exception under the exception
            // key. An empty or missing entry means success; otherwise the deserialized exception
            // is thrown here and reaches the caller through its catch-and-rethrow.
            if (!String.IsNullOrEmpty(message))
            {
                throw Serializer.Deserialize<global::System.Exception>(message);
            }
        }
        #endregion [Internal Methods]
    }
}
