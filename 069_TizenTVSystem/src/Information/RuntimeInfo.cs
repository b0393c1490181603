using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using Tizen.TV.Security.Privilege;

internal static partial class Interop
{
    internal static partial class RuntimeInfo
    {
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_value_int", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_value_int_0(Tizen.TV.System.Information.RuntimeInfoKeyE key, out int value)
        ;
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_value_bool", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_value_bool_0(Tizen.TV.System.Information.RuntimeInfoKeyE key, out bool value)
        ;
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_value_double", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_value_double_0(Tizen.TV.System.Information.RuntimeInfoKeyE key, out double value)
        ;
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_value_string", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_value_string_0(Tizen.TV.System.Information.RuntimeInfoKeyE key, out string value)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_set_changed_cb", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_set_changed_cb_0(Tizen.TV.System.Information.RuntimeInfoKeyE key, global::System.IntPtr callback, global::System.IntPtr userData)
        ;
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_unset_changed_cb", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_unset_changed_cb_0(Tizen.TV.System.Information.RuntimeInfoKeyE key)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_system_memory_info", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_system_memory_info_0(global::System.IntPtr runtimeMemoryInfo)
        ;
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_process_memory_info", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_process_memory_info_0(out int processMemoryInfoPid, int size, out global::System.IntPtr processMemoryInfo)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_cpu_usage", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_cpu_usage_0(global::System.IntPtr usage)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_process_cpu_usage", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_process_cpu_usage_0(out int processCpuUsagePid, int size, out global::System.IntPtr usage)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_processor_count", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_processor_count_0(out int numCore)
        ;
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_processor_current_frequency", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_processor_current_frequency_0(int coreIdx, out int cpu_frequency)
        ;
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemInfo, EntryPoint = "runtime_info_get_processor_max_frequency", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int runtime_info_get_processor_max_frequency_0(int coreIdx, out int maxCpuFrequency)
        ;

    }

    internal static partial class Libraries
    {
        public const string SystemInfo = "libcapi-system-info.so";
    }
}

namespace Tizen.TV.System.Information
{
    /// <summary>
    /// provides Runtime API
    /// </summary>
    public class RuntimeInfo
    {
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// This class has its own Cynara session, separate from the sessions in the other classes.
        /// </summary>
        internal class PrivilegeUtil
        {
            private string smackLabel;
            private string uid;
            private string clientSession;

            internal PrivilegeUtil()
            {
                int int_ret;

                int_ret = Cynara.CynaraInitialize(false);
                if (int_ret != 0)
                {
                    throw new IOException("Cynara initialization failed");
                }
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                clientSession = "";
            }

            ~PrivilegeUtil()
            {
                Cynara.CynaraFinish();
            }

            public bool IsAllowed(string privilegeName)
            {
                return Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName) == (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED;
            }

            private static PrivilegeUtil privUtil = new PrivilegeUtil();
            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        }

        /// <summary>
        /// This method gets an integer runtime information value.
        /// </summary>
        /// <param name = "key">
        /// It RuntimeInfoKey  THERMAL_ZONE_TEMPERATUE Temperature of a thermal zone will be returned
        /// </param>
        /// <param name="value"> Gets integer value from stored element.</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetValueInt(Tizen.TV.System.Information.RuntimeInfoKeyE key, out int value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.RuntimeInfo.runtime_info_get_value_int_0(key, out value);
        }


        /// <summary>
        /// This method gets a bool runtime information value.
        /// </summary>
        /// <param name = "key">
        /// It informs status from runtime_info_key_e  TV_DISPLAY_STATUS_OFF TV display is power off
        /// TV_DISPLAY_STATUS_ON TV display is power on
        /// </param>
        /// <param name="value"> Gets bool value from stored element.</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetValueBool(Tizen.TV.System.Information.RuntimeInfoKeyE key, out bool value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.RuntimeInfo.runtime_info_get_value_bool_0(key, out value);
        }

        /// <summary>
        /// This method gets a double runtime information value.
        /// </summary>
        /// <param name = "key">
        /// It RuntimeInfoKey  TV_ENERGY_DEVICE_POWER_USAGE Current power usage is W scale will be
        /// TV_ENERGY_POWER_SAVING Remaining of ambient light value is percentage scale returned.
        /// </param>
        /// <param name="value"> Gets double value from stored element.</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetValueDouble(Tizen.TV.System.Information.RuntimeInfoKeyE key, out double value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.RuntimeInfo.runtime_info_get_value_double_0(key, out value);
        }

        /// <summary>
        /// This method gets a string runtime information value.
        /// </summary>
        /// <param name = "key">
        /// It RuntimeInfoKey  MICOM_VERSION Micom version of S/W image will returned
        /// </param>
        /// <param name="value"> Gets string value from stored element.</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetValueString(Tizen.TV.System.Information.RuntimeInfoKeyE key, out string value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.RuntimeInfo.runtime_info_get_value_string_0(key, out value);
        }

        /// <summary>
        /// The delegate is kept here so the native side can keep calling the function pointer; if
        /// it were collected, the pointer would dangle.
        /// </summary>
        private static Dictionary<RuntimeInfoKeyE, RuntimeInfoChangedCb> runtimeInfoCallback = new Dictionary<RuntimeInfoKeyE, RuntimeInfoChangedCb>();

        private static readonly object _locker = new object();
        /// <summary>
        /// This method registers for information change.
        /// </summary>
        /// <param name="key"> It informs status from runtime_info_key_e  TV_DISPLAY_STATUS_OFF TV display is power off  TV_DISPLAY_STATUS_ON TV display will power on.</param>
        /// <param name="callBack"> registered callback function</param>
        /// <param name="userData"> user specified data</param>
        /// <returns> Error code calculated in library</returns>
        /// <seealso cref="RuntimeInfoUnsetChangedCb"/>
        public static int RuntimeInfoSetChangedCb(RuntimeInfoKeyE key, RuntimeInfoChangedCb callBack, IntPtr userData)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            lock (_locker)
            {
                try
                {
                    // The indexer adds or replaces, so registering the same key again overwrites
                    // the stored delegate; ArgumentException is not raised for a duplicate key.
                    runtimeInfoCallback[key] = callBack;
                }
                catch (ArgumentException)
                {
                    return -1;
                }
            }

            // A null callback is stored in the dictionary and passed to native code as a zero
            // pointer.
            var RuntimeInfoChangedCb_ = (callBack == null) ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate<RuntimeInfoChangedCb>(callBack);
            // The delegate is stored before the native call and is not removed if registration
            // fails, so a later unset still finds the key.
            return Interop.RuntimeInfo.runtime_info_set_changed_cb_0(key, RuntimeInfoChangedCb_, userData) ;
        }

        /// <summary>
        /// This method unregisters for information changed.
        /// </summary>
        /// <param name="key"> It informs status from runtime_info_key_e  TV_DISPLAY_STATUS_OFF TV display is power off  TV_DISPLAY_STATUS_ON TV display will power on.</param>
        /// <returns> Error code calculated in library</returns>
        /// <seealso cref="RuntimeInfoSetChangedCb"/>
        public static int RuntimeInfoUnsetChangedCb(RuntimeInfoKeyE key)
        {
            int ret = -1;

            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            lock (_locker)
                {
                    // Unsetting a key that was never set throws rather than returning an error
                    // code.
                    if (!runtimeInfoCallback.ContainsKey(key))
                    {
                        throw new Exception("cannot find registered callback");
                    }

                    ret = Interop.RuntimeInfo.runtime_info_unset_changed_cb_0(key);
                    // The delegate is removed even if the native unset returns an error.
                    runtimeInfoCallback.Remove(key);
                }

            return ret;
        }

        /// <summary>
        /// This method gets the system memory information.
        /// </summary>
        /// <param name="info"> Pointer to the RuntimeMemoryInfoS instance.</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetSystemMemoryInfo(ref RuntimeMemoryInfoS info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("Input value is Null");
            }
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            // RuntimeMemoryInfoS info
            var info_ = Marshal.AllocHGlobal(Marshal.SizeOf<RuntimeMemoryInfoS>(info));
            // The struct is copied into unmanaged memory, filled by the native call, then copied
            // back into the ref argument.
            Marshal.StructureToPtr(info, info_, false);
            int ret = Interop.RuntimeInfo.runtime_info_get_system_memory_info_0(info_);
            info = (RuntimeMemoryInfoS)Marshal.PtrToStructure(info_, typeof(RuntimeMemoryInfoS));
            // This free is skipped if the native call or PtrToStructure throws.
            Marshal.FreeHGlobal(info_);
            info_ = IntPtr.Zero;
            return ret;
        }

        /// <summary>
        /// This method gets the process memory information.
        /// </summary>
        /// <param name="pid"> attributes which defines pid information</param>
        /// <param name="size"> array size
        /// </param>
        /// <param name="info"> Pointer to the ProcessMemoryInfoS instance</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetProcessMemoryInfo(int[] pid, int size, ref ProcessMemoryInfoS[] info)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            // Runtime process info
            IntPtr info_;
            // Only the address of pid[0] is passed, so the native side treats pid as a buffer
            // starting there; pid must hold at least size entries.
            int ret = Interop.RuntimeInfo.runtime_info_get_process_memory_info_0(out pid[0], size, out info_);
            if (ret != 0)
            {
                return ret;
            }
            int sizeOfInfo = Marshal.SizeOf(typeof(ProcessMemoryInfoS));
            // The native call returns a contiguous array of size records. For example, with a
            // 20-byte record, entry 2 starts at info_ + 40. info must have at least size slots.
            for (int i = 0; i < size; i++)
            {
                info[i] = (ProcessMemoryInfoS)Marshal.PtrToStructure(((IntPtr)((long)info_ + sizeOfInfo * i)), typeof(ProcessMemoryInfoS));
            }
            return ret;
        }

        /// <summary>
        /// This method gets the CPU usage information.
        /// </summary>
        /// <param name="usage"> Pointer to the RuntimeCpuUsageS instance to get cpu usage information.</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetCpuUsage(ref RuntimeCpuUsageS usage)
        {
            if (usage == null)
            {
                throw new ArgumentNullException("Input value is Null");
            }
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            // RuntimeCpuUsageS usage
            var usage_ = Marshal.AllocHGlobal(Marshal.SizeOf<RuntimeCpuUsageS>(usage));
            // As with memory info, the caller's value is copied out, filled natively, and read
            // back.
            Marshal.StructureToPtr(usage, usage_, false);
            int ret = Interop.RuntimeInfo.runtime_info_get_cpu_usage_0(usage_);
            usage = (RuntimeCpuUsageS)Marshal.PtrToStructure(usage_, typeof(RuntimeCpuUsageS));
            Marshal.FreeHGlobal(usage_);
            usage_ = IntPtr.Zero;
            return ret;
        }

        /// <summary>
        /// This method gets the process CPU usage.
        /// </summary>
        /// <param name="pid"> Target process id.</param>
        /// <param name="size"> total size of the process cpu usage information.</param>
        /// <param name="usage"> Pointer to the ProcessCpuUsageS instance.</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetProcessCpuUsage(int[] pid, int size, ref ProcessCpuUsageS[] usage)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            // Process usage array
            IntPtr usage_;
            // This follows the same layout as the memory query: size consecutive ProcessCpuUsageS
            // records starting at usage_.
            int ret = Interop.RuntimeInfo.runtime_info_get_process_cpu_usage_0(out pid[0] , size, out usage_);
            if (ret != 0)
            {
                return ret;
            }
            int sizeOfUsage = Marshal.SizeOf(typeof(ProcessCpuUsageS));
            for (int i = 0; i < size; i++)
            {
                usage[i] = (ProcessCpuUsageS)Marshal.PtrToStructure(((IntPtr)((long)usage_ + sizeOfUsage * i)), typeof(ProcessCpuUsageS));
            }

            return ret;
        }

        /// <summary>
        /// This method gets the processor count.
        /// </summary>
        /// <param name="num_core"> Number of processors</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetProcessorCount(out int num_core)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.RuntimeInfo.runtime_info_get_processor_count_0(out num_core);
        }

        /// <summary>
        /// This method gets the processor current frequency.
        /// </summary>
        /// <param name="core_idx"> index value of the processing core</param>
        /// <param name="cpu_freq"> current processor frequency</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetProcessorCurrentFrequency(int core_idx, out int cpu_freq)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.RuntimeInfo.runtime_info_get_processor_current_frequency_0(core_idx, out cpu_freq);
        }

        /// <summary>
        /// This method gets the processor maximum frequency.
        /// </summary>
        /// <param name="core_idx"> index value of the processing core</param>
        /// <param name="max_cpu_freq"> maximum processor frequency</param>
        /// <returns> Error code calculated in library</returns>
        public static int RuntimeInfoGetProcessorMaxFrequency(int core_idx, out int max_cpu_freq)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.RuntimeInfo.runtime_info_get_processor_max_frequency_0(core_idx, out max_cpu_freq);
        }

    } // Classs
} // Namespace
