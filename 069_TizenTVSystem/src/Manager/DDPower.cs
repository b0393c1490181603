using System;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// Provides the data for the PowerStateChanged event.
    /// </summary>
    /// <since_tizen> 9999 </since_tizen>
    public class PowerStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the previous power state.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public PowerState PrevState { get; internal set; }
        /// <summary>
        /// Gets the current power state.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public PowerState CurState { get; internal set; }
        /// <summary>
        /// Gets the previous ambient mode.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public AmbientMode PrevMode { get; internal set; }
        /// <summary>
        /// Gets the current ambient mode.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public AmbientMode CurMode { get; internal set; }
    }

    /// <summary>
    /// Provides the data for the PowerStateChanging event.
    /// </summary>
    /// <since_tizen> 9999 </since_tizen>
    public class PowerStateChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the next power state.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public PowerState NextState { get; internal set; }
        /// <summary>
        /// Gets the power off type.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public PowerOffType OffType { get; internal set; }
    }

    /// <summary>
    /// Provides the data for the wake-up event.
    /// </summary>
    /// <since_tizen> 9999 </since_tizen>
    public class WakeUpEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the power wake-up reason.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public PowerWakeupReason Reason { get; internal set; }
        /// <summary>
        /// Gets the boot info.
        /// </summary>
        public BootInfo Info;
    }

    /// <summary>
    /// Provides the data for the PowerOff event.
    /// </summary>
    /// <since_tizen> 9999 </since_tizen>
    public class PowerOffEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the power off reason.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public PowerOffReason Reason { get; internal set; }
        /// <summary>
        /// Gets the power off type.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public PowerOffType OffType { get; internal set; }
        /// <summary>
        /// Gets the device status based on the power off.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public bool InActiveMode { get; internal set; }
    }

    /// <summary>
    /// BootInfo defines basic boot information.
    /// </summary>
    /// <since_tizen> 9999 </since_tizen>
    public class BootInfo
    {
        /// <summary>
        /// Reason detailed description.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public string Reason { get; }

        /// <summary>
        /// Boot sub reason detailed description.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public string SubReason { get; }

        /// <summary>
        /// Boot information detailed description.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public string Description { get; }

        /// <summary>
        /// Reason ID.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public int ReasonId { get; }

        /// <summary>
        /// Power state indicator.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public int PowerState { get; }

        /// <summary>
        /// Low power indicator.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public bool LowPower { get; }

        /// <summary>
        /// Standby reboot indicator.
        /// </summary>
        /// <since_tizen> 9999 </since_tizen>
        public bool StandbyReboot { get; }

        /// <summary>
        /// Boot information constructor.
        /// </summary>
        /// <param name="reason">Reason</param>
        /// <param name="subreason">Sub reason</param>
        /// <param name="reasonid">Reason ID</param>
        /// <param name="powerstate">Power state</param>
        /// <param name="lowpower">Low power mode</param>
        /// <param name="standby_reboot">Standby reboot</param>
        /// <param name="description">Description</param>
        public BootInfo(string reason, string subreason, int reasonid, int powerstate, bool lowpower, bool standby_reboot, string description)
        {
            // Arguments are stored as passed, with no validation or null substitution.
            Reason = reason;
            SubReason = subreason;
            ReasonId = reasonid;
            PowerState = powerstate;
            LowPower = lowpower;
            StandbyReboot = standby_reboot;
            Description = description;
        }
    }
}
