// Stand-in for the OS remote message port (Tizen.Applications.Messages.RemotePort): another app's port, running when it listens here or in another process.
using System;

namespace Tizen.Applications.Messages
{
    public class RemotePort : IDisposable
    {
        public RemotePort(string appId, string portName, bool trusted)
        {
            AppId = appId;
            PortName = portName;
            Trusted = trusted;
        }

        public string AppId { get; }

        public string PortName { get; }

        public bool Trusted { get; }

        /// <summary>True while a port of that app, name and trust listens in this process or another.</summary>
        public bool IsRunning()
        {
            return MessagePort.Find(AppId, PortName, Trusted) != null || MessagePort.ListensElsewhere(AppId, PortName, Trusted);
        }

        public void Dispose()
        {
        }
    }
}
