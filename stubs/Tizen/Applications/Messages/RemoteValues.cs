// Stand-in for the OS message sender data (Tizen.Applications.Messages.RemoteValues).
namespace Tizen.Applications.Messages
{
    public class RemoteValues
    {
        internal RemoteValues(string appId, string portName, bool trusted)
        {
            AppId = appId;
            PortName = portName;
            Trusted = trusted;
        }

        public string AppId { get; }

        public string PortName { get; }

        public bool Trusted { get; }
    }
}
