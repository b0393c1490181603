/*
 * Keeps one SmartView messaging channel per channel name and fans incoming channel messages out to
 * registered listeners. RegisterConnectionHandler and UnregisterConnectionHandler look up or
 * create an MSFConnection in the shared dicConnectionList under a lock, then delegate to
 * AddListener or RemoveListener. Each MSFConnection starts a background loop that obtains the
 * local SmartView service and connects the channel. Events registered before that finishes are
 * queued and attached during Connect. Received messages become a JSON string delivered through
 * FSEventManager, and Send publishes strings back to every client on the channel.
 */
using SmartView;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CoBA.Common
{
    internal class MSFConnectionControl : MobileConnectionControlBase
    {
        public MSFConnectionControl()
        {
        }

        ~MSFConnectionControl()
        {
        }

        /// <summary>
        /// Creating and adding inside the same lock means concurrent first registrations for one
        /// channel name end up sharing a single MSFConnection. The result is AddListener's, which
        /// returns true on every path.
        /// </summary>
        public override bool RegisterConnectionHandler(IMobileConnectionListner handler, string channelName, string eventName = null)
        {
            MSFConnection msfConnection = null;

            lock (dicConnectionList)
            {
                if (!dicConnectionList.ContainsKey(channelName))
                {
                    msfConnection = new MSFConnection(channelName);
                    dicConnectionList.Add(channelName, msfConnection);
                }

                msfConnection = dicConnectionList[channelName] as MSFConnection;

                return msfConnection.AddListener(handler, eventName);
            }
        }

        /// <summary>
        /// Returns false only when no connection exists for channelName. Removing the last listener
        /// does not remove or disconnect the MSFConnection, which stays in dicConnectionList.
        /// </summary>
        public override bool UnregisterConnectionHandler(IMobileConnectionListner handler, string channelName, string eventName = null)
        {
            lock (dicConnectionList)
            {
                if (!dicConnectionList.ContainsKey(channelName))
                {
                    FSLogger.ErrorC("MSFConnectionControl don't have %s1 connection", channelName);
                    return false;
                }

                var msfConnection = dicConnectionList[channelName] as MSFConnection;

                return msfConnection.RemoveListener(handler, eventName);
            }
        }

        internal class MSFConnection : MobileConnectionBase
        {
            /// <summary>
            /// Set by the GetLocal callback in Initialize; Connect creates channels from it.
            /// </summary>
            private SmartView.Service connectedService;

            /// <summary>
            /// Replaced with a new channel on every Connect call, including reconnects triggered
            /// from Send.
            /// </summary>
            private SmartView.Channel msfChannel;

            public string ChannelName { get; private set; }

            /// <summary>
            /// Maps event name to its listeners. Weak references keep registration from holding a
            /// listener alive; targets that are gone are skipped when notifying.
            /// </summary>
            private Dictionary<string, List<WeakReference<IMobileConnectionListner>>>
                dicRegisteredEvent = new Dictionary<string, List<WeakReference<IMobileConnectionListner>>>();

            /// <summary>
            /// Event names registered before initialization finished, so no channel existed to
            /// attach them to; Connect attaches them and clears them from here.
            /// </summary>
            private List<string> delayedRegisterEventList = new List<string>();

            /// <summary>
            /// Volatile because it is written on the SDK callback thread and read by the init loop,
            /// AddListener and Send on other threads.
            /// </summary>
            private volatile bool isInitialized = false;

            public MSFConnection(string channelName)
            {
                ChannelName = channelName;

                FSLogger.ErrorC("constructor");

                // The constructor returns at once; this loop waits 2 seconds before each attempt,
                // so the first Initialize runs about 2 seconds after construction and retries
                // continue until a GetLocal callback succeeds.
                Task.Run(async () =>
                {
                    FSLogger.ErrorC("Create Timer");
                    while (this.isInitialized == false)
                    {
                        await Task.Delay(2000).ConfigureAwait(false);
                        Initialize();
                    }
                    FSLogger.ErrorC("end init task");
                });
            }

            ~MSFConnection()
            {
                FSLogger.InfoC("ReleaseInstance start");

                // Disconnecting happens only for a channel that exists and reports connected;
                // otherwise the finalizer just logs.
                if (msfChannel != null && msfChannel.IsConnected())
                {
                    msfChannel.SetOnErrorListener((SmartView.Error er) =>
                    {
                        if (er != null)
                        {
                            FSLogger.ErrorC("Error while SetOnErrorListener. Error Name[%s1] Message[%s2]", er.Name, er.Message);
                        }
                    });

                    msfChannel.Disconnect((SmartView.Client client, SmartView.Error er) =>
                    {
                        if (er != null)
                        {
                            FSLogger.ErrorC("Error while disconnect. Error Name[%s1] Message[%s2]", er.Name, er.Message);
                        }
                    });
                    msfChannel.RemoveOnMessageListeners();
                }

                FSLogger.InfoC("ReleaseInstance end");
            }

            private void Initialize()
            {
                FSLogger.ErrorC("Initialize");
                // Lets Initialize block until the asynchronous GetLocal callback fires, so each
                // loop iteration waits for its own attempt instead of starting overlapping ones.
                ManualResetEvent mre = new ManualResetEvent(false);
                try
                {
                    SmartView.Service.GetLocal((SmartView.Service services, SmartView.Error er) =>
                    {
                        if (er == null)
                        {

                            FSLogger.ErrorC(" T.V local Service Invoked");
                            this.connectedService = services;

                            // Connect runs before isInitialized is set, so AddListener calls
                            // during Connect still defer to delayedRegisterEventList, which
                            // Connect reads under the same locks.
                            Connect();

                            FSLogger.ErrorC("T.V local Service Invoked DONE");
                            isInitialized = true;
                        }
                        else
                        {
                            FSLogger.ErrorC(" msf init error %d1 %s1 %s2", er.Code, er.Name, er.Message);
                        }
                        // When the callback arrives after Initialize has cleared mre, the
                        // null-conditional call is skipped.
                        mre?.Set();
                    });
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("failed to init :  %s1", e.Message);
                    mre.Set();
                }
                FSLogger.ErrorC("WAIT...");
                // The wait result is ignored. After 10 seconds without a callback, isInitialized
                // is still false, so the loop waits 2 seconds and calls Initialize again.
                mre.WaitOne(10000);
                mre.Dispose();
                mre = null;
                FSLogger.ErrorC("end");
            }

            private void Connect()
            {
                FSLogger.ErrorC("start");
                // A new channel object is created on every call, so listeners must be attached to
                // it again, which the block below does.
                msfChannel = connectedService.CreateChannel(ChannelName);

                //If comment below region, You cannot received message anymore after re-connection
                if (!msfChannel.IsConnected())
                {
                    // Locks are taken in the same order as in AddListener and RemoveListener:
                    // dicRegisteredEvent first, then delayedRegisterEventList.
                    lock (dicRegisteredEvent)
                    lock (delayedRegisterEventList)
                    {
                        // Events already registered on an earlier channel are attached to this one too.
                        foreach (string eventName in dicRegisteredEvent.Keys)
                        {
                            // Deferred names are skipped here because the next loop attaches them.
                            // For example, with registered events A and B and B deferred, A is
                            // attached here and B below, each once.
                            if (!delayedRegisterEventList.Contains(eventName))
                            {
                                FSLogger.ErrorC("AddOnMessageListener: %s1", eventName);
                                msfChannel.AddOnMessageListener(eventName, MSFMessageListener);
                            }
                        }
                        List<string> delayedRegisterEvents = new List<string>();
                        if (delayedRegisterEventList.Count > 0)
                        {
                            foreach(string eventName in delayedRegisterEventList)
                            {
                                FSLogger.ErrorC("AddOnMessageListener: %s1", eventName);
                                msfChannel.AddOnMessageListener(eventName, MSFMessageListener);
                                delayedRegisterEvents.Add(eventName);
                            }
                        }     
                        // Names are removed in a second pass because a List cannot be modified
                        // while the foreach above enumerates it.
                        foreach (string eventName in delayedRegisterEvents)
                        {
                           delayedRegisterEventList.Remove(eventName);
                        }
                    }           
                    // Connect is called only after every listener is attached to the new channel.
                    msfChannel.Connect();
                }
                else
                {
                    FSLogger.ErrorC("already connected!");
                }
                FSLogger.InfoC("Connect success");
            }

            /// <summary>
            /// A null message or null Data throws into the catch, so it is logged and no listener
            /// is notified.
            /// </summary>
            private void MSFMessageListener(Message message)
            {
                try
                {
                    if (message == null)
                    {
                        throw new Exception("Message Received with null");
                    }

                    if (message.Data == null)
                    {
                        throw new Exception("Message Data Received with null");
                    }

                    NotifyMSFConnectionEvent(message);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }

            /// <summary>
            /// Only the first handler for an event name attaches the SDK listener, or queues the
            /// name if the channel is not ready. Later handlers are only appended. Adding the same
            /// handler twice stores two entries, so it is notified twice. Returns true even when an
            /// exception was logged.
            /// </summary>
            internal bool AddListener(IMobileConnectionListner handler, string eventName)
            {
                try
                {
                    FSLogger.DebugC("AddListener");

                    lock (dicRegisteredEvent)
                    {
                        if (!dicRegisteredEvent.ContainsKey(eventName))
                        {
                            FSLogger.InfoC("[New Event] AddOnMessageListener: %s1", eventName);

                            if (isInitialized == false)
                            {
                                FSLogger.ErrorC("Channel is not initialized.");
                                lock (delayedRegisterEventList)
                                {
                                    if(!delayedRegisterEventList.Contains(eventName))
                                    {
                                        FSLogger.ErrorC("%s1 be registered after initialize", eventName);
                                        delayedRegisterEventList.Add(eventName);
                                    }
                                }
                            }
                            else
                            {
                                msfChannel.AddOnMessageListener(eventName, MSFMessageListener);
                            }

                            List<WeakReference<IMobileConnectionListner>> newConnectionHandler = new List<WeakReference<IMobileConnectionListner>>();
                            newConnectionHandler.Add(new WeakReference<IMobileConnectionListner>(handler));
                            dicRegisteredEvent.Add(eventName, newConnectionHandler);
                        }
                        else
                        {
                            FSLogger.InfoC("Already added event: %s1", eventName);

                            dicRegisteredEvent[eventName].Add(new WeakReference<IMobileConnectionListner>(handler));
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                return true;
            }

            internal bool RemoveListener(IMobileConnectionListner handler, string eventName)
            {
                try
                {
                    FSLogger.DebugC("RemoveListener");

                    lock (dicRegisteredEvent)
                    {
                        if (dicRegisteredEvent.ContainsKey(eventName))
                        {
                            // Every entry whose target equals handler is removed, including
                            // duplicates from repeated AddListener calls.
                            dicRegisteredEvent[eventName].RemoveAll(item => item.Get<IMobileConnectionListner>() == handler);

                            // When no handlers remain: a deferred name is dropped from the queue
                            // so Connect will not attach it; otherwise the SDK listener is
                            // detached from the current channel.
                            if (dicRegisteredEvent[eventName].Count == 0)
                            {
                                lock (delayedRegisterEventList)
                                {
                                    if (!delayedRegisterEventList.Contains(eventName))
                                    {
                                        FSLogger.DebugC("RemoveOnMessageListeners: %s1", eventName);
                                        msfChannel.RemoveOnMessageListeners(eventName);
                                    }
                                    else
                                    {
                                        FSLogger.DebugC("Remove delayedRegisterEventList:  %s1", eventName);
                                        delayedRegisterEventList.Remove(eventName);
                                    }
                                }
                                dicRegisteredEvent.Remove(eventName);
                            }
                        }
                        else
                        {
                            FSLogger.ErrorC("%s1 event was not registered!", eventName);
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                return true;
            }

            /// <summary>
            /// Returns false when initialization has not finished, when eventName is null, or when
            /// an exception is thrown; otherwise publishes to the "all" target and returns true.
            /// sendData is logged before any check.
            /// </summary>
            public override bool Send(string sendData, string eventName)
            {
                try
                {
                    FSLogger.InfoC("data = %s1", sendData);

                    if (!isInitialized || msfChannel == null)
                    {
                        FSLogger.ErrorC("not initialized yet");
                        return false;
                    }

                    // Connect replaces msfChannel with a freshly created channel, reattaches
                    // listeners, and connects before publishing.
                    if (!msfChannel.IsConnected())
                    {
                        FSLogger.ErrorC("Channel is not connected");
                        Connect();
                    }

                    if (eventName == null)
                    {
                        FSLogger.ErrorC("eventName is null");
                        return false;
                    }

                    msfChannel.Publish(eventName, sendData, "all");
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    // Handle the situation when connection does not work
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Handlers are copied out under the lock and invoked after it is released, so listener
            /// code never runs while dicRegisteredEvent is held. An event name with no entry throws
            /// KeyNotFoundException, which is caught and logged.
            /// </summary>
            private void NotifyMSFConnectionEvent(Message message)
            {
                try
                {
                    List<IMobileConnectionListner> connectionclients = new List<IMobileConnectionListner>();

                    lock (dicRegisteredEvent)
                    {
                        foreach (var connectionClient in dicRegisteredEvent[message.EventName])
                        {
                            IMobileConnectionListner handler;
                            connectionClient.TryGetTarget(out handler);
                            if (handler != null)
                            {
                                connectionclients.Add(handler);
                            }
                        }
                    }

                    // For EventName "play" and Data "1", the serialized text is
                    // {"EventName":"play","Data":"1"}. Data is passed through ToString, so
                    // non-string payloads appear in their string form.
                    Dictionary<string, string> jsonData = new Dictionary<string, string>()
                    {
                        { "EventName", message.EventName },
                        { "Data", message.Data.ToString() },
                    };

                    string jsonText = JsonSerializer.Serialize(jsonData);

                    foreach (var item in connectionclients)
                    {
                        // Each handler gets its own FSEventManager callback carrying the same
                        // jsonText, tagged with MobileConnectionType.MSF and this connection's
                        // channel name.
                        FSEventManager.Send(new FSEventManager.FunctionCallback<FSEventManager.Object>((FSEventManager.Object o) =>
                        {
                            item.OnMobileConnectionEvent(MobileConnectionType.MSF, ChannelName, jsonText);
                        }), null);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }
    }
}
