/*
 * Answers login questions for the TV's single sign-on service and obtains an authorization code
 * through its callback API. IsLogin first consults a stored config flag, while the other methods
 * call Tizen.TV.Service.Sso.Sso directly. On an exception, IsLogin and CheckEnforceLogin report
 * true and GetAccountCount reports one account, whereas GetLoginStatus lets the exception
 * propagate. GetAuthCodeAsync turns the callback request into a return value by waiting on an
 * event that the callback, a cancellation or the timeout ends.
 */
using Tizen.TV.Service.Sso;
using System;
using System.Security.Cryptography;

using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using Tizen.TV.System;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Utility class that provides information available in SSO frame.
    /// </summary>
    public class SsoUtil
    {
        private const int TIMEOUT = 30000; // Timeout: 30s

        /// <summary>
        /// Checks the login status of the aggregated user and returns the result.
        /// </summary>
        /// <returns>The login status of the aggregated user.</returns>
        public static bool IsLogin()
        {
            try
            {
                using (CheckTime check = new CheckTime("IsLogin"))
                {
                    int flagSsoLogin;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SsoLoginStatus, out flagSsoLogin);
                    FSLogger.Debug("db/sso/login_status: %d", flagSsoLogin);
                    // A stored flag of 1 is enough. Otherwise the user counts as logged in only
                    // when the account number is non-zero and CheckTemporaryLogoutCondition
                    // returns true.
                    if (flagSsoLogin == 1)
                    {
                        return true;
                    }
                    return Tizen.TV.Service.Sso.Sso.GetAccountNumber() != 0 && Tizen.TV.Service.Sso.Sso.CheckTemporaryLogoutCondition();
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
                /* BTW, TV return login status 'on' when it has problems. */
                return true;
            }
        }

        /// <summary>
        /// Checks whether login is enforced.
        /// Returns true when the check itself fails.
        /// </summary>
        public static bool CheckEnforceLogin()
        {
            bool ret = false;
            try
            {
                ret = Tizen.TV.Service.Sso.Sso.CheckEnforceLoginCondition();
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
                /* BTW, TV return login status 'on' when it has problems. */
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// No await runs inside, so the caller's thread blocks in WaitOne for up to TIMEOUT ms and
        /// the returned task is already complete. A timeout or a failure becomes the task's
        /// exception, and a cancellation marks the task canceled.
        /// </summary>
        internal static async Task<string> GetAuthCodeAsync(string clientID, CancellationToken ct)
        {
            var authCode = "";
            using (var timeout = new ManualResetEvent(false))
            {
                // res stays -1 until the callback runs, so a wait that ends any other way cannot
                // pass the result check.
                var res = -1;
                Tizen.TV.Service.Sso.Sso.RequestAuthcodeCallback cb = ((IntPtr userData, int result, string responseData) =>
                {
                    if (FSSystemProperty.IsDevelopMode)
                    {
                        FSLogger.Error("cb %d %s", result, responseData);
                    }

                    res = result;
                    authCode = responseData;
                    // The callback can arrive after the wait has timed out and the using block has
                    // disposed the event, so it signals only a handle that is still open.
                    if (timeout != null && !timeout.SafeWaitHandle.IsClosed)
                    {
                        timeout.Set();
                    }
                });

                // Checking before Register keeps an already-cancelled token from issuing a
                // request. The registration then signals the event, so a later cancellation ends
                // the wait early and the check after the wait reports it.
                ct.ThrowIfCancellationRequested();
                ct.Register(() =>
                {
                    if (!timeout.SafeWaitHandle.IsClosed)
                    {
                        timeout.Set();
                    }
                });
                Tizen.TV.Service.Sso.Sso.RequestAuthcode(clientID, "", cb, IntPtr.Zero);
                if (!timeout.WaitOne(TIMEOUT))
                {
                    throw new TimeoutException("auth code timeout");
                }

                ct.ThrowIfCancellationRequested();
                // Success requires both a result code of 0 and a non-empty response; anything else
                // throws.
                if (res != 0 || authCode == "")
                {
                    throw new Exception("failed to get auth code");
                }
                return authCode;
            }
        }

        internal static bool GetLoginStatus()
        {
            using (CheckTime check = new CheckTime("GetLoginStatus"))
            {
                int FlagSsoLogin = Tizen.TV.Service.Sso.Sso.GetLoginStatus();
                FSLogger.Debug("FlagSsoLogin: %d", FlagSsoLogin);

                // Only a status of exactly 1 counts as logged in. There is no catch here, so an
                // exception from the SSO call reaches the caller.
                if (FlagSsoLogin != 1)
                {
                    return false;
                }
                return true;
            }
        }

        internal static int GetAccountCount()
        {
            int accountNumber = 0;
            try
            {
                accountNumber = Tizen.TV.Service.Sso.Sso.GetAccountNumber();
                FSLogger.Debug("AccountCount : %d", accountNumber);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex.Message);
                accountNumber = 1;
            }
            return accountNumber;
        }
    }
}
