using System;
using static Interop;
using TvSystem = Tizen.TV.System;
using Security = Tizen.TV.Security;
using System.IO;

namespace Tizen.TV.System.UsbSwitch
{

    /// <summary>
    /// The UsbSwitchAPI namespace groups together API's that allow an application to access to the UsbSwitch features of the device.
    /// </summary>
    /// <exception cref="MethodAccessException">If the application does not have privilege for using this API.</exception>
    /// <privilege>http://tizen.org/privilege/internal/default/platform</privilege>
    /// <since_tizen> 8 </since_tizen>
    public class UsbSwitchAPI
    {

        /// <summary>
        /// Runs once before the first use of the class, so a failed privilege check blocks every
        /// call to SetUsbSwitch; the exception surfaces wrapped in a TypeInitializationException.
        /// </summary>
        static UsbSwitchAPI()
        {
            string smackLabel, sUID;
            string pCookie = "";
            string sPrivilege = "http://tizen.org/privilege/internal/default/platform";

            // A nonzero result means no check can be made, so the class refuses to initialize.
            if (Security.Privilege.Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }

            try
            {
                // The process's own security label is the subject that Cynara checks against the
                // privilege.
                smackLabel = File.ReadAllText("/proc/self/attr/current");
                sUID = Security.Privilege.Cynara.GetUid();
                // Anything other than an explicit allow, including an error code, counts as
                // denied.
                if (Security.Privilege.Cynara.CynaraCheck(smackLabel, pCookie, sUID, sPrivilege) !=
                    (int)Security.Privilege.CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    throw new MethodAccessException(sPrivilege);
                }
            }
            finally
            {
                // Runs whether the check passes or throws, so every successful CynaraInitialize is
                // paired with exactly one CynaraFinish.
                Security.Privilege.Cynara.CynaraFinish();
            }

        }

        ~UsbSwitchAPI()
        {
        }

        /// <summary>
        /// This method is used to select the normal USB path or EP USB path.
        /// </summary>
        /// <param name="nMode">Connected mode 0: NAND, 1: EP</param>
        /// <returns>0     : NO_ERROR
        /// else   : ERROR
        /// </returns>
        /// <since_tizen> 8 </since_tizen>
        public static int SetUsbSwitch(int nMode)
        {
            bool bEPSupport = TvSystem.Config.system_info.GetCustomBoolean(
                "com.quavilor/featureconf/product.smart_monitor_feature_support");

            // Without the feature, -1 is returned and the native path is never reached.
            if (bEPSupport == false)
                return -1;

            // The mode is passed through unchecked; the native return code is the result.
            return UsbSwitchAPIs.ep_set_usb_path(nMode);
        }
    }
}
