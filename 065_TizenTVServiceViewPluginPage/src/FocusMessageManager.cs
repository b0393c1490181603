/*
 * Exchanges focus-handoff messages with other applications over a Tizen message port that uses the
 * same name locally and remotely. Start opens the local port, and each incoming bundle reaches
 * OnMessageRecieved, which reads its message, param and optional syncCount items and re-raises
 * them through FocusMessageEvent. SendMessage first pings the target with CheckPing and, for
 * FocusToApp, stamps a sequence number kept in a vconf key. That number is also cached in
 * LastFocusToAppCount, so incoming FocusToApp messages with an older count are dropped.
 */
using System;
using System.Globalization;
using Tizen.Applications;
using Tizen.Applications.Messages;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class FocusMessageManager
    {
        /// <summary>
        /// Members travel as their enum names in the message item, and the receiver compares
        /// FocusToApp by that string, so renaming a member changes what peers see.
        /// </summary>
        public enum MessageType
        {
            FocusToApp,
            FocusToAppReceived,
            FocusToAppFinished,
            CloseWithoutFocus,
            OpenWithoutFocus,
            AttachApp,
            DetachApp,
            OnStateChanged,
            KeyEvent,
        }

        /// <summary>
        /// Raised for each received bundle that has a message item and passes the FocusToApp count
        /// check; ApplicationId is null when the sender is unknown.
        /// </summary>
        public event EventHandler<FocuseMessageEventArgs> FocusMessageEvent;

        private readonly MessagePort messagePort;
        /// <summary>
        /// Serves as both the local port name and the remote port name when sending and pinging, so
        /// peers must listen under this same name.
        /// </summary>
        private readonly string messagePortName = "NewHomeFocusMessage";
        private readonly string vconfKeySyncCount = "memory/eden/focus_to_app_sync_count";

        /// <summary>
        /// Last count this instance stamped on a FocusToApp send, or 0 after a vconf read failure.
        /// </summary>
        private int LastFocusToAppCount = 0;

        public FocusMessageManager()
        {
            messagePort = new MessagePort(messagePortName, false);
            messagePort.MessageReceived += OnMessageRecieved;
        }

        /// <summary>
        /// Messages arrive only after this runs; the Listening check makes repeated calls harmless,
        /// and failures are only logged.
        /// </summary>
        public void Start()
        {
            try
            {
                if (!messagePort.Listening)
                {
                    messagePort.Listen();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        public void Stop()
        {
            try
            {
                if (messagePort.Listening)
                {
                    messagePort.StopListening();
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// When the ping fails nothing is sent and the caller gets no signal beyond a log entry.
        /// </summary>
        public void SendMessage(string applicationID, MessageType message, string param = "")
        {
            try
            {
                if (CheckPing(applicationID))
                {
                    using (var bundle = new Bundle())
                    {
                        bundle.AddItem("message", message.ToString());
                        bundle.AddItem("param", param);

                        string syncCount = null;
                        // Only FocusToApp advances the stored count; for other types syncCount
                        // stays null and the log shows empty brackets.
                        if(message == MessageType.FocusToApp)
                        {
                            syncCount = GetFocusToAppSyncCount().ToString();
                            bundle.AddItem("syncCount", syncCount);
                        }
                        messagePort.Send(bundle, applicationID, messagePortName);
                        FSLogger.Info($"[{syncCount}] [--> {applicationID}] {FSLogger.GetEnumName(message)} : {param}");
                    }
                }
                else
                {
                    FSLogger.Error($"[Please launch {applicationID}] {FSLogger.GetEnumName(message)} : {param}");
                }
            }
            catch (Exception e)
            {
                FSLogger.Error($"[--> {applicationID}] {FSLogger.GetEnumName(message)} : {param}");
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// True only when the application manager reports the app running and its remote port of
        /// this name is running too; the RemotePort is disposed on every path, and any exception
        /// yields false.
        /// </summary>
        public bool CheckPing(string applicationID)
        {
            RemotePort application = null;
            try
            {
                using (new CheckTime("Create RemotePort"))
                {
                    application = new RemotePort(applicationID, messagePortName, false);
                    if (ApplicationManager.IsRunning(applicationID) && application?.IsRunning() == true)
                    {
                        FSLogger.Info($"[Success PING --> {applicationID}");
                        application?.Dispose();
                        return true;
                    }
                    else
                    {
                        FSLogger.Error($"[Fail PING --> {applicationID}");
                        application?.Dispose();
                        return false;
                    }
                }
            }
            catch
            {
                FSLogger.Error($"[Fail PING --> {applicationID}");
                application?.Dispose();
                return false;
            }
        }

        private void OnMessageRecieved(object sender, MessageReceivedEventArgs e)
        {
            if (e.Message.TryGetItem("message", out string message))
            {
                e.Message.TryGetItem("param", out string param);
                e.Message.TryGetItem("syncCount", out string syncCount);

                if (e.Remote == null)
                {
                    FSLogger.Debug($"[{LastFocusToAppCount}][{syncCount}] [e.Remote is null -->] {message} : {param}");
                }
                else
                {
                    FSLogger.Debug($"[{LastFocusToAppCount}][{syncCount}] [{e.Remote.AppId} -->] {message} : {param}");
                }

                // An empty or unparsable syncCount skips the check, so the message is forwarded.
                if (message == "FocusToApp" && !string.IsNullOrEmpty(syncCount))
                {
                    if (int.TryParse(syncCount, NumberStyles.Any, CultureInfo.InvariantCulture, out int count))
                    {
                        if (IsValidFocusToAppMessage(count) == false)
                        {
                            return;
                        }
                    }
                }

                FocuseMessageEventArgs args = new FocuseMessageEventArgs()
                {
                    Message = message,
                    ApplicationId = e.Remote?.AppId,
                    Param = param,
                };
                FocusMessageEvent?.Invoke(this, args);
            }
            else
            {
                if (e.Remote == null)
                {
                    FSLogger.Debug($"e.Remote == null -> message is not exist");
                }
                else
                {
                    FSLogger.Debug($"{e.Remote.AppId} -> message is not exist");
                }
            }
        }

        /// <summary>
        /// Reads the stored count, adds one, writes it back and caches it; stored 41 gives 42. A
        /// stored int.MaxValue is reset to 0 first, so the next value is 1. If the read fails it
        /// returns 0 and the message is still sent with count 0.
        /// </summary>
        private int GetFocusToAppSyncCount()
        {
            if (Vconf.GetInt(vconfKeySyncCount, out int syncCount) == 0)
            {
                if (syncCount >= int.MaxValue)
                {
                    syncCount = 0;
                }

                int nextCount = syncCount + 1;
                LastFocusToAppCount = nextCount;
                Vconf.SetInt(vconfKeySyncCount, nextCount);
                return nextCount;
            }
            else
            {
                FSLogger.Error($"vconf fail");
                LastFocusToAppCount = 0;
                return 0;
            }
        }

        /// <summary>
        /// Accepts counts at or above the last one sent. 2147483637 is int.MaxValue minus 10, so
        /// when the last count is that close to the maximum, an incoming count below 10 is taken as
        /// wrapped around. Example: last 5, incoming 3 is ignored; last 2147483640, incoming 2 is
        /// accepted.
        /// </summary>
        private bool IsValidFocusToAppMessage(int syncCount)
        {
            // +10 ... sync count 는 비동기로 동작하기 때문에 어쩔 수 없다..ㅠㅠ
            if (LastFocusToAppCount <= syncCount)
            {
                return true;
            }
            else if (LastFocusToAppCount > 2147483637 && syncCount < 10)
            {
                return true;
            }
            else
            {
                FSLogger.Error($"ignore! {LastFocusToAppCount} > {syncCount}");
                return false;
            }
        }

    }
}
