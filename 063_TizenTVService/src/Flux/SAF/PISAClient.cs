/*
 * Keeps one static IPC connection to a local PISA service and sends JSON requests over it as
 * bundles, matching each reply to its request. init and every send call TryConnect under a shared
 * lock, which rebuilds the proxy and waits for the opened event (signalled through
 * OnInitCallback), retrying a few times. SendSync tags a request with a session id and blocks on a
 * per-session event until OnMessageCallback stores the reply; SendAsync stores a callback under
 * that id instead. Replies without a Sync or Async id go to callbacks registered by name through
 * SetCallback, and run as tasks on either the default scheduler or the one given to SetScheduler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Log = Tizen.Log;
using TaskScheduler = System.Threading.Tasks.TaskScheduler;
using Tizen.TV.Service.Pisa.IPC;

namespace Tizen.TV.Service.Flux.SAF
{
    internal class PISAClient
    {
        /// <summary>
        /// The values sit above bit 23 so they never overlap the counter and random bits packed in
        /// by GetUniqueId, and OnMessageCallback can test them with a mask.
        /// </summary>
        private enum MessageType : uint
        {
            Sync = 0x1 << 24,
            Async = 0x2 << 24,
        }

        /// <summary>
        /// Public and settable from outside; nothing in this class assigns it, and OnInitCallback
        /// hands the version to the init callback as JSON instead.
        /// </summary>
        public static string SealayerVersion = "";

        /// <summary>
        /// Replaced on every InitInternal call and cleared by Destroy; reads and writes of it go
        /// through ThisLock, except in the send paths and the proxy callbacks.
        /// </summary>
        private static PisaIPCProxy Proxy = null;
        /// <summary>
        /// Passed to SetConnect as this client's name; init falls back to the current tick count
        /// when no app id is given.
        /// </summary>
        private static string CallerClassName = "";
        private static readonly object ThisLock = new object();
        /// <summary>
        /// Only changed through Interlocked.Increment, so concurrent senders each get a distinct
        /// counter value before GetUniqueId masks it to 16 bits.
        /// </summary>
        private static int SessionCounter = 0;
        /// <summary>
        /// Reset before each connect attempt and set by OnInitCallback when the proxy reports it
        /// has opened, which ends the wait loop in TryConnect.
        /// </summary>
        private static readonly AutoResetEvent TryConnected = new AutoResetEvent(false);
        /// <summary>
        /// Keyed by callback name; SendDataToMainThread looks replies up here by the string form of
        /// their "id" field, and OnInitCallback looks up "SetSealInitCallback".
        /// </summary>
        private static readonly ConcurrentDictionary<string, SAFAPIWebsocketConnection.ReceiveDelegate> RegisteredCallback = new
            ConcurrentDictionary<string, SAFAPIWebsocketConnection.ReceiveDelegate>();
        /// <summary>
        /// Holds one callback per pending SendAsync session id; OnMessageCallback removes the entry
        /// when it dispatches, so each callback runs at most once.
        /// </summary>
        private static readonly ConcurrentDictionary<uint, SAFAPIWebsocketConnection.ReceiveDelegate> AsyncCallback = new
            ConcurrentDictionary<uint, SAFAPIWebsocketConnection.ReceiveDelegate>();
        /// <summary>
        /// Pending SendSync sessions; SendSync adds the entry before sending and removes it after
        /// the wait, whether or not a reply came.
        /// </summary>
        private static readonly ConcurrentDictionary<uint, WaitItem> SyncSession = new ConcurrentDictionary<uint, WaitItem>();
        private static TaskScheduler Scheduler = null;
        /// <summary>
        /// The port handed to Proxy.SetConnect on every (re)connect.
        /// </summary>
        private const int DsealPISAPort = 9166;
        /// <summary>
        /// Milliseconds TryConnect waits for the opened event per attempt; init can override it.
        /// </summary>
        private static int RetryPeriod = 3000;
        private static readonly int MaxRetryCount = 3;

        /// <summary>
        /// Carries a reply from the IPC callback thread to the thread blocked in SendSync: Response
        /// is written first, then Replied is set.
        /// </summary>
        private class WaitItem
        {
            public string Response = null;
            public readonly AutoResetEvent Replied = new AutoResetEvent(false);
            ~WaitItem()
            {
                this.Replied.Dispose();
            }
        }
        /// <summary>
        /// The whole connect sequence runs inside the lock, so with the defaults this call can
        /// block for up to four 3000 ms waits before returning.
        /// </summary>
        public static void init(string callerAppId, int retryPeriod = 3000)
        {
            lock (ThisLock)
            {
                CallerClassName = string.IsNullOrEmpty(callerAppId) ? DateTime.Now.Ticks.ToString() : callerAppId;
                RetryPeriod = retryPeriod;
                TryConnect();
            }
        }

        /// <summary>
        /// Drops any existing proxy and its callbacks, then builds a fresh one. Callbacks are
        /// registered before SetConnect so an opened event raised during or soon after connecting
        /// reaches OnPisaProxyOpened. Exceptions are logged and swallowed; the caller learns the
        /// outcome only through IsConnected.
        /// </summary>
        private static void InitInternal()
        {
            SAFLogger.D($"DsealPISAPort: {DsealPISAPort}, CallerClassName: {CallerClassName}");

            try
            {
                if (Proxy != null)
                {
                    Proxy.SetDisconnect();
                    UnregisterCallback();
                    Proxy = null;
                }

                Proxy = new PisaIPCProxy();
                if (Proxy == null)
                {
                    SAFLogger.E("new Proxy returned null");
                    return;
                }

                RegisterCallback();
                Proxy.SetConnect(DsealPISAPort, CallerClassName);
            }
            catch (Exception e)
            {
                SAFLogger.E($"error: {e}");
            }
            SAFLogger.D("End");
        }

        /// <summary>
        /// Entry point for the send methods, which do not hold ThisLock themselves; init already
        /// holds it and calls TryConnect directly.
        /// </summary>
        private static bool TryConnectLocked()
        {
            lock (ThisLock)
            {
                return TryConnect();
            }
        }

        /// <summary>
        /// Needs ThisLock to be held. WaitOne is evaluated before the retry check, so it always
        /// waits before giving up. Trace with MaxRetryCount 3: wait 1 fails, retry 1; wait 2 fails,
        /// retry 2; wait 3 fails, retry 3; wait 4 fails and the loop stops. That makes four connect
        /// attempts and up to four RetryPeriod waits. The final IsConnected check decides the
        /// result, not the event.
        /// </summary>
        private static bool TryConnect()
        {
            if (CheckStatusInternal())
            {
                SAFLogger.D("Already Connected");
                return true;
            }
            TryConnected.Reset();
            InitInternal();
            int retry_count = 0;
            while (!TryConnected.WaitOne(RetryPeriod) && retry_count < MaxRetryCount)
            {
                retry_count++;
                SAFLogger.E($"Didn't connect in {RetryPeriod / 1000.0f} s, retrying...{retry_count}");
                InitInternal();
            }

            if (CheckStatusInternal())
            {
                SAFLogger.D("Successfully connected");
                return true;
            }
            SAFLogger.D("Connection failed");
            return false;
        }

        private static void RegisterCallback()
        {
            SAFLogger.D("RegisterCallback");
            Proxy.RegisterUserCallback(PisaIPCProxyCallbackTypes.PISA_IPC_PROXY_OPENED, OnPisaProxyOpened, null);
            Proxy.RegisterUserCallback(PisaIPCProxyCallbackTypes.PISA_IPC_PROXY_CLOSED, OnPisaProxyClosed, null);
            Proxy.RegisterUserCallback(PisaIPCProxyCallbackTypes.PISA_IPC_PROXY_ERROR, OnPisaProxyError, null);
            Proxy.RegisterUserCallback(PisaIPCProxyCallbackTypes.PISA_IPC_PROXY_MESSAGE, OnPisaProxyMessage, null);
            Proxy.RegisterBundleCallback(OnPisaProxyBundleMessage, null);
        }

        /// <summary>
        /// Called before Proxy is replaced or cleared, so the old proxy's handlers stop feeding
        /// OnMessageCallback.
        /// </summary>
        private static void UnregisterCallback()
        {
            SAFLogger.D("UnregisterCallback");
            Proxy.UnregisterBundleCallback();
            Proxy.UnregisterUserCallback(PisaIPCProxyCallbackTypes.PISA_IPC_PROXY_MESSAGE);
            Proxy.UnregisterUserCallback(PisaIPCProxyCallbackTypes.PISA_IPC_PROXY_ERROR);
            Proxy.UnregisterUserCallback(PisaIPCProxyCallbackTypes.PISA_IPC_PROXY_CLOSED);
            Proxy.UnregisterUserCallback(PisaIPCProxyCallbackTypes.PISA_IPC_PROXY_OPENED);
        }

        /// <summary>
        /// Bundle replies carry their JSON in the "result" parameter and go through the same
        /// routing as plain string messages.
        /// </summary>
        private static void OnPisaProxyBundleMessage(PisaIPCBundle bundle, object data)
        {
            bundle.GetParamString("result", out string response);
            SAFLogger.D("response: " + response);
            OnMessageCallback(response);
        }

        private static void OnPisaProxyMessage(string response, object data)
        {
            SAFLogger.D("response: " + response);
            SAFLogger.D("data: " + data);
            OnMessageCallback(response);
        }

        /// <summary>
        /// The opened event's data object, not the response string, is what OnInitCallback passes
        /// on as the version value.
        /// </summary>
        private static void OnPisaProxyOpened(string response, object data)
        {
            SAFLogger.D("PisaClient - Opened");
            SAFLogger.D("response: " + response);
            SAFLogger.D("data: " + data);
            OnInitCallback(data);
        }

        private static void OnPisaProxyError(string response, object data)
        {
            SAFLogger.D("PisaClient - Error");
            SAFLogger.D("response: " + response);
            SAFLogger.D("data: " + data);
        }

        private static void OnPisaProxyClosed(string response, object data)
        {
            SAFLogger.D("PisaClient - Closed");
            SAFLogger.D("response: " + response);
            SAFLogger.D("data: " + data);
        }

        /// <summary>
        /// The bundle holds the target class under "Class" and the JSON request under "Req".
        /// SendBundle runs on the thread pool, and its exceptions are logged here rather than
        /// passed to the caller.
        /// </summary>
        private static async Task SendInternal(string className, string sendMessage)
        {
            SAFLogger.D("SendMessage: " + sendMessage);
            PisaIPCBundle proxyBundle = new PisaIPCBundle();
            proxyBundle.SetParamString("Class", className);
            proxyBundle.SetParamString("Req", sendMessage);

            await Task.Run(() =>
            {
                try
                {
                    Proxy.SendBundle(proxyBundle);
                }
                catch (Exception e)
                {
                    SAFLogger.E($"error: {e}");
                }
            });
            SAFLogger.D("End");
        }

        /// <summary>
        /// Only the scheduler is kept; later tasks for SetSealInitCallback and most named callbacks
        /// are started on it.
        /// </summary>
        public static void SetScheduler(TaskScheduler scheduler, Thread uiThread)
        {
            Scheduler = scheduler;
        }

        /// <summary>
        /// Set Callback
        /// </summary>
        /// <param name="callbackName">Callback name</param>
        /// <param name="cbFunc">Callback function</param>
        public static void SetCallback(string callbackName, SAFAPIWebsocketConnection.ReceiveDelegate cbFunc)
        {
            SAFLogger.D("Start, Caller: " + CallerClassName);

            // Empty names are rejected because replies with no usable id never reach a named
            // lookup.
            if (string.IsNullOrEmpty(callbackName))
            {
                SAFLogger.E("Callback name is null or empty");
                return;
            }

            try
            {
                // TryAdd does not overwrite, so registering a name a second time keeps the first
                // delegate and drops the new one silently.
                RegisteredCallback.TryAdd(callbackName, cbFunc);
                SAFLogger.D("callbackName: " + callbackName);
                SAFLogger.D($"RegisteredCallback.Count: {RegisteredCallback.Count}");
            }
            catch (Exception e)
            {
                SAFLogger.E($"error: {e}");
                return;
            }
        }

        /// <summary>
        /// Check status about SEAL init
        /// </summary>
        /// <returns>true -> success, false -> fail.</returns>
        private static bool CheckStatusInternal()
        {
            // Takes no lock, so TryConnect can call it while already holding ThisLock.
            bool result = Proxy != null && Proxy.IsConnected();
            SAFLogger.D($"CheckSealInitStatus: {result}");
            return result;
        }

        public static bool CheckSealInitStatus()
        {
            lock(ThisLock)
            {
                return CheckStatusInternal();
            }
        }

        /// <summary>
        /// Sets TryConnected first, so a waiting TryConnect wakes even if the rest of this method
        /// throws. The data object's string form is wrapped as {"sealayer_version": ...} for the
        /// registered init callback.
        /// </summary>
        private static void OnInitCallback(object obj)
        {
            try
            {
                TryConnected.Set();
                string result = obj?.ToString();
                SAFLogger.D("result: " + (result ?? "null"));
                LitJson.JsonData initData = new LitJson.JsonData
                {
                    ["sealayer_version"] = result
                };
                if (RegisteredCallback.TryGetValue("SetSealInitCallback", out SAFAPIWebsocketConnection.ReceiveDelegate myDelegate))
                {
                    SAFLogger.D("Calling SealInitCallback");

                    // Task.Factory.StartNew throws on a null scheduler, so SetScheduler has to run
                    // before the connection opens for this callback to fire; otherwise the
                    // exception is logged below.
                    _ = Task.Factory.StartNew(() => myDelegate(initData),
                        new CancellationToken(false),
                        TaskCreationOptions.PreferFairness,
                        Scheduler);
                }
                else
                {
                    SAFLogger.D("There's no SealInitCallback");
                }
            }
            catch (Exception e)
            {
                SAFLogger.E($"error: {e}");
            }
        }

        /// <summary>
        /// Tears down only a proxy that reports itself connected; an unconnected proxy stays in
        /// place, and the method still returns true.
        /// </summary>
        public static bool Destroy()
        {
            lock (ThisLock)
            {
                SAFLogger.D("Start");

                try
                {
                    if (Proxy != null && Proxy.IsConnected())
                    {
                        Proxy.SetDisconnect();
                        UnregisterCallback();
                        Proxy = null;
                    }
                }
                catch (Exception e)
                {
                    SAFLogger.E($"error: {e}");
                    return false;
                }
                SAFLogger.D("End");
                return true;
            }
        }
        /// <summary>
        /// Builds a session id with the message type in bits 24 to 25, the low 16 bits of a
        /// per-call counter in bits 8 to 23, and a random byte in bits 0 to 7. For example, a Sync
        /// id with counter 5 and random byte 10 is 0x01000000 | 0x0500 | 0x0A = 0x0100050A. The
        /// highest set bit is 25, so the id still fits in a positive int, which the (int) read in
        /// OnMessageCallback relies on.
        /// </summary>
        private static uint GetUniqueId(MessageType messageType)
        {
            // Masking to 16 bits makes the counter wrap every 65536 ids, so the random low byte is
            // what separates ids that share a wrapped counter value.
            uint seqNum = (uint)(Interlocked.Increment(ref SessionCounter) & 0xFFFF);
            uint randNum = (uint)new Random().Next(256);
            return (uint)messageType | (seqNum << 8) | randNum;
        }

        /// <summary>
        /// Returns the reply's "rsp" field as a string, or null on connection failure, timeout,
        /// exception, or a reply without "rsp".
        /// </summary>
        public static string SendSync(string className, string sendMessage)
        {
            SAFLogger.D("Start, Caller: " + CallerClassName);
            SAFLogger.D("SendMessage: " + sendMessage);
            uint sessionId = GetUniqueId(MessageType.Sync);
            string ret = null;

            try
            {
                if (!TryConnectLocked())
                {
                    SAFLogger.E("IPC is down, returning null");
                    return null;
                }

                WaitItem waitItem = new WaitItem();
                // Registered before sending so that a fast reply arriving on the IPC thread finds
                // its session.
                SyncSession[sessionId] = waitItem;
                // Assumes the message is a JSON object whose first character is "{". For example,
                // with id 0x0100050A, {"a":1} becomes {"id":16778506,"a":1}.
                string finalSendMessage = sendMessage.Insert(1, "\"id\":" + sessionId.ToString() + ",");
                // Not awaited: the send runs in the background while this thread blocks on
                // Replied.
                _ = SendInternal(className, finalSendMessage);
                SAFLogger.D("Tried to send message, waiting for response");
                // Waits at most 30 seconds; a reply that comes later finds no session and is only
                // logged.
                if (waitItem.Replied.WaitOne(30000))
                {
                    SAFLogger.D("Response received: " + (string.IsNullOrEmpty(waitItem.Response) ? "NullOrEmpty" : "OK"));
                    ret = waitItem.Response;
                }
                else
                {
                    SAFLogger.E("Timeout for receiving response, returning null");
                }
                SyncSession.TryRemove(sessionId, out _);
            }
            catch (Exception e)
            {
                SAFLogger.E($"error: {e}");
            }
            SAFLogger.D("End");

            return ret;
        }

        /// <summary>
        /// Returns once the bundle has been handed to the proxy, without waiting for the reply. The
        /// reply reaches cbFunc later on the IPC callback thread.
        /// </summary>
        public static async Task SendAsync(string className, string sendMessage, SAFAPIWebsocketConnection.ReceiveDelegate cbFunc)
        {
            SAFLogger.D("Start, Caller: " + CallerClassName);
            if (!TryConnectLocked())
            {
                SAFLogger.E("IPC is down, returning");
                return;
            }

            uint sessionId = GetUniqueId(MessageType.Async);
            string finalSendMessage = sendMessage.Insert(1, "\"id\":" + sessionId.ToString() + ",");
            if (cbFunc != null)
            {
                // With a null cbFunc, nothing is stored, so the reply is matched by its Async bit
                // and then dropped.
                AsyncCallback[sessionId] = cbFunc;
            }
            await SendInternal(className, finalSendMessage);
            SAFLogger.D("End");
        }

        /// <summary>
        /// Routes each incoming JSON reply. An integer id with bit 24 set completes a SendSync
        /// session; with bit 25 set, it runs a SendAsync callback. Any other reply, including one
        /// whose id is a string, goes to the callbacks registered by name.
        /// </summary>
        protected static void OnMessageCallback(object obj)
        {
            string pisaMessage = obj?.ToString();

            SAFLogger.D("Start");
            try
            {
                LitJson.JsonData pisaResponse = JsonHelper.ConvertJsonObject(pisaMessage);
                if (pisaResponse == null)
                {
                    SAFLogger.E("ConvertJsonObject return null");
                    return;
                }
                if (pisaResponse["id"] != null && pisaResponse["id"].IsInt)
                {
                    // The double cast works because GetUniqueId ids stay below bit 31, so they
                    // round-trip through int unchanged.
                    uint responseId = (uint)(int)pisaResponse["id"];
                    // The Sync bit is tested first, so an id with both bits set would be treated
                    // as a SendSync reply.
                    if ((responseId & ((uint)MessageType.Sync)) != 0)
                    {
                        SAFLogger.D("Got SendSync response");

                        if (SyncSession.TryGetValue(responseId, out WaitItem waitItem))
                        {
                            if (((global::System.Collections.IDictionary)pisaResponse).Contains("rsp") && pisaResponse["rsp"] != null)
                            {
                                // Response is written before Replied is set, so SendSync reads the
                                // value once WaitOne returns.
                                waitItem.Response = pisaResponse["rsp"].ToString();
                            }
                            waitItem.Replied.Set();
                        }
                        else
                        {
                            SAFLogger.D("SendSync had left before response arrived");
                        }
                    }
                    else if ((responseId & ((uint)MessageType.Async)) != 0)
                    {
                        SAFLogger.D("Got SendAsync response");
                        if (AsyncCallback.TryRemove(responseId, out SAFAPIWebsocketConnection.ReceiveDelegate myDelegate))
                        {
                            SAFLogger.D("Calling AsyncCallback");

                            // Runs synchronously on the thread that delivered the message, unlike
                            // named callbacks, which are started as tasks.
                            myDelegate(pisaResponse);
                            SAFLogger.D("AsyncCallback end");

                        }
                    }
                    else
                    {
                        SAFLogger.D("-> SendDataToMainThread");
                        SendDataToMainThread(pisaResponse);
                    }
                }
                else
                {
                    SAFLogger.D("-> SendDataToMainThread");
                    SendDataToMainThread(pisaResponse);
                }
            }
            catch (Exception e)
            {
                SAFLogger.E($"error: {e}");
            }
            SAFLogger.D("End");
        }

        /// <summary>
        /// Passes the whole reply, not just "rsp", to the callback named by the reply's "id" value.
        /// </summary>
        private static void SendDataToMainThread(LitJson.JsonData pisaResponse)
        {
            SAFLogger.D("Start");
            try
            {
                LitJson.JsonData appResponse = ((global::System.Collections.IDictionary)pisaResponse).Contains("rsp") ? pisaResponse["rsp"] : null;
                LitJson.JsonData responseId = pisaResponse["id"];
                SAFLogger.D("appResponse: " + (appResponse?.ToString() ?? "null"));
                SAFLogger.D("responseId: " + (responseId?.ToString() ?? "null"));

                if (responseId != null)
                {
                    if (RegisteredCallback.TryGetValue(responseId.ToString(), out SAFAPIWebsocketConnection.ReceiveDelegate myDelegate))
                    {
                        SAFLogger.D($"Calling RegisteredCallback {responseId}");
                        // Replies whose "rsp" is "csfRequestList", or whose id is "RestResponse"
                        // or "SearchHelperResponse", run on the default scheduler (the thread
                        // pool). Every other named reply is queued on the scheduler from
                        // SetScheduler.
                        if ((appResponse != null && appResponse.ToString() == "csfRequestList") || responseId.ToString() == "RestResponse"
                            || responseId.ToString() == "SearchHelperResponse")
                        {
                            _ = Task.Factory.StartNew(() => myDelegate(pisaResponse));
                        }
                        else
                        {
                            // As in OnInitCallback, a null Scheduler makes StartNew throw, and the
                            // reply is then only logged by the catch below.
                            _ = Task.Factory.StartNew(() => myDelegate(pisaResponse),
                                new CancellationToken(false),
                                TaskCreationOptions.PreferFairness,
                                Scheduler);
                        }
                    }
                    else
                    {
                        SAFLogger.D($"There's no {responseId}");
                    }
                }
            }
            catch (Exception e)
            {
                SAFLogger.E($"error: {e}");
            }
            SAFLogger.D("End");
        }
    }
}
