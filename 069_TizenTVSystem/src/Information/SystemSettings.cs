using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using Tizen.TV.Security.Data.Smack;
using Tizen.TV.Security.Privilege;

/*
	Import internal API
*/
/// <summary>
/// Internal class imports c api method from c library
/// </summary>
internal static partial class Interop
{
    internal static partial class SystemSettings
    {
        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemSettings, EntryPoint = "system_settings_set_value_int", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int system_settings_set_value_int(Tizen.TV.System.Information.SystemSettingsKey key, global::System.Int32 value)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemSettings, EntryPoint = "system_settings_get_value_int", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int system_settings_get_value_int(Tizen.TV.System.Information.SystemSettingsKey key, out global::System.Int32 value)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemSettings, EntryPoint = "system_settings_set_value_bool", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int system_settings_set_value_bool(Tizen.TV.System.Information.SystemSettingsKey key, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] global::System.Boolean value)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemSettings, EntryPoint = "system_settings_get_value_bool", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int system_settings_get_value_bool(Tizen.TV.System.Information.SystemSettingsKey key, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] out global::System.Boolean value)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemSettings, EntryPoint = "system_settings_set_value_string", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int system_settings_set_value_string(Tizen.TV.System.Information.SystemSettingsKey key, string value)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemSettings, EntryPoint = "system_settings_get_value_string", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int system_settings_get_value_string(Tizen.TV.System.Information.SystemSettingsKey key, out string value)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemSettings, EntryPoint = "system_settings_set_changed_cb", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int system_settings_set_changed_cb(Tizen.TV.System.Information.SystemSettingsKey key, global::System.IntPtr callback, global::System.IntPtr userData)
        ;

        [global::System.Runtime.InteropServices.DllImport(Libraries.SystemSettings, EntryPoint = "system_settings_unset_changed_cb", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int system_settings_unset_changed_cb(Tizen.TV.System.Information.SystemSettingsKey key)
        ;
    }

    internal static partial class Libraries
    {
        public const string SystemSettings = "libcapi-system-settings.so";
    }
}

namespace Tizen.TV.System.Information
{
    public class SystemSettings
    {
        private const string Tag = "DOTNET_SYSTEM_SETTINGS";
        /// <summary>
        /// The delegate is kept here so it stays reachable while native code holds a function
        /// pointer to it.
        /// </summary>
        static private Dictionary<SystemSettingsKey, system_settings_changed_cb> systemSettingsCallback =
            new Dictionary<SystemSettingsKey, system_settings_changed_cb>();

        /// <summary>
        /// This class has its own Cynara session, opened lazily the first time one of its methods
        /// is used.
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

        static private string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Sets an integer system setting value.
        /// </summary>
        /// <param name = "key">
        /// It SystemSettingsKey defines the system setting keys  TV_SYSTEM_SETTINGS_KEY_3D_MODE 3D Mode.
        /// </param>
        /// <param name="value"> The integer value of the system setting</param>
        /// <returns> Error code calculated in library</returns>
        public static int SetValueInt(SystemSettingsKey key, int value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.SystemSettings.system_settings_set_value_int(key, value);
        }

        /// <summary>
        /// Reads an integer system setting value.
        /// </summary>
        /// <param name = "key">
        /// It SystemSettingsKey defines the system setting keys  TV_SYSTEM_SETTINGS_KEY_3D_MODE 3D Mode.
        /// </param>
        /// <param name="value"> The integer value of the system setting</param>
        /// <returns> Error code calculated in library</returns>
        public static int GetValueInt(SystemSettingsKey key, out int value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.SystemSettings.system_settings_get_value_int(key, out value);
        }

        /// <summary>
        /// Sets the bool type system setting value.
        /// </summary>
        /// <param name="key">It SystemSettingsKey has defined the system setting keys  TV_SYSTEM_SETTINGS_KEY_3D_MODE 3D Mode.</param>
        /// <param name="value"> The bool value of the system setting</param>
        /// <returns> Error code calculated in library</returns>
        public static int SetValueBool(SystemSettingsKey key, bool value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.SystemSettings.system_settings_set_value_bool(key, value);
        }

        /// <summary>
        /// Reads a bool type system setting value.
        /// </summary>
        /// <param name="key"> It SystemSettingsKey defines the system setting keys TV_SYSTEM_SETTINGS_KEY_3D_MODE 3D Mode.</param>
        /// <param name="value"> The bool value of the system setting</param>
        /// <returns> Error code calculated in library</returns>
        public static int GetValueBool(SystemSettingsKey key, out bool value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.SystemSettings.system_settings_get_value_bool(key, out value);
        }

        /// <summary>
        /// Sets a string type system setting value.
        /// </summary>
        /// <param name="key"> It SystemSettingsKey defines the system setting keys TV_SYSTEM_SETTINGS_KEY_3D_MODE 3D Mode</param>
        /// <param name="value"> The set string value of the system setting</param>
        /// <returns> Error code calculated in library</returns>
        public static int SetValueString(SystemSettingsKey key, string value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.SystemSettings.system_settings_set_value_string(key, value);
        }

        /// <summary>
        /// Reads a string type system setting value.
        /// </summary>
        /// <param name="key"> It SystemSettingsKey defines the system setting keys TV_SYSTEM_SETTINGS_KEY_3D_MODE 3D Mode</param>
        /// <param name="value"> The get string value of the system setting</param>
        /// <returns> Error code calculated in library</returns>
        public static int GetValueString(SystemSettingsKey key, out string value)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            return Interop.SystemSettings.system_settings_get_value_string(key, out value);
        }

        private static readonly object _locker = new object();
        /// <summary>
        /// This method registers for notification when a particular system parameter changes.
        /// </summary>
        /// <param name="key"> The system setting key string
        /// It SystemSettingsKey defines the system setting keys TV_SYSTEM_SETTINGS_KEY_3D_MODE 3D Mode</param>
        /// <param name="callback"> registered callback function</param>
        /// <param name="userData"> user specified data</param>
        /// <returns> Error code calculated in library</returns>
        public static int SetChangedCb(SystemSettingsKey key, system_settings_changed_cb callback, IntPtr userData)
        {
            int ret = 0;
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }
            // The native registration and the dictionary update happen under one lock, so
            // registrations on the same key cannot interleave.
            lock (_locker)
            {
                // A null callback is passed to native code as a zero pointer, and a successful
                // registration still records it.
                var system_settings_changed_cb_ = (callback == null) ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate<system_settings_changed_cb>(callback);
                ret = Interop.SystemSettings.system_settings_set_changed_cb(key, system_settings_changed_cb_, userData);
                // The delegate is stored only when registration succeeds; a negative code leaves
                // the previous entry, if any, in place.
                if (ret < 0)
                {
                    Log.Error(Tag, "registration failed for key(" + (int)key + "): " + key + " with error " +
                              ret);
                }
                else
                    systemSettingsCallback[key] = callback;
        }

            return ret;
        }

        /// <summary>
        /// This method unregisters for notification when a particular system parameter changes.
        /// </summary>
        /// <param name="key"> The system setting key string
        /// It SystemSettingsKey defines the system setting keys TV_SYSTEM_SETTINGS_KEY_3D_MODE 3D Mode</param>
        /// <returns> Error code calculated in library</returns>
        public static int UnsetChangedCb(SystemSettingsKey key)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            int ret = -1;
            lock (_locker)
            {
                // Unsetting a key that was never successfully registered throws instead of
                // returning an error code.
                if (!systemSettingsCallback.ContainsKey(key))
                {
                    throw new Exception("cannot find registered callback");
                }

                ret = Interop.SystemSettings.system_settings_unset_changed_cb(key);
                // The entry is removed whatever the native unset returned.
                systemSettingsCallback.Remove(key);
            }

            return ret;
        }
    } // Classs
} // Namespace
