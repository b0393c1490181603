/*
 * Keeps a single IPC connection from this app to a fixed stub app and port, and sends page-load,
 * database-change, update-all and message-box requests over it. Every public send first calls
 * CheckAndTryConnect, which returns true only when the link is already up; otherwise it may start
 * a background connect and the request is queued. When the connection comes up, OnConnected
 * flushes the queued work in a fixed order: the pending UpdateAll, then stored requests oldest
 * first, then the last message box. A shared lock guards the connection state and the queue. A
 * 30-second timer and a vconf key callback move a stalled or blocked attempt forward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Timers;

using Tizen.Applications;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.CustomIPC;
using Tizen.TV.Service.CoBA.Common.CustomIPC.Proxy;
using Tizen.TV.System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Receiver - 통신이 일어나는 Class
    /// </summary>
    public class IPCProxy : Singleton<IPCProxy>
    {
        /// <summary>
        /// The vconf key both gates connecting and is watched by OnVconfCallBack; connecting only
        /// starts when this key and the reset key below are non-zero.
        /// </summary>
        private static string VCONF_FS_DONE = "memory/eden/share_firstscreen_done";
        private static string VCONF_SMARTHUB_RESET = "memory/volt/smarthub_reset_state";

        /// <summary>
        /// 연결할 stub의 port 이름
        /// </summary>
        private string port = "DGP_STUB";

        /// <summary>
        /// 연결할 stub 앱의 appId
        /// </summary>
        private string stubAppID = "com.quavilor.tv.csfs";

        /// <summary>
        /// TimeOut 설정
        /// </summary>
        private readonly double CONNECT_TIMEOUT = 30000;

        /// <summary>
        /// TimeOut 설정
        /// </summary>
        private global::System.Timers.Timer connectTimer = null;

        /// <summary>
        /// coba.manager에 Notify를 보내기 위한 Proxy
        /// </summary>
        private Proxy proxy = null;

        /// <summary>
        /// Guards state and storedSendInfos, which are touched from caller threads, the background
        /// connect task, proxy events and the timer thread.
        /// </summary>
        private object stateLock = new object();
        private State state = State.Disconnected;
        private List<StoredSendInfo> storedSendInfos = new List<StoredSendInfo>();
        /// <summary>
        /// Holds only the most recent ShowMessageBox bundle requested while disconnected; each new
        /// one replaces the previous one, and it is sent after all other stored data.
        /// </summary>
        private Bundle msgBoxBundle = null;
        /// <summary>
        /// Set when UpdateAll is called while disconnected, so any number of such calls produce a
        /// single UpdateAll once connected.
        /// </summary>
        private bool isUpdateAllStored = false;
        /// <summary>
        /// Shared by all connect attempts that fail with an exception: 3 → 2 retry, 2 → 1 retry, 1
        /// → 0 stop, so at most three failing attempts in a row are retried.
        /// </summary>
        private int connectRetry = RETRY_CONNECT_ILLEGAL_STATE;

        /// <summary>
        /// 비정상 상황에서 몇번 재시도 할 것인지 입나다
        /// </summary>
        private const int RETRY_CONNECT_ILLEGAL_STATE = 3; // 3번

        private enum State
        {
            Disconnected,
            Connected,
            Connecting,
        }

        /// <summary>
        /// A request kept in storedSendInfos until a connection exists; type is the function name
        /// passed to SendData.
        /// </summary>
        private class StoredSendInfo
        {
            public string type = "";
            public Bundle bundle = null;

            public StoredSendInfo(string type, Bundle bundle)
            {
                this.type = type;
                if (bundle != null)
                {
                    // Builds a separate Bundle object from the caller's handle, because the
                    // callers dispose their own bundle when their using block ends, while
                    // SendStoredData disposes this one after sending.
                    this.bundle = new Bundle(bundle.SafeBundleHandle);
                }
            }
        }

        public IPCProxy()
        {
            // Registers for changes of the first-screen key so a connect blocked by that key is
            // retried when the key becomes 1.
            Vconf.NotifyKeyChanged(VCONF_FS_DONE, OnVconfCallBack, IntPtr.Zero);
        }

        public void Initialize()
        {
            FSLogger.DebugC("DGB IPCProxy Initialize");
            CheckAndTryConnect();
        }

        /// <summary>
        /// ProxyProvider와 연결이 불가능한 경우 연결을 재시도 하고 특정 시간 이상이 지나면 종료합니다.
        /// </summary>
        private bool CheckAndTryConnect()
        {
            // Only Disconnected falls through. Connecting returns false so callers queue their
            // request rather than start a second attempt.
            lock (stateLock)
            {
                FSLogger.DebugC("connect state: {0}, {1}", stubAppID, FSLogger.GetEnumName(state));
                if (state == State.Connecting)
                {
                    return false;
                }
                else if (state == State.Connected)
                {
                    return true;
                }
            }

            // The Vconf.GetInt out parameters overwrite these defaults; a value of 0 in either key
            // blocks connecting, and the caller then stores its request.
            int fs_done = 1;
            int sh_reset = 1;
            Vconf.GetInt(VCONF_FS_DONE, out fs_done);
            Vconf.GetInt(VCONF_SMARTHUB_RESET, out sh_reset);
            FSLogger.DebugC("{0}, {1}", fs_done, sh_reset);
            if(fs_done == 0 || sh_reset == 0)
            {
                return false;
            }

            // The connect runs on a background task, so this method returns false even when an
            // attempt has just started; callers therefore queue, and the queue is flushed from
            // OnConnected.
            FSParallelThread.Task((o) =>
            {
                try
                {
                    lock (stateLock)
                    {
                        // State is checked again under the lock, because another thread may have
                        // started connecting between the first check and this task running.
                        if (state != State.Disconnected)
                        {
                            return null;
                        }

                        state = State.Connecting;
                        if (connectTimer == null)
                        {
                            connectTimer = new global::System.Timers.Timer();
                            connectTimer.Interval = CONNECT_TIMEOUT;
                            connectTimer.Elapsed += CbTimerElapsed;
                        }

                        // Stop then Start restarts the 30-second window for every new attempt,
                        // even when the timer object is reused.
                        connectTimer.Stop();
                        connectTimer.Start();
                    }

                    // Drops the previous proxy and unhooks its handlers so its late events cannot
                    // change state for the new proxy.
                    Dispose();

                    proxy = new Proxy(stubAppID, port);
                    proxy.Connected += OnConnected;
                    proxy.Disconnected += OnDisconnected;
                    proxy.Rejected += OnRejected;
                    proxy.Connect();
                }
                catch (Exception e)
                {
                    // 비정상적인 상황
                    lock (stateLock)
                    {
                        // Resetting to Disconnected lets the recursive CheckAndTryConnect below
                        // pass both state checks.
                        state = State.Disconnected;
                    }

                    connectRetry--;
                    if (connectRetry > 0)
                    {
                        CheckAndTryConnect();
                    }
                }
                return null;
            }, null, false, 5000);

            return false;
        }

        /// <summary>
        /// Returns null when the list is null or empty, or when any exception happens during
        /// logging or serialization, so callers must check for null before adding the bytes.
        /// </summary>
        public byte[] SerializeEntityList(List<EntityData> entityDataList)
        {
            try
            {
                using (new CheckTime($"Serialize Notify Data List: Data Count({entityDataList?.Count})"))
                {
                    if (entityDataList == null || entityDataList.Count == 0)
                    {
                        FSLogger.ErrorC("Entity Data List is empty");
                        return null;
                    }

                    foreach (var item in entityDataList)
                    {
                        FSLogger.DebugC($"[ParentUID({item.entityData.parentUID}) / Entity Count({entityDataList.Count})] EntityUID({item.entityData.UID}), ElementCount({item.elementDataList?.Count ?? -1}), Visible({(item.entityData.visible ? "TRUE" : "FALSE")})");
                    }

                    var memoryStream = new MemoryStream();
                    var serializer = new BinaryFormatter();

                    // The whole list is written with BinaryFormatter in one call; the receiver has
                    // to deserialize it as the same list type.
                    serializer.Serialize(memoryStream, entityDataList);
                    var serializedData = memoryStream.ToArray();

                    if (serializedData == null)
                    {
                        throw new Exception("Failed to get serialized data");
                    }

                    FSLogger.DebugC($"All Entity Datas are serialized: ParentUID({entityDataList[0].entityData.parentUID}), Entity Count({entityDataList.Count})");

                    return serializedData;
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC($"[SerializeEntityList Exception] Entity Data List Count({entityDataList?.Count ?? -1})");
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// coba.manager로 parent page의 child list와 상태 변화를 요청한다.
        /// </summary>
        /// <param name="parentUID">UID of the Child entities</param>
        public void NotifyDBChanged(int parentUID, string childEntityList, List<EntityData> entityDataList)
        {
            FSLogger.InfoC($"[NotifyDBChanged] ParentUID({parentUID}), EntityDataCount({entityDataList?.Count ?? -1}), childEntityList({childEntityList})");
            
            // The bundle holds UID as a string, CHILDLIST only when it is non-empty, and
            // UPDATELIST only when serialization returned bytes; a failed serialization still
            // sends the change without the list.
            using (Bundle bundle = new Bundle())
            {
                bundle.AddItem("UID", parentUID.ToString());
                if (!string.IsNullOrEmpty(childEntityList)) {
                    bundle.AddItem("CHILDLIST", childEntityList);
                }

                byte[] entityData = null;
                if (entityDataList != null && entityDataList.Count > 0)
                {
                    entityData = SerializeEntityList(entityDataList);
                    if (entityData != null) {
                        bundle.AddItem("UPDATELIST", entityData);
                    }
                }

                // When not connected, the request is queued as "DBChanged" and replayed later by
                // SendStoredData in call order.
                if (!CheckAndTryConnect())
                {
                    lock (stateLock)
                    {
                        FSLogger.DebugC("Store : {0}", parentUID);
                        StoredSendInfo item = new StoredSendInfo("DBChanged", bundle);
                        storedSendInfos.Add(item);
                    }
                    return;
                }

                SendData("DBChanged", bundle);
            }
        }

        /// <summary>
        /// coba.manager에 pageUID에 대한 update를 요청한다.
        /// </summary>
        /// <param name="UID">UID of the page Entity</param>
        public void RequestLoadPage(int UID)
        {
            FSLogger.DebugC("RequestLoadPage : {0}", UID);
            using (Bundle bundle = new Bundle())
            {
                try
                {
                    bundle.AddItem("UID", UID.ToString());

                    // Same queueing as NotifyDBChanged, under the type "RequestLoadPage".
                    if (!CheckAndTryConnect())
                    {
                        lock (stateLock)
                        {
                            FSLogger.DebugC("Store : {0}", UID);
                            StoredSendInfo item = new StoredSendInfo("RequestLoadPage", bundle);
                            storedSendInfos.Add(item);
                        }
                        return;
                    }

                    SendData("RequestLoadPage", bundle);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// coba.manager에 command에 대한 서비스 준비 여부를 확인한다.
        /// </summary>
        /// <param name="command">Notify Command</param>
        public bool IsServiceReady(string command)
        {
            FSLogger.DebugC("IsServiceReady : {0}", command);

            using (Bundle bundle = new Bundle())
            {
                try
                {
                    bundle.AddItem("SERVICE_COMMAND", command);
                    // This query is never queued, because it needs a synchronous answer; while
                    // disconnected it answers false right away.
                    if (!CheckAndTryConnect())
                    {
                        return false;
                    }

                    Bundle ret = proxy.SendSync("IsServiceReady", bundle);
                    if (ret == null)
                    {
                        FSLogger.ErrorC("ret is null");
                        return false;
                    }
                    string data;
                    ret.TryGetItem(CommonKey.KEY_RETURN_VALUE, out data);
                    // The returned text is parsed as an integer; only the value 1 means ready. A
                    // missing item or a non-numeric value throws and ends in the catch below.
                    int i = int.Parse(data, NumberStyles.Any, CultureInfo.InvariantCulture);
                    ret.Dispose();
                    return i == 1;
                }
                catch (Exception ex)
                {
                    FSLogger.ErrorC(ex.Message);
                    // A failed synchronous call is treated as a lost link: the state is reset so
                    // the reconnect below can start a new attempt.
                    lock (stateLock)
                    {
                        state = State.Disconnected;
                    }
                    CheckAndTryConnect();
                }

                return false;
            }
        }


        /// <summary>
        /// coba.manager에 page UID를 송신하고 page 이동을 요청한다.
        /// </summary>
        /// <param name="command">Notify Command</param>
        public void Send(string command, Bundle bundle = null)
        {
            FSLogger.DebugC("command: {0}", command);

            try
            {
                // While disconnected, only RequestMove is queued, and only the latest
                // ShowMessageBox is kept; other commands are dropped.
                if (!CheckAndTryConnect())
                {
                    if (command.Equals("RequestMove"))
                    {
                        lock (stateLock)
                        {
                            StoredSendInfo item = new StoredSendInfo("RequestMove", bundle);
                            storedSendInfos.Add(item);
                        }
                    }

                    if (command.Equals("ShowMessageBox"))
                    {
                        msgBoxBundle?.Dispose();
                        msgBoxBundle = null;
                        // The message-box bundle is kept apart from the FIFO queue, so it is sent
                        // after all queued requests and a later one replaces an earlier one.
                        msgBoxBundle = new Bundle(bundle?.SafeBundleHandle);
                    }
                    return;
                }

                SendData(command, bundle);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
        public void UpdateAll()
        {
            FSLogger.ErrorC("");
            using (Bundle bundle = new Bundle())
            {
                try
                {
                    // While disconnected, only a flag is set; SendStoredData builds the UID "1"
                    // bundle itself when it sends UpdateAll.
                    if (!CheckAndTryConnect())
                    {
                        isUpdateAllStored = true;
                        return;
                    }

                    bundle.AddItem("UID", "1");
                    SendData("UpdateAll", bundle);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one SendAsync call does not throw. A failure that took at least
        /// the threshold time is retried once (retry 2 → 1). A quick failure, or the second
        /// failure, puts the request at the front of the queue, marks the link Disconnected and
        /// starts a reconnect.
        /// </summary>
        private bool SendData(string function, Bundle bundle)
        {
            int retry = 2;
            while (retry > 0)
            {
                var startTime = FSLogger.CurrentTime();
                try
                {
                    proxy.SendAsync(function, bundle);
                    return true;
                }
                catch (Exception e)
                {
                    double sendTime = FSLogger.CurrentTime() - startTime;
                    // send가 10초 넘게 걸리면 ProxyProvieder가 정상적으로 실행되지 않은 것으로 여겼습니다. 
                    if (sendTime >= 10 * 1000D * 1000D && retry > 1)
                    {
                        FSLogger.ErrorC($"Timeout : {retry}");
                        retry--;
                        continue;
                    }

                    FSLogger.ErrorC($"Send Error: {function}");

                    lock (stateLock)
                    {
                        state = State.Disconnected;
                        StoredSendInfo item = new StoredSendInfo(function, bundle);
                        // Insert at index 0 keeps it ahead of the older stored items, so the
                        // replay order is kept when the queue is flushed after reconnecting.
                        storedSendInfos.Insert(0, item);
                    }
                    
                    CheckAndTryConnect();
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Flushes in a fixed order and stops at the first failed send, leaving the rest for the
        /// next OnConnected: UpdateAll first, then queued items from oldest to newest, then the
        /// message box.
        /// </summary>
        private void SendStoredData()
        {
            if (isUpdateAllStored)
            {
                FSLogger.ErrorC($"Send UpdateAll");
                using (Bundle bundle = new Bundle())
                {
                    bundle.AddItem("UID", "1");
                    // The flag stays set only when the send fails, and the early return then keeps
                    // the queue unsent.
                    isUpdateAllStored = !SendData("UpdateAll", bundle);
                    if (isUpdateAllStored)
                    {
                        return;
                    }
                }
            }

            lock (stateLock)
            {
                while (storedSendInfos != null && (storedSendInfos.Count > 0))
                {
                    // Each item is removed before sending; if sending fails, SendData has already
                    // put a new entry for it back at the front.
                    StoredSendInfo item = storedSendInfos[0];
                    storedSendInfos.RemoveAt(0);

                    FSLogger.DebugC("{0}", item.type);
                    var ret = SendData(item.type, item.bundle);
                    // The stored bundle is disposed whether or not the send succeeded.
                    item.bundle?.Dispose();
                    if (!ret)
                    {
                        return;
                    }
                }
            }

            if (msgBoxBundle != null) {
                FSLogger.ErrorC($"Send Store ShowMessageBox");
                SendData("ShowMessageBox", msgBoxBundle);
                msgBoxBundle.Dispose();
                msgBoxBundle = null;
            }
        }

        private void OnConnected(object sender, EventArgs e)
        {
            FSLogger.ErrorC("DGB IPCProxy OnConnected");
            lock (stateLock)
            {
                state = State.Connected;
                // Stopping the timer keeps CbTimerElapsed from firing during an established
                // connection.
                connectTimer.Stop();
            }
            // Called outside the lock; SendData takes stateLock itself on failure, and
            // SendStoredData locks while it drains the queue.
            SendStoredData();
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            FSLogger.ErrorC("DGB IPCProxy OnDisconnected");
            lock (stateLock)
            {
                // This handler does not reconnect; the next send or the vconf callback starts a
                // new attempt.
                state = State.Disconnected;
                connectTimer.Stop();
            }
        }

        private void OnRejected(object sender, EventArgs e)
        {
            FSLogger.ErrorC("DGB IPCProxy OnRejected");
            bool bReconnect = false;
            lock (stateLock)
            {
                // Reconnects only when the rejection came during an attempt; a rejection after a
                // connection was up only resets the state.
                bReconnect = state == State.Connected ? false : true;
                state = State.Disconnected;
                connectTimer.Stop();
            }
            if (bReconnect)
            {
                CheckAndTryConnect();
            }
        }

        /// <summary>
        /// Private helper that releases the current proxy; it is called at the start of each
        /// connect attempt before a new proxy is created.
        /// </summary>
        private void Dispose()
        {
            if (proxy != null)
            {
                proxy.Connected -= OnConnected;
                proxy.Disconnected -= OnDisconnected;
                proxy.Rejected -= OnRejected;
                proxy.Dispose();
            }

            proxy = null;
        }

        private void OnVconfCallBack(IntPtr node, IntPtr userData)
        {
            lock (stateLock)
            {
                // Once connected, key changes are ignored.
                if (state == State.Connected)
                {
                    return;
                }
            }

            // The native node is marshalled into VconfKeyNode to read the changed key's name and
            // integer value.
            VconfKeyNode vconfKeyNode = global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            string keyname = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(vconfKeyNode.keyname);
            int intValue = vconfKeyNode.intValue;
            FSLogger.ErrorC("keyNode name: {0}, value: {1}", keyname, intValue);
            // Only the first-screen key turning 1 triggers a connect; CheckAndTryConnect still
            // checks the reset key too.
            if (keyname == VCONF_FS_DONE && intValue == 1)
            {
                CheckAndTryConnect();
            }
        }

        private void CbTimerElapsed(Object source, ElapsedEventArgs e)
        {
            FSLogger.ErrorC("Connection Timeout");
            lock (stateLock)
            {
                // Only a stuck Connecting attempt is reset, so the next send can start a new
                // connect; the proxy and its handlers stay in place, and a late Connected event
                // still sets Connected and flushes the queue.
                if (state == State.Connecting)
                {
                    state = State.Disconnected;
                }
                // 타임아웃이 되어도 요청까지 완전 취소시키진 않음.
                // 연결이 올때를 대비해서 계속 콜백등을 받는다.
            }
        }
    }
}
