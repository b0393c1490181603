using Tizen.TV.System.Source.EPSystemAPIEnum;
using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Source
{
    /// <summary>
    /// All members are static, so the static constructor's privilege check runs once, before the
    /// first call into any of them; if it throws, every later use of this type throws
    /// TypeInitializationException.
    /// </summary>
    public class SourceAPI
    {
        /// <summary>
        /// Privilege check for SourceAPI
        /// </summary>
        static SourceAPI()
        {
            int ret;
            string privilege = "http://tizen.org/privilege/internal/default/platform";
            // Cynara must be initialized before the check and is always released in the finally
            // block, even when access is denied.
            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                throw new Exception("Cynara Initialization Fail");
            }
            try
            {
                // The Smack label of the calling process is the client identity passed to the
                // Cynara check.
                string SmackLabels = File.ReadAllText("/proc/self/attr/current");
                string uID = Cynara.GetUid();
                // Only an Allow result grants access; any other result, including an error code,
                // denies it.
                ret = Cynara.CynaraCheck(SmackLabels, "", uID, privilege);
                if (ret != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
                {
                    throw new MethodAccessException(privilege);
                }
            }
            finally
            {
                Cynara.CynaraFinish();
            }
        }

        ~SourceAPI()
        {
        }

        /// <summary>
        /// Get Source information
        /// </summary>
        /// <param name="nSource"> Current input source </param>
        /// <param name="nProfileType">Profile type defining the profiles for which to get the source</param>
        /// <returns> Corresponding error code </returns>
        ///<privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int GetSource(ref int nSource, int nProfileType)
        {
            // The caller type is always passed as 0. nSource is only meaningful when the return
            // value is 0.
            int ret = Interop.SourceAPIs.ep_source_get_source(ref nSource, nProfileType, 0);
            if (ret != 0)
            {
                Log.Info(SourceAPIUtil.LogTag, "ep_source_get_source Failed : " + ret);
                return ret;
            }
            else
            {
                Log.Info(SourceAPIUtil.LogTag, "Get Source returns source as  : " + nSource);
                return ret;
            }
        }

        /// <summary>
        /// Set Source 
        /// </summary>
        /// <param name="nSource"> Input source to set </param>
        /// <param name="nProfileType">Profile type for which to set the source</param>
        /// <returns> Corresponding error code </returns>
        ///<privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int SetSource(int nSource, int nProfileType)
        {
            // No application id is available here, so a fixed placeholder is sent as the service
            // id.
            string strServiceId = "NoAppId";

            // The banner type and caller type are both passed as 0. A nonzero return value is
            // handed back to the caller unchanged.
            int ret = Interop.SourceAPIs.ep_source_set_source(nSource, nProfileType, 0, 0, strServiceId);
            if (ret != 0)
            {
                Log.Info(SourceAPIUtil.LogTag, "ep_source_set_source Failed : " + ret);
                return ret;
            }
            else
            {
                Log.Info(SourceAPIUtil.LogTag, "Set Source as  : " + nSource);
                return ret;
            }
        }

        /// <summary>
        /// Check source Existence
        /// </summary>
        /// <param name="nSource"> source to check existence </param>
        /// <returns> Corresponding error code </returns>
        ///<privilege>http://tizen.org/privilege/internal/default/platform</privilege>
        public static int CheckSourceExisted(int nSource)
        {
            // A return of 0 means the source exists; any other value is both logged and returned
            // as is.
            int ret = Interop.SourceAPIs.ep_source_check_source_existed(nSource);
            if (ret != 0)
            {
                Log.Info(SourceAPIUtil.LogTag, "ep_source_check_source_existed Failed : " + ret);
                return ret;
            }
            else
            {
                Log.Info(SourceAPIUtil.LogTag, "Input Source exists : " + nSource);
                return ret;
            }
        }
    }

    /// <summary>
    /// System API Utility class
    /// </summary>
    public class SourceAPIUtil
    {
        /// <summary>
        /// Log Tag
        /// </summary>
        public static string LogTag = "ep-system-api-cs";
    }
}
