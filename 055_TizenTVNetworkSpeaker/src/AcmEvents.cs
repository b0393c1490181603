using System;

namespace Tizen.TV.Network.Speaker
{
    /// <summary>
    /// The Multiroom change that <see cref="AcmApi.MultiroomChanged"/> reports.
    /// </summary>
    public class MultiroomChangeEvent : EventArgs
    {
        /// <summary>
        /// The kind of change, as the NAM service gives it.
        /// </summary>
        public uint MultiroomChangeType { get; set; }
    }

    /// <summary>
    /// A NAM service event that <see cref="AcmApi.NamServiceNotify"/> reports, with its data as the service gives it.
    /// </summary>
    public class NamServiceEvent : EventArgs
    {
        public uint EventType { get; set; }
        public IntPtr DataPtr { get; set; }
        public uint DataLen { get; set; }
    }
}
