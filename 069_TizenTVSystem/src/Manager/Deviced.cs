using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.System.Manager
{
    /// <summary>
    /// The power device of the set: its power state, wake-up reason and ambient mode, and the power events.
    /// </summary>
    /// <since_tizen> 9999 </since_tizen>
    public static class Deviced
    {
        /// <summary>
        /// Gets the current power state.
        /// </summary>
        public static PowerState DevicePowerGetState()
        {
            Interop.Deviced.deviced_power_get_state(out int state);
            return (PowerState)state;
        }

        /// <summary>
        /// Requests a power state; <paramref name="flag"/> is passed to the device as it is.
        /// </summary>
        /// <returns>0 on success, otherwise an error value.</returns>
        public static int DevicePowerSetState(PowerState state, int flag)
        {
            return Interop.Deviced.deviced_power_set_state((int)state, flag);
        }

        /// <summary>
        /// Gets why the set woke up last.
        /// </summary>
        public static PowerWakeupReason DevicePowerGetWakeupReason()
        {
            Interop.Deviced.deviced_power_get_wakeup_reason(out int reason);
            return (PowerWakeupReason)reason;
        }

        /// <summary>
        /// Gets the current ambient mode.
        /// </summary>
        public static AmbientMode GetAmbientMode()
        {
            Interop.Deviced.deviced_get_ambient_mode(out int mode);
            return (AmbientMode)mode;
        }

        /// <summary>
        /// Gets the ambient type flags of the set.
        /// </summary>
        public static int GetAmbientType()
        {
            Interop.Deviced.deviced_get_ambient_type(out int type);
            return type;
        }

        /// <summary>
        /// Raised when the power state or the ambient mode has changed.
        /// </summary>
        public static event EventHandler<PowerStateChangedEventArgs> StateChanged
        {
            add
            {
                // The native callback is registered with the first handler and removed with the last.
                if (stateChangedHandlers == null)
                {
                    stateChangedListener = (prevState, curState, prevMode, curMode, userData) =>
                    {
                        stateChangedHandlers?.Invoke(null, new PowerStateChangedEventArgs
                        {
                            PrevState = (PowerState)prevState,
                            CurState = (PowerState)curState,
                            PrevMode = (AmbientMode)prevMode,
                            CurMode = (AmbientMode)curMode
                        });
                    };
                    Interop.Deviced.deviced_power_set_state_changed_cb(Marshal.GetFunctionPointerForDelegate(stateChangedListener), IntPtr.Zero);
                }
                stateChangedHandlers += value;
            }
            remove
            {
                stateChangedHandlers -= value;
                if (stateChangedHandlers == null && stateChangedListener != null)
                {
                    Interop.Deviced.deviced_power_unset_state_changed_cb(Marshal.GetFunctionPointerForDelegate(stateChangedListener));
                    stateChangedListener = null;
                }
            }
        }

        private static event EventHandler<PowerStateChangedEventArgs> stateChangedHandlers;
        private static Interop.Deviced.StateChangedCb stateChangedListener;

        /// <summary>
        /// Raised when the set enters the background standby (it powers off while parts keep running).
        /// </summary>
        public static event EventHandler<PowerOffEventArgs> EnteredBackGroundStandby
        {
            add
            {
                if (backGroundStandbyHandlers == null)
                {
                    backGroundStandbyListener = (reason, offType, inActiveMode, userData) =>
                    {
                        backGroundStandbyHandlers?.Invoke(null, new PowerOffEventArgs
                        {
                            Reason = (PowerOffReason)reason,
                            OffType = (PowerOffType)offType,
                            InActiveMode = inActiveMode
                        });
                    };
                    Interop.Deviced.deviced_power_set_background_standby_cb(Marshal.GetFunctionPointerForDelegate(backGroundStandbyListener), IntPtr.Zero);
                }
                backGroundStandbyHandlers += value;
            }
            remove
            {
                backGroundStandbyHandlers -= value;
                if (backGroundStandbyHandlers == null && backGroundStandbyListener != null)
                {
                    Interop.Deviced.deviced_power_unset_background_standby_cb(Marshal.GetFunctionPointerForDelegate(backGroundStandbyListener));
                    backGroundStandbyListener = null;
                }
            }
        }

        private static event EventHandler<PowerOffEventArgs> backGroundStandbyHandlers;
        private static Interop.Deviced.BackGroundStandbyCb backGroundStandbyListener;
    }
}
