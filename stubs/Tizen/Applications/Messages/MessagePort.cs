// Stand-in for the OS message port (Tizen.Applications.Messages.MessagePort): bundles sent between the ports of this
// process, and to and from ports of other processes of this machine through their local sockets (LocalPorts).
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;

namespace Tizen.Applications.Messages
{
    /// <summary>
    /// A listening port is found by its app (the app running in this process when it was made), name and trust.
    /// A message is delivered on the main loop while it runs, else at once. A listening port also listens on its
    /// local socket, and a port that listens in no process here is looked for there.
    /// </summary>
    public class MessagePort : IDisposable
    {
        private static readonly List<MessagePort> listening = new List<MessagePort>();
        private Socket server;

        public MessagePort(string portName, bool trusted)
        {
            if (string.IsNullOrEmpty(portName))
            {
                throw new ArgumentException("no port name");
            }
            PortName = portName;
            Trusted = trusted;
            AppId = ApplicationManager.CurrentId ?? PackageStore.CurrentAppId;
        }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public string PortName { get; }

        public bool Trusted { get; }

        internal string AppId { get; }

        public bool Listening
        {
            get
            {
                lock (listening)
                {
                    return listening.Contains(this);
                }
            }
        }

        internal static MessagePort Find(string appId, string portName, bool trusted)
        {
            lock (listening)
            {
                return listening.Find(p => p.AppId == appId && p.PortName == portName && p.Trusted == trusted);
            }
        }

        public void Listen()
        {
            lock (listening)
            {
                if (listening.Contains(this) || Find(AppId, PortName, Trusted) != null)
                {
                    throw new InvalidOperationException("the port already listens: " + PortName);
                }
                listening.Add(this);
                server = LocalPorts.Listen(SocketName(PortName, Trusted), AppId, Serve);
            }
        }

        private static string SocketName(string portName, bool trusted) => trusted ? portName + "#trusted" : portName;

        // One message a connection: the sender's app, port and trust, then the bundle (Bundle.Encode), a line each.
        private void Serve(NetworkStream stream)
        {
            if (LocalPorts.Read(stream, out _, out byte[] data))
            {
                string[] f = Encoding.UTF8.GetString(data).Split('\n', 4);
                Deliver(this, new MessageReceivedEventArgs(Bundle.Decode(f[3]), new RemoteValues(f[0], f[1], f[2] == "1")));
            }
        }

        private static void Deliver(MessagePort target, MessageReceivedEventArgs args)
        {
            if (MainLoop.LoopThread != null)
            {
                MainLoop.Post(() => target.MessageReceived?.Invoke(target, args));
            }
            else
            {
                target.MessageReceived?.Invoke(target, args);
            }
        }

        private void CloseSocket()
        {
            if (server != null)
            {
                LocalPorts.Close(server, SocketName(PortName, Trusted), AppId);
                server = null;
            }
        }

        public void StopListening()
        {
            lock (listening)
            {
                if (!listening.Remove(this))
                {
                    throw new InvalidOperationException("the port does not listen: " + PortName);
                }
                CloseSocket();
            }
        }

        /// <summary>Sends a copy of the bundle to a listening port; InvalidOperationException when there is none.</summary>
        public void Send(Bundle message, string remoteAppId, string remotePortName)
        {
            Send(message, remoteAppId, remotePortName, false);
        }

        public void Send(Bundle message, string remoteAppId, string remotePortName, bool trusted)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            MessagePort target = Find(remoteAppId, remotePortName, trusted);
            if (target == null)
            {
                using (var remote = LocalPorts.Connect(SocketName(remotePortName, trusted), remoteAppId, false))
                {
                    if (remote == null)
                    {
                        throw new InvalidOperationException($"no port {remotePortName} of {remoteAppId} listens");
                    }
                    LocalPorts.Write(remote, 0, Encoding.UTF8.GetBytes(AppId + "\n" + PortName + "\n" + (Trusted ? "1" : "0") + "\n" + message.Encode()));
                }
                return;
            }
            Deliver(target, new MessageReceivedEventArgs(new Bundle(message.SafeBundleHandle), new RemoteValues(AppId, PortName, Trusted)));
        }

        /// <summary>True while a port of that app, name and trust listens in another process.</summary>
        internal static bool ListensElsewhere(string appId, string portName, bool trusted)
        {
            using (var remote = LocalPorts.Connect(SocketName(portName, trusted), appId, false))
            {
                return remote != null;
            }
        }

        public void Dispose()
        {
            lock (listening)
            {
                listening.Remove(this);
                CloseSocket();
            }
        }
    }
}
