/*
 * Restricts the CoBA classes to processes that hold the platform privilege, using Cynara.
 * Initialize opens Cynara once and keeps this process's SMACK label and user id. PrivilegeChecker
 * asks Cynara whether they hold the privilege and remembers a yes. Finish closes Cynara and clears
 * both flags.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The CoBA runtime serves platform apps only: a Cynara check of the process's SMACK label for the platform
    /// privilege, made once and kept. A refusal throws MethodAccessException naming the privilege.
    /// </summary>
    public static class FSPrivilegeUtil
    {
        private const string PLATFORM_PRIVILEGE = "http://tizen.org/privilege/internal/default/platform";

        private static readonly object autolock = new object();
        private static bool initialized = false;
        private static bool allowed = false;
        private static string smackLabel;
        private static string uid;

        public static void Initialize()
        {
            lock (autolock)
            {
                if (initialized)
                {
                    return;
                }
                // On failure initialized stays false, so the next call tries again.
                if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
                {
                    throw new Exception("Cynara Initialization Fail");
                }
                // The label is read from the process's own attribute file.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                initialized = true;
            }
        }

        public static void PrivilegeChecker()
        {
            lock (autolock)
            {
                // Once the privilege is allowed, later checks skip Cynara entirely.
                if (allowed)
                {
                    return;
                }
            }
            Initialize();
            lock (autolock)
            {
                if (Cynara.CynaraCheck(smackLabel, "", uid, PLATFORM_PRIVILEGE) != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    // A refusal leaves allowed false, so every later call asks Cynara again and
                    // throws again while the privilege is refused.
                    throw new MethodAccessException(PLATFORM_PRIVILEGE);
                }
                allowed = true;
            }
        }

        public static void Finish()
        {
            lock (autolock)
            {
                if (initialized)
                {
                    Cynara.CynaraFinish();
                }
                // After Finish, the next PrivilegeChecker reopens Cynara and checks the privilege
                // anew.
                initialized = false;
                allowed = false;
            }
        }
    }
}
