/*
 * Wraps the PVR storage-device operations as a lazily created singleton built the same way as
 * ControlAPI. These cover the performance test, the default recording device, the device list and
 * info, and availability. GetInstance builds the instance once under a lock. The constructor
 * stores PVR support in a static flag and throws MethodAccessException without the internal
 * platform privilege. Each method throws NotImplementedException when PVR is unsupported;
 * otherwise it logs and returns the native status code.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.Config;
using Tizen.TV.Broadcast.Pvr.Types;

namespace Tizen.TV.Broadcast.Pvr
{
    public class DeviceAPI
    {
        /// <summary>
        /// Null until a successful construction; a constructor that throws leaves it null so the
        /// next GetInstance call retries.
        /// </summary>
        private static DeviceAPI instance = null;
        private static readonly object looker = new object();
        /// <summary>
        /// Static and overwritten at construction, so the support value read then applies to every
        /// method below.
        /// </summary>
        private static bool isSupportPVR = true;

        private DeviceAPI()
        {
            // Recorded before the privilege check, so the flag changes even if construction then
            // fails.
            isSupportPVR = PrivilegeChecker.IsSupported();

            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

        public static DeviceAPI GetInstance()
        {
            Interop.Logger.Fatal("==================== Run GetInstance ====================");
            // Double-checked locking so only one thread ever constructs the instance.
            if (instance == null)
            {
                lock (DeviceAPI.looker)
                {
                    if (instance == null)
                    {
                        instance = new DeviceAPI();
                        return instance;
                    }
                }
            }

            return instance;
        }

        public int IsNeedPerformanceTest(ref bool result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsNeedPerformanceTest ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_need_performance_test(ref tmpResult);
                // Only a native value of 1 becomes true; 0 or any other value becomes false, and
                // result is written even when ret reports failure.
                result = (tmpResult == 1) ? true : false;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int StartPerformanceTest(int devHandle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run StartPerformanceTest ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_start_performance_test(devHandle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The test outcome is read back in a call separate from StartPerformanceTest and written
        /// into result.
        /// </summary>
        public int GetPerformanceTestResult(int devHandle, ref PsResult result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetPerformanceTestResult ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_performance_test_result(devHandle, ref result);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Sets the default recording device by its int handle; GetDefaultRecDevice reads it back.
        /// </summary>
        public int SetDefaultRecDevice(int devHandle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run SetDefaultRecDevice ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_set_default_rec_device(devHandle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int GetDefaultRecDevice(ref int devHandle)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetDefaultRecDevice ====================");
                int ret = PvrServiceCTypeAPI.svc_pvr_get_default_rec_device(ref devHandle);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// [Out] makes the marshaller copy the array elements back to the caller after the call.
        /// </summary>
        public int GetDeviceList([Out] int[] deviceHandleList, ref int numOfItem)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetDeviceList ====================");
                // The capacity handed to native code is the array length, so the caller sizes
                // deviceHandleList; a null array throws NullReferenceException before the native
                // call.
                int ret = PvrServiceCTypeAPI.svc_pvr_get_device_list(deviceHandleList, deviceHandleList.Length, ref numOfItem);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int GetDeviceInfo(int devHandle, ref PsDeviceInfo devInfo)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run GetDeviceInfo ====================");
                // devInfo is filled in place through the ref struct.
                int ret = PvrServiceCTypeAPI.svc_pvr_get_device_info(devHandle, ref devInfo);
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        public int IsAvailableDevice(ref DeviceStatus result)
        {
            if (isSupportPVR)
            {
                Interop.Logger.Fatal("==================== Run IsAvailableDevice ====================");
                uint tmpResult = 0; // boolean 
                int ret = PvrServiceCTypeAPI.svc_pvr_is_available(ref tmpResult);
                // The raw uint is cast straight to DeviceStatus with no 0/1 mapping, so any value
                // native code writes passes through, including one with no named member.
                result = (DeviceStatus)tmpResult;
                return ret;
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
