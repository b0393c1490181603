/*
 * Obtains an access token through SSO, caches it as JSON in a vconf key, and returns it to callers
 * as a dictionary. GetSAccessToken checks the login, calls Update and then blocks on the shared
 * event working until the background task ends or times out. Update runs at most one background
 * task at a time. That task reuses the cached value when its guid matches the current SSO guid;
 * otherwise it gets an auth code through SSOUtil and exchanges it in GetSAccessTokenAsync. The
 * vconf value is the only channel for results between that task and the waiting callers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

using Tizen.Network.Connection;
using Tizen.Applications;

using SystemConfig = Tizen.TV.System.Config;
using Network = Tizen.TV.Network;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using Tizen.TV.Network.Curl;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using Tizen.TV.System;

namespace Tizen.TV.Service.Ambient.Util
{
    internal sealed class SATManager
    {
        private SATManager()
        {
            Log.Error(DEFINE.COMMON.LOG_TAG, "constructor");
        }

        /// <summary>
        /// The constructor is private, so every caller shares one instance and therefore one
        /// working event and one cached token.
        /// </summary>
        public static SATManager Inst { get; } = new SATManager();

        /// <summary>
        /// Signalled means no update is running. Update resets it before starting the task, and the
        /// task's finally block sets it again; it starts signalled so the first Update can run.
        /// </summary>
        ManualResetEvent working = new ManualResetEvent(true);

        public void Reset()
        {
            Log.Error(DEFINE.COMMON.LOG_TAG, "reset sat!");
            // Clearing the stored value makes the next Update fetch a new token even when the guid
            // still matches.
            Vconf.SetString(DEFINE.COMMON.VCONF_KEY_SAT, "");
        }

        public Dictionary<string, string> GetSAccessToken(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            if (!SSOUtil.IsSSOLoggedIn())
            {
                throw new NotLoggedInException();
            }
            // Cancelling sets the event so the wait below returns at once; the
            // ThrowIfCancellationRequested after it then raises OperationCanceledException.
            ct.Register(() => { working.Set(); });
            Update(ct);
            // The wait returns false only after DEFINE.COMMON.TIMEOUT. A failed update still sets
            // the event, so the empty-value check below is what reports the failure.
            var ret = working.WaitOne(DEFINE.COMMON.TIMEOUT);
            if(ret)
            {
                ct.ThrowIfCancellationRequested();
                string value = Vconf.GetString(DEFINE.COMMON.VCONF_KEY_SAT);
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("failed to get sat");
                }
                Log.Error(DEFINE.COMMON.LOG_TAG, "got sat");
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(value);
            }
            else
            {
                throw new TimeoutException("sat time out");
            }

        }

        private void Update(CancellationToken ct)
        {
            Log.Error(DEFINE.COMMON.LOG_TAG, "Update!");

            // WaitOne(0) tests the event without blocking. If another update is running, this call
            // returns and the caller waits on that update instead.
            if (working.WaitOne(0) == false)
            {
                Log.Info(DEFINE.COMMON.LOG_TAG, "already working. skip");
                return;
            }

            ct.ThrowIfCancellationRequested();

            Log.Error(DEFINE.COMMON.LOG_TAG, "start update sat");

            working.Reset();

            // The task is not awaited: its outcome reaches callers only through the vconf value
            // and the working event.
            Task.Run(async () =>
            {
                try
                {
                    ct.ThrowIfCancellationRequested();

                    string sat = Vconf.GetString(DEFINE.COMMON.VCONF_KEY_SAT);

                    if(!String.IsNullOrEmpty(sat))
                    {

                        Dictionary<string, string> satinfo = JsonConvert.DeserializeObject<Dictionary<string, string>>(sat);

                        if (satinfo != null)
                        {
                            // A cached token is kept only when its guid equals the current SSO
                            // guid; otherwise it is cleared first, so a failed refresh leaves the
                            // value empty rather than holding another account's token.
                            if (satinfo.ContainsKey("guid")
                            && satinfo["guid"] != null
                            && satinfo["guid"] == Service.Sso.Sso.GetGuid())
                            {
                                Log.Info(DEFINE.COMMON.LOG_TAG, "no need to update!");
                                return;
                            }
                            else
                            {
                                Log.Error(DEFINE.COMMON.LOG_TAG, "diff guid reset!");
                                Vconf.SetString(DEFINE.COMMON.VCONF_KEY_SAT, "");
                            }
                        }
                    }

                    ct.ThrowIfCancellationRequested();
                    string ret = await SSOUtil.GetAuthCodeAsync(DEFINE.COMMON.AMBIENT_CLIENT_ID, ct).ConfigureAwait(false);

                    // The auth-code response must be JSON with code, ssp_api_domain, ssp_domain
                    // and code_verifier. A missing field makes ToString throw
                    // NullReferenceException, which the catch logs.
                    JObject authJO = JObject.Parse(ret);
                    string auth_code = authJO["code"].ToString();
                    string ssp_api_domain = authJO["ssp_api_domain"].ToString();
                    string ssp_domain = authJO["ssp_domain"].ToString();
                    string code_verifyer = authJO["code_verifier"].ToString();
                    ct.ThrowIfCancellationRequested();

                    string result = await GetSAccessTokenAsync(auth_code, code_verifyer, ssp_domain, ct);

                    Log.Info(DEFINE.COMMON.LOG_TAG, "SAccessToken result received");

                    JObject tokenJson = JObject.Parse(result);

                    // The exchange response holds the token at rsp.result.access_token. The
                    // ssp_api_domain from the auth-code step is stored next to it as SApiUrl.
                    string access_token = tokenJson["rsp"]["result"]["access_token"].ToString();
                    
                    Dictionary<string, String> tokenData = new Dictionary<string, string>
                    {
                        { "SAccessToken", access_token},
                        { "SClientID", DEFINE.COMMON.AMBIENT_CLIENT_ID},
                        { "SApiUrl", ssp_api_domain},
                        { "guid" , Service.Sso.Sso.GetGuid() }
                    };

                    String seriedToken = JsonConvert.SerializeObject(tokenData);
                    Vconf.SetString(DEFINE.COMMON.VCONF_KEY_SAT, seriedToken);

                }
                catch(Exception e)
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, e.ToString());
                }
                finally
                {
                    // Runs on every outcome, including the early return for a matching guid, so
                    // waiters in GetSAccessToken are always released.
                    working.Set();
                    Log.Error(DEFINE.COMMON.LOG_TAG, "end update sat");
                }

            }).ConfigureAwait(false);

        }


        private async Task<string> GetSAccessTokenAsync(string code, string code_verifyer, string sspDomain, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            using (PerformanceTimer timer = new PerformanceTimer("GetSAccessTokenAsync"))
            {
                const string api = "/auth/openapi/v1/oauth2/accesstoken";

                string queryString = "code=" + Uri.EscapeDataString(code) + "&client_id=" + Uri.EscapeDataString(DEFINE.COMMON.AMBIENT_CLIENT_ID) + "&code_verifier=" + Uri.EscapeDataString(code_verifyer) + "&auth_server_url=" + Uri.EscapeDataString(sspDomain);

                StringBuilder url;

                CurlManager.GetUri(api, "", out url);


                string requestUrl = url.ToString();
                // Everything from '?' onward is dropped, so only the base URL from
                // CurlManager.GetUri is used and all parameters travel in the form body.
                requestUrl = requestUrl.Split(new char[] { '?' })[0];

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(requestUrl);

                ct.Register(() => { req.Abort(); });

                req.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

                req.ApplyCommonHeaders();

                // The package headers are set only when the code runs inside an application;
                // otherwise they are left out and an error is logged.
                if (Tizen.Applications.Application.Current != null)
                {
                    req.Headers["Package-Name"] = Tizen.Applications.Application.Current.ApplicationInfo?.ApplicationId;
                    req.Headers["Package-Version"] = PackageManager.GetPackage(Tizen.Applications.Application.Current.ApplicationInfo?.ApplicationId)?.Version;
                }
                else
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG,"Tizen.Applications.Application.Current return null");
                }
                req.Headers["Client-OS-Version"] = SystemConfig.system_info.GetString(SystemConfig.SystemInfoKeye.OS_VERSION_NAME);
                req.Headers["Client-Model"] = Vconf.GetString("db/comss/modelid");

                req.SetBody(queryString);

                req.ContentType = "application/x-www-form-urlencoded";

                Log.Info(DEFINE.COMMON.LOG_TAG, " url : " + requestUrl);

                foreach (var key in req.Headers.AllKeys)
                {
                    Log.Info(DEFINE.COMMON.LOG_TAG, "header " + key);
                }

                return await req.GetResponseStringAsync().ConfigureAwait(false);

            }
        }

    }
}
