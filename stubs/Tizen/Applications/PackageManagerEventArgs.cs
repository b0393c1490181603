// Stand-in for the OS package event data (Tizen.Applications.PackageManagerEventArgs).
using System;

namespace Tizen.Applications
{
    public class PackageManagerEventArgs : EventArgs
    {
        internal PackageManagerEventArgs(string packageId, PackageType packageType, PackageEventType eventType, PackageEventState state, int progress)
        {
            PackageId = packageId;
            PackageType = packageType;
            EventType = eventType;
            State = state;
            Progress = progress;
        }

        public string PackageId { get; }

        public PackageType PackageType { get; }

        public PackageEventType EventType { get; }

        public PackageEventState State { get; }

        public int Progress { get; }
    }
}
