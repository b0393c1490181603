/*
 * Initialises the native PVR service once and hands out the four API singletons. Each
 * Get*APIInstance call runs _Init before returning its singleton. _Init calls the native init only
 * while the static flagInit is false. Destroy clears the flag and tears down the native service,
 * so a later Get*APIInstance call initialises it again. On devices without PVR support, _Init and
 * Destroy both return 0 without touching native code.
 */
using System;
using Tizen.TV.System.Config;

namespace Tizen.TV.Broadcast.Pvr
{
    public class PvrService
    {
        /// <summary>
        /// Tracks whether native init has run since the last Destroy; static, so it is shared by
        /// every caller in the process.
        /// </summary>
        private static bool flagInit = false;

        public PvrService()
        {
            // Constructing a PvrService requires the internal platform privilege; the static
            // methods do not go through this check.
            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }

        }

        ~PvrService()
        {

        }

        private static int _Init()
        {
            Interop.Logger.Fatal("PvrService Init");

            int ret = 0;

            if (!PrivilegeChecker.IsSupported())
            {
                Interop.Logger.Fatal("PvrService doesn't supported");
                return ret;
            }

            if (!flagInit)
            {
                // flagInit becomes true whatever the native init returns, so a failed init is not
                // repeated until Destroy clears the flag.
                ret = PvrServiceCTypeAPI.svc_pvr_service_init();
                flagInit = true;
            }
            else
            {
                Interop.Logger.Fatal("PvrService has already Init");
                // 1 marks a repeat call rather than an error.
                ret = 1;
            }
            return ret;
        }

        public static int Destroy()
        {
            Interop.Logger.Fatal("PvrService Destroy");
            if (!PrivilegeChecker.IsSupported())
            {
                Interop.Logger.Fatal("PvrService doesn't supported");
                return 0;
            }

            // Cleared before the native destroy, so the next _Init calls native init again even if
            // destroy fails.
            flagInit = false;
            return PvrServiceCTypeAPI.svc_pvr_service_destroy();
        }

        public static DeviceAPI GetDeviceAPIInstance()
        {
            // The _Init result is ignored, so the singleton is returned even when init failed or
            // PVR is unsupported; in the unsupported case its methods throw
            // NotImplementedException.
            _Init();
            return DeviceAPI.GetInstance(); ;
        }

        public static ControlAPI GetControlAPIInstance()
        {
            _Init();
            return ControlAPI.GetInstance();
        }

        public static RegisterAPI GetRegisterAPIInstance()
        {
            _Init();
            return RegisterAPI.GetInstance(); ;
        }

        public static UtilAPI GetUtilAPIInstance()
        {
            _Init();
            return UtilAPI.GetInstance();
        }
    }
}
