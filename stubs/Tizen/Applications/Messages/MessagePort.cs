// Stand-in for the OS message port (Tizen.Applications.Messages.MessagePort): bundles sent between the ports of this process.
using System;
using System.Collections.Generic;

namespace Tizen.Applications.Messages
{
    /// <summary>
    /// A listening port is found by its app (the app running in this process when it was made), name and trust.
    /// A message is delivered on the main loop while it runs, else at once.
    /// </summary>
    public class MessagePort : IDisposable
    {
        private static readonly List<MessagePort> listening = new List<MessagePort>();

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
                throw new InvalidOperationException($"no port {remotePortName} of {remoteAppId} listens");
            }
            var args = new MessageReceivedEventArgs(new Bundle(message.SafeBundleHandle), new RemoteValues(AppId, PortName, Trusted));
            if (MainLoop.LoopThread != null)
            {
                MainLoop.Post(() => target.MessageReceived?.Invoke(target, args));
            }
            else
            {
                target.MessageReceived?.Invoke(target, args);
            }
        }

        public void Dispose()
        {
            lock (listening)
            {
                listening.Remove(this);
            }
        }
    }
}
