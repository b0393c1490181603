/*
 * Tracks a motion's time window in nanoseconds taken from SteadyClock, along with a curve type and
 * a working flag that SetDone clears.
 */
using System;

namespace Tizen.TV.FLUX.Component.Extension {
	internal struct SRatio {
		public ulong begin;
		public ulong end;
		public ulong current;
		public CurveType curveType;
		public string motionName;
        public bool bWorking;

		public void SetDuration( uint duration, CurveType type = CurveType.Normal)
		{
			current = begin = SteadyClock.GetNanoseconds();
			// Converts milliseconds to nanoseconds: a duration of 300 makes end equal to begin
			// plus 300000000. A duration of 0 gives end equal to begin.
			end = begin + (duration * 1000000UL);
			curveType = type;
            bWorking = true;
        }

		public void Set(ulong begin, ulong end)
		{
			current = this.begin = begin;
			this.end = end;
		}

        public Boolean FlagDone()
        {
            return (!bWorking);
        }
        
        public void SetDone()
        {
            bWorking = false;
        }
        
        /// <summary>
        /// Clamps the spent time to the range from 0 to end minus begin; for example, begin 100,
        /// end 400 and current 500 give 300.
        /// </summary>
        public ulong SpentTime()
		{
			if (begin > current)
			{
				return 0;
			}
			if (current >= end)
			{
				return end - begin;
			}
			return current - begin;
		}

		public override string ToString()
		{
			return $"Ratio " +
				$" {begin}:{current}:{end} " +
				$" TYPE:{curveType}";
		}
	}
}
