using System;
using System.Threading;
using Tizen.Applications;
using Tizen.Applications.Messages;

namespace Tizen.TV.Service.VoiceInteraction
{
    /// <summary>
    /// The app's message port for voice commands. A command arrives as a bundle with "command" and "data"; a message
    /// is sent as a bundle with "command", "data" and "description" to the port that last sent a command.
    /// </summary>
    internal static class MessageHandler
    {
        internal const string PORT_NAME = "voice_interaction";
        internal const string KEY_COMMAND = "command";
        internal const string KEY_DATA = "data";
        internal const string KEY_DESCRIPTION = "description";
        private const string LOG_TAG = "VIHandler";

        private static readonly object sync = new object();
        private static MessagePort port = null;
        private static Action<string, string> received = null;
        private static RemoteValues remote = null;
        private static string handlerVersion = "0";

        /// <summary>
        /// Opens the app's port and listens on it; the callback gets each command and its data. A port opened before is
        /// closed first.
        /// </summary>
        public static void Init(Action<string, string> callback, string appId, string version)
        {
            lock (sync)
            {
                Close();
                received = callback;
                handlerVersion = version;
                port = new MessagePort(PORT_NAME, false);
                port.MessageReceived += OnMessageReceived;
                port.Listen();
                Log.Info(LOG_TAG, "[" + handlerVersion + "]Listening on " + PORT_NAME + " of " + appId);
            }
        }

        public static bool IsListening()
        {
            lock (sync)
            {
                return port?.Listening ?? false;
            }
        }

        public static void Clear()
        {
            lock (sync)
            {
                Close();
                received = null;
                remote = null;
            }
        }

        public static void Send(string command, string data)
        {
            Send(command, data, "");
        }

        /// <summary>
        /// Sends a message to the voice service's port (the one that last sent a command); with none known yet, the
        /// message is logged and dropped.
        /// </summary>
        public static void Send(string command, string data, string description)
        {
            MessagePort from;
            RemoteValues to;
            lock (sync)
            {
                from = port;
                to = remote;
            }
            if (from == null || to == null)
            {
                Log.Info(LOG_TAG, "[" + handlerVersion + "]No voice service port yet, not sent: " + command);
                return;
            }
            using (Bundle message = new Bundle())
            {
                message.AddItem(KEY_COMMAND, command);
                message.AddItem(KEY_DATA, data ?? "");
                message.AddItem(KEY_DESCRIPTION, description ?? "");
                from.Send(message, to.AppId, to.PortName, to.Trusted);
            }
        }

        /// <summary>
        /// Sends the message after the delay, from another thread.
        /// </summary>
        public static void DelayedSend(int delayMs, string command, string data, string description)
        {
            new Thread(() =>
            {
                Thread.Sleep(delayMs);
                Send(command, data, description);
            }) { IsBackground = true }.Start();
        }

        private static void Close()
        {
            if (port != null)
            {
                port.MessageReceived -= OnMessageReceived;
                port.Dispose();
                port = null;
            }
        }

        private static void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            Action<string, string> callback;
            lock (sync)
            {
                remote = e.Remote;
                callback = received;
            }
            e.Message.TryGetItem(KEY_COMMAND, out string command);
            e.Message.TryGetItem(KEY_DATA, out string data);
            callback?.Invoke(command, data);
        }
    }
}
