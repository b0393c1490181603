using System;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

internal static partial class Interop
{
    internal static partial class DisplayRotator
    {
        [DllImport(Libraries.DisplayRotator, EntryPoint = "display_rotator_is_supported", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsSupported();

        [DllImport(Libraries.DisplayRotator, EntryPoint = "display_rotator_get_status", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetStatus(IntPtr status);

        [DllImport(Libraries.DisplayRotator, EntryPoint = "display_rotator_set_orientation", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetOrientation(int orientation);

        [DllImport(Libraries.DisplayRotator, EntryPoint = "display_rotator_register_callback", CallingConvention = CallingConvention.Cdecl)]
        public static extern int RegisterCallback(DisplayRotatorEventCallback call_back, IntPtr data);

        [DllImport(Libraries.DisplayRotator, EntryPoint = "display_rotator_unregister_callback", CallingConvention = CallingConvention.Cdecl)]
        public static extern int UnRegisterCallback(DisplayRotatorEventCallback call_back);
    }

    internal static partial class Libraries
    {
        public const string DisplayRotator = "libdisplay-rotator.so";
    }
}

namespace Tizen.TV.System.DisplayRotator
{
    /// <summary>
    /// Display Rotator Status.
    /// </summary>
    public class DisplayRotator
    {
        internal const string LogTag = "DisplayRotator";
        /// <summary>
        /// These fields are static, so every instance shares the same support flag, status, and
        /// running state.
        /// </summary>
        private static bool _is_supported = false;
        private static DisplayRotatorStatus _status = DisplayRotatorStatus.Stopped;
        private static DisplayRotatorOrientation _orientation = DisplayRotatorOrientation.Landscape;
        /// <summary>
        /// -1 marks that no angle has been read yet; it is replaced by the first status read or the
        /// first event.
        /// </summary>
        private static float _angle = -1;
        private Interop.DisplayRotatorStatusStruct _status_struct;

        /// <summary>
        /// Unlike the other classes, each call opens and closes its own Cynara session, so
        /// construction always checks the privilege fresh.
        /// </summary>
        private void CheckPrivilege()
        {
            string smackLabel;
            string uid;
            string clientSession = "";
            string privilegeName = "http://tizen.org/privilege/internal/default/platform";

            if (0 != Cynara.CynaraInitialize(false))
            {
                throw new Exception("Cynara Initialization Fail");
            }

            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();

            try
            {
                // A denied privilege throws here, and the finally block still closes the session.
                if ((int)CynaraResult.CYNARA_API_ACCESS_ALLOWED != Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName))
                    throw new MethodAccessException(privilegeName);
            }
            catch (ObjectDisposedException exc)
            {
                Log.Error(LogTag, exc.Message);
            }
            finally
            {
                Cynara.CynaraFinish();
            }
        }

        /// <summary>
        /// Initialize Display Rotator.
        /// </summary>
        public DisplayRotator()
        {
            try
            {
                CheckPrivilege();
                // _is_supported is set only if the privilege check passes; every later operation
                // returns early while it stays false.
                _is_supported = Interop.DisplayRotator.IsSupported();
                Log.Info(LogTag, "DisplayRotator Supported: " + _is_supported);
                GetStatus();
                Log.Info(LogTag, "Create DisplayRotator");
            }
            catch (MethodAccessException e)
            {
                Log.Error(LogTag, e.Message);
                throw;
            }
            catch (Exception e)
            {
                Log.Error(LogTag, e.Message);
            }
        }

        /// <summary>
        /// Check if Display Rotator is Supported in current device or not.
        /// </summary>
        /// <value>
        /// A value indicating whether rotator IsSupported.
        /// </value>
        public static bool IsSupported {
            get {
                try {
                    return Interop.DisplayRotator.IsSupported();
                }
                catch (Exception e) {
                    Log.Error(LogTag, e.Message);
                    // If the native query throws, the value cached at construction is returned
                    // instead.
                    return _is_supported;
                }
            }
            private set { }
        }

        /// <summary>
        /// Rotator's Status.
        /// </summary>
        /// <seealso cref="DisplayRotatorStatus"/>
        public DisplayRotatorStatus Status {
            get {
                try {
                    // While the event callback is registered, events keep the cached values
                    // current, so no native query is made.
                    if (_is_running == false) GetStatus();
                }
                catch (Exception e) {
                    Log.Error(LogTag, e.Message);
                }
                return _status;
            }
            private set { }
        }

        /// <summary>
         /// Current rotator's orientation.
         /// </summary>
         /// <seealso cref="DisplayRotatorOrientation"/>
        public DisplayRotatorOrientation Orientation {
            get {
                try {
                    if (_is_running == false) GetStatus();
                }
                catch (Exception e) {
                    Log.Error(LogTag, e.Message);
                }
                return _orientation;
            }
            // This setter can throw ArgumentException, NotReadyException, AbnormalException,
            // DevBreakDownException, OnRunningException or InvalidOperationException.
            set { SetOrientation(value); }
        }

        /// <summary>
        /// Display Rotator data updated event.
        /// </summary>
        public event EventHandler<DisplayRotatorDataUpdatedEventArgs> DataUpdated {
            add {
                try {
                    // The handler is static, so subscribers on any instance share one native
                    // registration.
                    _event_handler += value;
                    // Start returns early if the callback is already registered, so adding more
                    // handlers registers only once.
                    if (_event_handler != null) Start();
                }
                catch (Exception e) {
                    Log.Error(LogTag, e.Message);
                }
            }
            remove  {
                try {
                    _event_handler -= value;
                    // The native callback is unregistered only after the last handler is removed.
                    if (_event_handler == null) Stop();
                }   catch (Exception e) {
                    Log.Error(LogTag, e.Message);
                }
            }
        }

        private static event EventHandler<DisplayRotatorDataUpdatedEventArgs> _event_handler = null;
        /// <summary>
        /// The delegate is held in a static field so it is not collected while native code still
        /// holds it.
        /// </summary>
        private static Interop.DisplayRotator.DisplayRotatorEventCallback _callback = null;

        /// <summary>
        /// This runs on the native caller's thread; it updates the shared static fields without a
        /// lock and always returns true.
        /// </summary>
        private static bool event_callback(IntPtr statusPtr, IntPtr data)
        {
            Interop.DisplayRotatorStatusStruct statusStruct = Interop.IntPtrToEventStruct(statusPtr);
            _status = statusStruct.status;
            _orientation = statusStruct.orientation;
            _angle = statusStruct.angle;
            Log.Info(LogTag, "Status:" + _status + " Orientation:" + _orientation + " Angle:" + _angle);
            _event_handler?.Invoke(null, new DisplayRotatorDataUpdatedEventArgs(statusStruct.status, statusStruct.orientation, statusStruct.angle));
            return true;
        }

        private static bool _is_running = false;

        private void Start()
        {
            if (_is_supported == false)
                return;
            if (_is_running == true)
                return;
            // A new delegate is created and kept in _callback so Stop can unregister the same
            // instance.
            _callback = new Interop.DisplayRotator.DisplayRotatorEventCallback(event_callback);
            int ret = Interop.DisplayRotator.RegisterCallback(_callback, IntPtr.Zero);
            if (ret != 0)
            {
                throw new InvalidOperationException("Error setting event callback for DisplayRotator");
            }
            // _is_running is set only after registration succeeds, so a failed Start can be
            // retried.
            _is_running = true;
        }

        private void Stop()
        {
            if (_is_supported == false)
                return;
            if (_is_running == false)
                return;
            int ret = Interop.DisplayRotator.UnRegisterCallback(_callback);
            if (ret != 0)
            {
                throw new InvalidOperationException("Error unsetting event callback for DisplayRotator");
            }
            // The delegate reference is dropped only after the native side confirms it has
            // unregistered.
            _callback = null;
            _is_running = false;
            Log.Info(LogTag, "Success to stop");
        }

        /// <summary>
        /// Get current status.
        /// </summary>
        private void GetStatus()
        {
            IntPtr ptr = IntPtr.Zero;
            if (_is_supported == false)
                return;
            try {
                // An unmanaged buffer the size of the status struct is allocated, filled natively,
                // then read back; the finally block frees it even when a nonzero code throws.
                ptr = Marshal.AllocHGlobal(Marshal.SizeOf<Interop.DisplayRotatorStatusStruct>(_status_struct));
                Marshal.StructureToPtr(_status_struct, ptr, false);
                int ret = Interop.DisplayRotator.GetStatus(ptr);
                if (ret != 0)
                {
                    throw new InvalidOperationException("Error getting status for DisplayRotator");
                }

                Interop.DisplayRotatorStatusStruct statusStruct = Interop.IntPtrToEventStruct(ptr);
                _status = statusStruct.status;
                _orientation = statusStruct.orientation;
                _angle = statusStruct.angle;
                Log.Info(LogTag, "Status:" + _status + " Orientation:" + _orientation + " Angle:" + _angle);
            }
            finally {
                if (ptr != IntPtr.Zero) Marshal.FreeHGlobal(ptr);
            }
        }

        private void SetOrientation(DisplayRotatorOrientation Orientation)
        {
            int ret = 0;
            if (_is_supported == false)
                return;
            ret = Interop.DisplayRotator.SetOrientation((int)Orientation);
            // The native return code is mapped onto DisplayRotatorError to choose which exception
            // to raise.
            DisplayRotatorError _err = (DisplayRotatorError)ret;

            if (DisplayRotatorError.NotSupported == _err)
            {
                throw new ArgumentException("Error Invalid argumenut :" + Orientation);
            }
            if (DisplayRotatorError.Fail == _err)
            {
                Log.Info(LogTag, "Failed to set orientation. Check current status");
                // Fail is refined by re-reading the status, so the exception type reflects the
                // rotator's state at that moment.
                GetStatus();
                Log.Error(LogTag, "Status on failure : " + _status);
                if (DisplayRotatorStatus.NotReady == _status)
                {
                    throw new NotReadyException("Display rotator is not yet ready");
                }
                if (DisplayRotatorStatus.Abnormal == _status)
                {
                    throw new AbnormalException("Abnormal operation status.");
                }
                if (DisplayRotatorStatus.BreakDown == _status)
                {
                    throw new DevBreakDownException("Display Rotator has broken");
                }
                if (DisplayRotatorStatus.RunningClockwise == _status || DisplayRotatorStatus.RunningCounterclockwise == _status)
                {
                    throw new OnRunningException("It's already running");
                }
                // Any other status after a failure ends as InvalidOperationException.
                throw new InvalidOperationException("Failed to rotate display");
            }
            // Return codes other than NotSupported and Fail are treated as success.
            Log.Info(LogTag, "Success to set orientation to " + Orientation);
        }
    }

    /// <summary>
    /// It describes an event that is raised when the data is changed.
    /// </summary>
    public class DisplayRotatorDataUpdatedEventArgs : EventArgs
    {
        internal  DisplayRotatorDataUpdatedEventArgs(DisplayRotatorStatus status, DisplayRotatorOrientation orientation, float angle)
        {
            Status = status;
            Orientation = orientation;
            Angle = angle;
            Log.Debug("DisplayRotator", "Status: " + Status + " Orientation: " + Orientation + "Angle: " + Angle);
        }

        /// <summary>
        /// Rotator's Status.
        /// </summary>
        /// <seealso cref="DisplayRotatorStatus"/>
        public DisplayRotatorStatus Status { get; private set; }
        /// <summary>
        /// Current rotator's orientation.
        /// </summary>
        /// <seealso cref="DisplayRotatorOrientation"/>
        public DisplayRotatorOrientation Orientation { get; private set; }
        /// <summary>
        /// Current rotator's angle. Degree is unsigned.
        /// </summary>
        public float Angle { get; private set; }

    }

    /// <summary>
    /// The exception that is thrown when on running error occurs.
    /// </summary>
    public class OnRunningException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the OnRunningException class.
        /// </summary>
        public OnRunningException() : base() { }
        /// <summary>
        /// Constructing the OnRunningException class with specified message string.
        /// </summary>
        /// <param name="message">The Error message that explains the reason of exception.</param>
        public OnRunningException(string message) : base(message) { }
    }

    /// <summary>
    /// The exception that is thrown when display rotator is not yet ready.
    /// </summary>
    public class NotReadyException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the NotReadyException class.
        /// </summary>
        public NotReadyException() : base() { }
        /// <summary>
        /// Constructing the NotReadyException class with specified message string.
        /// </summary>
        /// <param name="message">The Error message that explains the reason of exception.</param>
        public NotReadyException(string message) : base(message) { }
    }

    /// <summary>
    /// The exception that is thrown when display rotator is in the abnormal state.
    /// </summary>
    public class AbnormalException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the AbnormalException class.
        /// </summary>
        public AbnormalException() : base() { }
        /// <summary>
        /// Constructing the AbnormalException class with specified message string.
        /// </summary>
        /// <param name="message">The Error message that explains the reason of exception.</param>
        public AbnormalException(string message) : base(message) { }
    }

    /// <summary>
    /// The exception that is thrown when display rotator is broken.
    /// </summary>
    public class DevBreakDownException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the DevBreakDownException class.
        /// </summary>
        public DevBreakDownException() : base() { }
        /// <summary>
        /// Constructing the DevBreakDownException class with specified message string.
        /// </summary>
        /// <param name="message">The Error message that explains the reason of exception.</param>
        public DevBreakDownException(string message) : base(message) { }
    }
}
