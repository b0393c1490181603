/*
 * Keeps, for the whole process, the set of service ids whose recording was started through this
 * class, behind one shared instance. Every method locks that same set, so calls from several
 * threads see a consistent count and membership. The queries only ever answer Recording or Idle.
 */
using System.Collections.Generic;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The recordings the channel list started, by service id
    /// </summary>
    public class PVRState
    {
        private static readonly PVRState instance = new PVRState();
        /// <summary>
        /// Also serves as the lock object for every method.
        /// </summary>
        private readonly HashSet<ulong> recording = new HashSet<ulong>();

        public static PVRState Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Membership of the one id only: Recording when it is in the set, Idle otherwise.
        /// </summary>
        public RecordingMode IsRecordingOrTimeShift(ulong serviceId)
        {
            lock (recording)
            {
                return recording.Contains(serviceId) ? RecordingMode.Recording : RecordingMode.Idle;
            }
        }

        /// <summary>Whether any channel is being recorded.</summary>
        public RecordingMode GetRecordingMode()
        {
            lock (recording)
            {
                return recording.Count > 0 ? RecordingMode.Recording : RecordingMode.Idle;
            }
        }

        /// <summary>
        /// True only for an id not yet in the set; starting the same id again returns false and
        /// changes nothing.
        /// </summary>
        public bool StartRecording(ulong serviceId)
        {
            lock (recording)
            {
                return recording.Add(serviceId);
            }
        }
    }
}
