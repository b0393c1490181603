/*
 * Gates every public Mbr call on a Cynara privilege check. One static instance initializes Cynara
 * once and records the process's Smack label from /proc/self/attr/current and the caller's uid.
 * IsAllowedStatic then asks Cynara, on each call and without caching, whether that subject holds
 * the fixed platform privilege.
 */
using System;
using System.IO;
using Tizen.TV.Security.Privilege;
using Log = Tizen.Log;


namespace Tizen.TV.System.Mbr
{
    internal class MbrPrivilegeCheckUtil
    {
        /// <summary>
        /// This is the only result treated as a grant, so any other Cynara return value, error
        /// codes included, means denied.
        /// </summary>
        private const int CynaraAccessAllowed = 2;

        private string smackLabel;
        private string uid;
        private string clientSession;
        private string privilege;
        /// <summary>
        /// Built by the static initializer, so a Cynara initialization failure surfaces as a
        /// TypeInitializationException on the first privilege check.
        /// </summary>
        private static MbrPrivilegeCheckUtil privUtil = new MbrPrivilegeCheckUtil();

        internal MbrPrivilegeCheckUtil()
        {
            if (Cynara.CynaraInitialize(false) != 0)
            {
                Log.Info("cs_mbr", "Cynara Initialiaze Fail");
                throw new Exception("Cynara Initialization Fail");
            }
            Log.Info("cs_mbr", "Initialiaze Success");
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            clientSession = "";
            privilege = "http://tizen.org/privilege/internal/default/platform";
        }

        ~MbrPrivilegeCheckUtil() //destructor
        {
            Cynara.CynaraFinish();
        }

        public bool IsAllowed()
        {
            if (Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == CynaraAccessAllowed)
            {
                Log.Info("cs_mbr", "Cynara Check Success");
                return true;
            }
            else
            {
                Log.Info("cs_mbr", "Cynara Check Fail");
                return false;
            }
        }

        public static bool IsAllowedStatic()
        {
            return privUtil.IsAllowed();
        }
    }

    public class VirtualRemoteInfo
    {
        public string virtualRemoteInfoLayoutName { get; set; }
        public int virtualRemoteInfoSize { get; set; }
        public bool virtualRemoteInfoNeedUpdateLayout { get; set; }
        public bool virtualRemoteInfoNeedUpdateCodeset { get; set; }
        public string virtualRemoteInfoDefaultFocusUnitName { get; set; }
        /// <summary>
        /// Holds at most 15 buttons. Mbr fills indices below virtualRemoteInfoSize, and the
        /// remaining slots stay null.
        /// </summary>
        public VirtualRemoteInfoUnit[] virtualRemoteInfoUnit = new VirtualRemoteInfoUnit[15];
    }

    public class VirtualRemoteInfoUnit
    {
        public string name { get; set; }
        public string SID { get; set; }
        public string translated { get; set; }
        public int keyCode { get; set; }
    }
}
