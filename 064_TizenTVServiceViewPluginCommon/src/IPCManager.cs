/*
 * Routes view-plugin events to stub applications over IPC. It keeps one IPC_Proxy per stub app ID,
 * created lazily by ProxyInit, which also records the most recent ID in stubAppID. Most Send
 * methods check their arguments, pack them into a Bundle, call ProxyInit and then send through
 * that app's proxy. Events that CompEventHandler.NeedToStore selects go instead to a per-app
 * CompEventHandler, together with the focused layer and item indices set by FocusedLayerIndex and
 * FocusedItemIndex. DBPath uses the current stubAppID to find the stub's SQLite file, sending
 * launch requests while it polls until the file and its ready marker appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.CustomIPC;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// As a Singleton, every caller shares the two dictionaries, the focus indices and the current
    /// stubAppID.
    /// </summary>
    public class IPCManager : Singleton<IPCManager>
    {
        /// <summary>
        /// Both indices stay -1 until the matching Focused method is first called. They reach the
        /// stub only inside stored component events.
        /// </summary>
        private int layerIndex = -1;
        private int itemIndex = -1;
        /// <summary>
        /// Holds the last ID accepted by ProxyInit. It starts empty, so the first non-empty ID
        /// always differs from it and creates a proxy. DBPath and the launch requests in
        /// WaitExistsFilePath read it.
        /// </summary>
        internal string stubAppID = "";
        private static readonly string DB_FILE = "sqlite.db";
        // Each wait for a file gives up after this many 100 ms passes (30 seconds).
        private static readonly int MAX_WAIT_COUNT = 300;
        /// <summary>
        /// Keyed by stub app ID. ProxyInit adds entries, and this class never removes them.
        /// </summary>
        private Dictionary<string, IPC_Proxy> proxyList = new Dictionary<string, IPC_Proxy>();
        /// <summary>
        /// An entry is created on the first stored event for an app. IPCDisconnected clears its
        /// contents but leaves the entry in place.
        /// </summary>
        private Dictionary<string, CompEventHandler> handlerList = new Dictionary<string, CompEventHandler>();

        public void FocusedLayerIndex(int index)
        {
            FSLogger.DebugC("newIndex=%d1", index);
            layerIndex = index;
        }

        public void FocusedItemIndex(int index)
        {
            FSLogger.DebugC("newIndex=%d1", index);
            itemIndex = index;
        }

        public void SendEvent(IPCEvent ipcEvent, string UID, string stubAppID)
        {
            FSLogger.DebugC("Event: %s1 UID: %s2 StubAppID: %s3, Index[%d1,%d2]", ipcEvent, UID, stubAppID, layerIndex, itemIndex);

            if (String.IsNullOrWhiteSpace(UID))
            {
                FSLogger.ErrorC("UID is null or empty.");
                return;
            }

            if (String.IsNullOrEmpty(stubAppID))
            {
                FSLogger.ErrorC("stubAppID is null or empty.");
                return;
            }

            // Stored events go to the app's CompEventHandler instead of being sent right away. The
            // proxy is prepared only when that handler is first created, so later stored events
            // for the same app leave stubAppID unchanged.
            if (CompEventHandler.NeedToStore(ipcEvent))
            {
                // New stubAppID
                if (!handlerList.ContainsKey(stubAppID))
                {
                    this.ProxyInit(stubAppID);
                    handlerList.Add(stubAppID, new CompEventHandler(stubAppID));
                }
                // The indices travel as strings, so before any focus call both are sent as "-1".
                handlerList[stubAppID].SetCompEvent(UID, ipcEvent.ToString(), layerIndex.ToString(), itemIndex.ToString());
            }
            else
            {
                using (Bundle data = new Bundle())
                {
                    data.AddItem(CommonKey.KEY_FIRST_PARAM, UID);

                    // For a non-empty ID, ProxyInit ensures the dictionary entry exists before the
                    // indexer reads it.
                    ProxyInit(stubAppID);
                    proxyList[stubAppID].Send(ipcEvent.ToString(), data);
                }
            }
        }

        public void SendOnSelected(string UID, string stubAppID, string componentID)
        {
            FSLogger.DebugC("SendOnSelected ComponentID: %s1 UID: %s2 StubAppID: %s3", componentID, UID, stubAppID);

            if (String.IsNullOrWhiteSpace(UID))
            {
                FSLogger.ErrorC("UID is null or empty.");
                return;
            }

            if (String.IsNullOrEmpty(stubAppID))
            {
                FSLogger.ErrorC("stubAppID is null or empty.");
                return;
            }

            if (String.IsNullOrEmpty(componentID))
            {
                FSLogger.ErrorC("componentID is null or empty.");
                return;
            }

            using (Bundle data = new Bundle())
            {
                data.AddItem(CommonKey.KEY_FIRST_PARAM, UID);
                data.AddItem(CommonKey.KEY_SECOND_PARAM, componentID);
                FSLogger.DebugC("%s1", KeyChecker.GetInstance().LastInputRemoteType);
                // The remote type goes out as its integer value in text, not as its enum name.
                data.AddItem("RemoteType", ((int)(KeyChecker.GetInstance().LastInputRemoteType)).ToString());

                ProxyInit(stubAppID);
                proxyList[stubAppID].Send(IPCEvent.OnSelected.ToString(), data);
            }
        }

        public void SendOnMenuSelected(string UID, string stubAppID, string componentID, string menuIndex)
        {
            FSLogger.DebugC("SendOnMenuSelected ComponentID: %s1 UID: %s2 StubAppID: %s3 menuIndex: %s4", componentID, UID, stubAppID, menuIndex);

            if (String.IsNullOrWhiteSpace(UID))
            {
                FSLogger.ErrorC("UID is null or empty.");
                return;
            }

            if (String.IsNullOrEmpty(stubAppID))
            {
                FSLogger.ErrorC("stubAppID is null or empty.");
                return;
            }

            if (String.IsNullOrEmpty(componentID))
            {
                FSLogger.ErrorC("componentID is null or empty.");
                return;
            }

            using (Bundle data = new Bundle())
            {
                data.AddItem(CommonKey.KEY_FIRST_PARAM, UID);
                data.AddItem(CommonKey.KEY_SECOND_PARAM, componentID);
                // menuIndex is not checked and is passed on as given, even when null or empty.
                data.AddItem("menuIndex", menuIndex);

                ProxyInit(stubAppID);
                proxyList[stubAppID].Send(IPCEvent.OnMenuSelected.ToString(), data);
            }
        }

        public void SendCompEvent(string stubAppID, string data)
        {
            FSLogger.DebugC("compEvent: %s1, StubAppID:%s2", data, stubAppID);

            if (String.IsNullOrWhiteSpace(data))
            {
                FSLogger.ErrorC("data is null or empty.");
                return;
            }

            if (String.IsNullOrEmpty(stubAppID))
            {
                FSLogger.ErrorC("stubAppID is null or empty.");
                return;
            }

            using (Bundle dataBundle = new Bundle())
            {
                dataBundle.AddItem(CommonKey.KEY_FIRST_PARAM, data);

                ProxyInit(stubAppID);
                // Calls SendCompEvent rather than Send, so no event name is given here. The whole
                // payload sits under the first-parameter key.
                proxyList[stubAppID].SendCompEvent(dataBundle);
            }
        }

        public void SendOnMove(string UID, string stubAppID, int from, int to)
        {
            FSLogger.DebugC("RequestMove UID: %s1 from: %d1 to: %d2", UID, from, to);

            // Unlike the other senders, this uses IsNullOrEmpty, so a whitespace-only UID passes
            // the check.
            if (String.IsNullOrEmpty(UID))
            {
                FSLogger.ErrorC("UID is null or empty.");
                return;
            }
            if (String.IsNullOrEmpty(stubAppID))
            {
                FSLogger.ErrorC("stubAppID is null or empty.");
                return;
            }

            using (Bundle data = new Bundle())
            {
                // from and to go under the first and second keys, and the UID under its own "UID"
                // key. For example, a move from 2 to 5 sends "2" and "5".
                data.AddItem(CommonKey.KEY_FIRST_PARAM, from.ToString());
                data.AddItem(CommonKey.KEY_SECOND_PARAM, to.ToString());
                data.AddItem("UID", UID);

                ProxyInit(stubAppID);
                proxyList[stubAppID].Send(IPCEvent.OnMove.ToString(), data);
            }
        }

        public void SendEvent(BPIEvent bpiEvent)
        {
            FSLogger.DebugC("Event: %s1 StubAppID: %s2", bpiEvent, stubAppID);
            using (Bundle data = new Bundle())
            {
                data.AddItem(CommonKey.KEY_FIRST_PARAM, bpiEvent.ToString());

                // Broadcasts to every proxy created so far. With no proxies nothing is sent.
                // ProxyInit is not called, so stubAppID appears only in the log and plays no part
                // in routing.
                foreach (KeyValuePair<string, IPC_Proxy> t in proxyList)
                {
                    t.Value.NotifyBPIEvent(IPCEvent.OnBPIEvent, data);
                }
            }
        }

        public void SendCommonEvent(Dictionary<string, string> dic, string stubAppID)
        {
            if (dic == null || dic.Count == 0)
            {
                FSLogger.ErrorC("dic is null or empty.");
                return;
            }

            // Both dictionary checks run before stubAppID is validated, so a missing type key is
            // reported even when stubAppID is also empty.
            if (!dic.ContainsKey("type"))
            {
                FSLogger.ErrorC("dic is null or empty.");
                return;
            }

            FSLogger.DebugC("SendCommonEvent: %s1, %s2: ", stubAppID, dic["type"]);

            if (String.IsNullOrEmpty(stubAppID))
            {
                FSLogger.ErrorC("stubAppID is null or empty.");
                return;
            }

            using (Bundle callback = new Bundle())
            {
                // Every pair is copied, type included, so the receiver reads the type from the
                // same bundle.
                foreach (KeyValuePair<string, string> kv in dic)
                {
                    callback.AddItem(kv.Key, kv.Value);
                }
                ProxyInit(stubAppID);
                proxyList[stubAppID].Send("CommonEvent", callback);
            }
        }

        public void InvokeReplyCB(Dictionary<string, string> ret, string stubAppID)
        {
            FSLogger.DebugC("");

            if (String.IsNullOrEmpty(stubAppID))
            {
                FSLogger.ErrorC("stubAppID is null or empty.");
                return;
            }

            using (Bundle data = new Bundle())
            {
                // Every pair of ret is copied as given. ret itself is not checked here.
                foreach (KeyValuePair<string, string> kv in ret)
                {
                    data.AddItem(kv.Key, kv.Value);
                }

                ProxyInit(stubAppID);
                proxyList[stubAppID].Send("InvokeReplyCB", data);
            }
        }
        
        public void InvokeMsgBoxButtonCB(int id, int index, string stubAppID)
        {
            FSLogger.DebugC("");

            if (String.IsNullOrEmpty(stubAppID))
            {
                FSLogger.ErrorC("stubAppID is null or empty.");
                return;
            }

            using (Bundle data = new Bundle())
            {
                // The message box id goes first and the button index second, both as decimal text.
                data.AddItem(CommonKey.KEY_FIRST_PARAM, id.ToString());
                data.AddItem(CommonKey.KEY_SECOND_PARAM, index.ToString());

                ProxyInit(stubAppID);
                proxyList[stubAppID].Send("InvokeMsgBoxButtonCB", data);
            }
        }

        public void ProxyInit(string updateStubAppID)
        {
            FSLogger.DebugC("stubAppID: %s1, udpateStubAppID: %s2", this.stubAppID, updateStubAppID);

            if (String.IsNullOrEmpty(updateStubAppID))
            {
                FSLogger.ErrorC("updateStubAppID is null or empty.");
                return;
            }
            // Returning early on the same ID relies on the proxy having been added when this
            // method last set that ID.
            if(this.stubAppID == updateStubAppID)
            {
                FSLogger.DebugC("App is same");
                return;
            }
            // The current ID is updated before the lookup. Switching back to an app that already
            // has a proxy therefore still changes the ID that DBPath uses.
            this.stubAppID = updateStubAppID;
            if (!proxyList.ContainsKey(this.stubAppID))
            {
                proxyList.Add(this.stubAppID, new IPC_Proxy(this.stubAppID));
            }
        }

        /// <summary>
        /// Blocks until the stub app's database file exists with a SQLite header and then until the
        /// db_ready marker exists, in that order, and returns null when either wait times out. Uses
        /// the current stubAppID, so the proxy for the intended app must have been set by ProxyInit
        /// first.
        /// </summary>
        public string DBPath()
        {
            // With stubAppID "a.b" this gives "/home/owner/apps_rw/a.b/shared/trusted/sqlite.db".
            // An empty stubAppID gives a path with an empty segment.
            string path = "/home/owner/apps_rw/" + this.stubAppID + "/shared/trusted/" + DB_FILE;

            if (!this.WaitExistsFilePath(path, true))
            {
                return null;
            }

            // The ready marker is waited for only after the header check has passed, and it gets
            // no header check of its own.
            string lockPath = "/home/owner/apps_rw/" + this.stubAppID + "/shared/trusted/db_ready";
            if (!this.WaitExistsFilePath(lockPath))
            {
                return null;
            }

            return path;
        }

        internal void IPCDisconnected(string stubAppID)
        {
            // Clears the stored events but keeps both the handler and the proxy, so later events
            // for the same app reuse them.
            if (handlerList.ContainsKey(stubAppID))
            {
                handlerList[stubAppID].Clear();
            }
        }

        private bool WaitExistsFilePath(string filePath, bool needCheckDBHeader = false)
        {
            // With needCheckDBHeader the loop runs even when the file already exists, because a
            // file that exists may not yet hold a valid database header. The caller blocks until
            // the condition holds or MAX_WAIT_COUNT passes have run.
            if (!File.Exists(filePath) || needCheckDBHeader)
            {
                int loop = 1;
                // Runs passes 1 through 300, and loop is incremented only at the bottom of the
                // body.
                for (; loop <= MAX_WAIT_COUNT; )
                {
                    // A launch request goes out on passes 1, 51, 101, 151, 201 and 251, about
                    // every five seconds. Launch errors are swallowed, so polling continues
                    // regardless.
                    if ( loop % 50 == 1 )
                    {
                         AppControl ac = new AppControl();
                         ac.ApplicationId = this.stubAppID;
                         ac.ExtraData.Add("ICULoadDisable", "ICULoadDisable");
                         try
                         {
                             AppControl.SendLaunchRequestAsync(ac, null);
                         }
                         catch
                         {
                         }
                    }
                    // A file that exists but fails the header check is treated like a missing one
                    // and polled again.
                    if (File.Exists(filePath))
                    {
                        if (needCheckDBHeader)
                        {
                            FileInfo f = new FileInfo(filePath);
                            if (CheckDBHeader(filePath))
                            {
                                FSLogger.InfoC("CheckDBHeader(%s1)", filePath);
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                    // Each failed pass sleeps 100 ms, so a full timeout blocks the calling thread
                    // for at least 30 seconds.
                    loop++;
                    global::System.Threading.Thread.Sleep(100);
                    FSLogger.InfoC("Waiting for %s1... : %s2", filePath, this.stubAppID);
                }
                FSLogger.ErrorC("Timed out waiting for %s1 : %s2", filePath, this.stubAppID);
                return false;
            }
            // Reached only when the file already existed and no header check was asked for, so no
            // launch request is sent.
            return true;
        }

        private bool CheckDBHeader(string path)
        {
            // Any exception while opening or reading, such as the file vanishing after
            // File.Exists, is logged and yields false, so the waiting loop keeps polling.
            try
            {
                byte[] buf = new byte[16];
                using (FileStream st = File.OpenRead(path))
                {
                    Int64 filesize = st.Length;
                    // Files shorter than the 16-byte buffer fail the check without being read.
                    if (filesize < buf.Length)
                        return false;
                    st.Read(buf, 0, buf.Length);
                    if (IsDBHeader(buf))
                        return true;
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                FSLogger.Error(ex);
            }
            catch (FileNotFoundException ex)
            {
                FSLogger.Error(ex);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }
            return false;
        }

        private bool IsDBHeader(byte[] buf)
        {
            // Compares bytes 0 to 5 with "SQLite" and bytes 7 to 12 with "format". Byte 6 and
            // bytes 13 to 15 are read but not compared, so any values there pass.
            return (buf[0] == 'S' && buf[1] == 'Q' && buf[2] == 'L' && buf[3] == 'i' && buf[4] == 't' && buf[5] == 'e' && buf[7] == 'f' && buf[8] == 'o' && buf[9] == 'r' && buf[10] == 'm' && buf[11] == 'a' && buf[12] == 't');
        }
    }
}
