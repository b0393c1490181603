using System;
using System.IO;
using Tizen.TV.Security.Privilege;
internal static partial class Interop
{
    internal static partial class KeyLockControl
    {
        [global::System.Runtime.InteropServices.DllImport(Libraries.KeyLockControl, EntryPoint = "KeyLock_setControl", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int KeyLock_setControl(Tizen.TV.System.KeyLockControlMan.KeyLockType_k type, char onoff);

        [global::System.Runtime.InteropServices.DllImport(Libraries.KeyLockControl, EntryPoint = "KeyLock_getControl", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int KeyLock_getControl(Tizen.TV.System.KeyLockControlMan.KeyLockType_k type, out string onoff);
    }

    internal static partial class Libraries
    {
        public const string KeyLockControl = "libkeylockcontrol-api.so";
    }
}

namespace Tizen.TV.System.KeyLockControlMan
{
    /// <summary>
    /// provides KeyLock control API
    /// </summary>
    public class KeyLockControl
    {
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Each public class carries its own copy of this helper, so every class opens its own
        /// Cynara session the first time one of its methods is used.
        /// </summary>
        internal class PrivilegeUtil
        {
            private string smackLabel;
            private string uid;
            private string clientSession;

            internal PrivilegeUtil()
            {
                int int_ret;

                // If initialization fails, the constructor throws, and because it runs from a
                // static field initializer the first call surfaces a TypeInitializationException.
                int_ret = Cynara.CynaraInitialize(false);
                if (int_ret != 0)
                {
                    throw new IOException("Cynara initialization failed");
                }
                // The security label of this process is read once here and reused for every later
                // check.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                clientSession = "";
            }

            /// <summary>
            /// The session is closed only when the single static instance is finalized, so it stays
            /// open for the life of the process.
            /// </summary>
            ~PrivilegeUtil()
            {
                Cynara.CynaraFinish();
            }

            public bool IsAllowed(string privilegeName)
            {
                return Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName) == (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED;
            }

            /// <summary>
            /// This static instance is created on first use of PrivilegeUtil and shared by every
            /// check made through this class.
            /// </summary>
            private static PrivilegeUtil privUtil = new PrivilegeUtil();
            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        }

        /* Setting Status */
        /// <summary>
        /// API call to set a Power/Volume/Channel/Key lock on device
        /// If Keylock is enabled, appropriate Keys will not be sendable.
        /// </summary>
        /// <param name="type">Key lock Type  power/volume/edit key/ Channel</param>
        /// <param name="onoff">enabling or disabling lock  0: Disable   1:Enable</param>
        /// <returns> 0 - Success
        /// -1 - Fail
        ///</returns>
        public static int KeyLock_setControl (Tizen.TV.System.KeyLockControlMan.KeyLockType_k type, string onoff)
        {
            // The privilege check runs before any native call, so a caller without it gets
            // MethodAccessException and no lock state changes.
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            // Only the first character of onoff is passed on, so "1" and "1abc" mean the same; an
            // empty string throws IndexOutOfRangeException and null throws NullReferenceException.
            return Interop.KeyLockControl.KeyLock_setControl(type, onoff[0]);
        }

        /// <summary>
        /// API call to get Key Lock setting status of device Eg: Power Key is Enable or Disabled
        /// </summary>
        /// <param name="type">Key lock Type   power/volume/edit key/ Channel</param>
        /// <param name="onoff">Status of keylock of the device on or off  0: Disable   1:Enable</param>
        /// <returns> 0 - Success
        /// -1 - Fail
        ///</returns>
        public static int KeyLock_getControl(Tizen.TV.System.KeyLockControlMan.KeyLockType_k type, out string onoff)
        {
            if(PrivilegeUtil.IsAllowedStatic(PlatformPrivilege) == false)
            {
                throw new MethodAccessException(PlatformPrivilege);
            }

            // The library marshals the native string into onoff; the return code is passed back
            // unchanged.
            return Interop.KeyLockControl.KeyLock_getControl(type, out onoff);
        }
    }
}
