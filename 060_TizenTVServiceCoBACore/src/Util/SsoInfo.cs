/*
 * Returns the login UID from the SSO service, or an empty string when that call throws.
 * InvalidOperationException logs only its message, while any other exception is logged in full.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.Sso;

namespace Tizen.TV.Service.CoBA.Core.Util
{
    public sealed class SsoInfo : Singleton<SsoInfo>
    {
        public string SsoLoginUidInfo()
        {
            string loginUid = "";

            try
            {
                loginUid = Sso.Sso.GetLoginUid();
            }
            catch (InvalidOperationException e)
            {
                FSLogger.DebugC("MESSAGE :%s1", e.Message);
                loginUid = "";
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                loginUid = "";
            }

            FSLogger.DebugC("loginUid : %s1", loginUid);
            return loginUid;
        }
    }
}
