/*
 * Holds a time-lock window as two ushort times and a LockedMode. The times are set only by the
 * constructor and can only be read, while lockedMode is a writable internal field that starts as
 * Always unless the constructor replaces it.
 */
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class TimeLockData
    {
        private ushort startTime;
        private ushort endTime;
        internal LockedMode lockedMode = LockedMode.Always;

        public TimeLockData(ushort startTime, ushort endTime, LockedMode mode)
        {
            this.startTime = startTime;
            this.endTime = endTime;
            this.lockedMode = mode;
        }
        public ushort LockedTimeStart
        {
            get
            {
                return this.startTime;
            }
        }

        public ushort LockedTimeEnd
        {
            get
            {
                return this.endTime;
            }
        }
        
    }
}
