/*
 * Wraps the callback-based SSO calls for SATManager. GetAuthCodeAsync turns the auth-code callback
 * into a blocking wait with a timeout and cancellation, and IsSSOLoggedIn reads the login status.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

using TvSSO = Tizen.TV.Service.Sso.Sso;

namespace Tizen.TV.Service.Ambient.Util
{
    internal class SSOUtil
    {
        public static async Task<string> GetAuthCodeAsync(string clientID, CancellationToken ct)
        {
            String authCode = "";

            ManualResetEvent timeout = new ManualResetEvent(false);
            int res = -1;

            // The callback stores the result code and the response, then releases the wait. A
            // cancellation also releases it, which is why the check after the wait tells the two
            // apart.
            TvSSO.RequestAuthcodeCallback cb = (userData, result, responseData) =>
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "cb " + result);
                res = result;
                authCode = responseData;
                timeout.Set();
            };
            ct.ThrowIfCancellationRequested();
            ct.Register(() => { timeout.Set(); });
            TvSSO.RequestAuthcode(clientID, "", cb, IntPtr.Zero);

            // Blocks the current thread for up to DEFINE.COMMON.TIMEOUT. Success requires result 0
            // and a non-empty response.
            if (!timeout.WaitOne(DEFINE.COMMON.TIMEOUT))
            {
                throw new TimeoutException("auth code timeout");
            }
            ct.ThrowIfCancellationRequested();
            if (res != 0 || authCode == "")
            {
                throw new Exception("failed to get auth code");
            }
            return authCode;
        }

        public static bool IsSSOLoggedIn()
        {
            int loginStatus = TvSSO.GetLoginStatus();
            Log.Error(DEFINE.COMMON.LOG_TAG, loginStatus.ToString());
            // Only status 1 counts as logged in.
            if( loginStatus != 1){

                return false;
            }
            return true;
        }
    }

}
