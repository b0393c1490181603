using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.Service.Sso;
using Tizen.TV.System;

namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>
    /// SCloudHttpRequest class supports to make http request for APIs in Quavilor Smart Cloud.
    /// 
    /// Usage :
    /// 
    /// HTTP GET 
    /// SCloudHttpRequest request = new SCloudHttpRequest("dummy/user/profile");
    /// request.Parameter = new Dictionary&lt;string, string&gt;() { { "key", "value" } };
    /// string result = await request.GetResponseAsync()
    /// 
    /// HTTP POST (when Body is set)
    /// 
    /// SCloudHttpRequest request = new SCloudHttpRequest("dummy/user/profile");
    /// request.Body = "{}";
    /// string result = await request.GetResponseAsync()
    /// 
    /// P.s.
    /// This class automatically attaches HTTP headers for Quavilor Cloud Services.
    /// developers do not need know details about those headers.
    /// </summary>
    public class SCloudHttpRequest
    {
        private readonly string VCONF_KEY_COUNTRY_CODE = "db/comss/countrycode";

        /// <summary>
        /// SCloudHttpRequest creates HTTP request Instance with API and the attached headers.
        /// </summary>
        /// <param name="API">Path of the HTTP API, appended to the cloud domain.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public SCloudHttpRequest(string API)
        {
            if (string.IsNullOrEmpty(API))
            {
                throw new ArgumentNullException(nameof(API));
            }
            this.API = API;
        }

        /// <summary>
        /// API for HTTP request
        /// </summary>
        public string API { get; set; } = null;

        /// <summary>
        ///  Dictionary of query Parameters for HTTP request
        /// </summary>
        public Dictionary<string, string> Parameter { get; set; } = null;

        /// <summary>
        /// JSON body. This is nullable; when set, the request is sent as HTTP POST.
        /// </summary>
        public string Body { get; set; } = null;

        /// <summary>
        /// CancellationToken for asynchronous httprequest 
        /// </summary>
        public CancellationToken CancellationToken { get; set; } = new CancellationToken();

        /// <summary>
        /// request Http with Parameter and return the response string
        /// </summary>
        /// <returns>Response of API</returns>
        public async Task<string> GetResponseAsync()
        {
            // CommonHttpJob.Do wraps the request with the token and API path.
            return await CommonHttpJob.Do(CancellationToken, API, async () =>
            {
                using (HttpClient hc = new HttpClient())
                {
                    hc.Timeout = TimeSpan.FromMilliseconds(DEFINE.COMMON.TIMEOUT);

                    // Every request carries the account GUID, a fresh access token, the device id
                    // and the app id.
                    Dictionary<string, string> headers = new Dictionary<string, string>() {
                        { "X-SC-UID", Sso.Sso.GetGuid()},
                        { "X-SC-ACCESS-TOKEN", GetAccessToken() },
                        { "X-SC-DID",  DEFINE.SCLOUD.DEVICE_ID },
                        { "X-SC-APP-ID",  DEFINE.COMMON.AMBIENT_CLIENT_ID }
                    };
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        // The access token is masked in the log; the other header values are
                        // logged as they are.
                        Log.Info(DEFINE.COMMON.LOG_TAG, "h k:" + h.Key + " v:" + (h.Key == "X-SC-ACCESS-TOKEN" ? "***" : h.Value));
                        hc.DefaultRequestHeaders.Add(h.Key, h.Value);
                    }

                    CancellationToken.ThrowIfCancellationRequested();

                    // The API path is appended directly to the domain, so callers must supply the
                    // slash the domain may lack.
                    string url = GetSCloudDomain() + API;
                    if (Parameter != null)
                    {
                        // Keys and values are URL encoded and leave a trailing "&",
                        // e.g. {a:1} gives "API?a=1&".
                        url += "?";
                        foreach (KeyValuePair<string, string> para in Parameter)
                        {
                            url += Uri.EscapeDataString(para.Key) + "=" + Uri.EscapeDataString(para.Value ?? string.Empty) + "&";
                        }
                    }
                    Log.Warn(DEFINE.COMMON.LOG_TAG, "url " + url);
                    // Any non-null Body, even an empty string, turns the request into a JSON POST.
                    if (Body != null)
                    {
                        Log.Warn(DEFINE.COMMON.LOG_TAG, "body " + Body);
                        using (StringContent content = new StringContent(Body, Encoding.UTF8, "application/json"))
                        using (HttpResponseMessage resp = await hc.PostAsync(url, content, CancellationToken).ConfigureAwait(false))
                        {
                            string resultContent = await resp.Content.ReadAsStringAsync().ConfigureAwait(false);
                            Log.Error(DEFINE.COMMON.LOG_TAG, "result : " + resultContent);
                            CheckResult(resultContent);
                            return resultContent;
                        }
                    }
                    else
                    {

                        using (HttpResponseMessage response = await hc.GetAsync(url, CancellationToken).ConfigureAwait(false))
                        {
                            string ret = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            Log.Error(DEFINE.COMMON.LOG_TAG, "ret " + ret);
                            CheckResult(ret);
                            return ret;
                        }
                    }
                }
            });
        }

        private string GetAccessToken()
        {
            // Reads the "SAccessToken" field from the token manager's result.
            return SATManager.Inst.GetSAccessToken(CancellationToken)["SAccessToken"].ToString();
        }

        /// <summary>
        /// Throws on a non-JSON response; a "Bad access token." message becomes
        /// TokenInvalidException so callers can renew the token.
        /// </summary>
        private void CheckResult(string json)
        {
            JObject result = JObject.Parse(json);

            if (result["rmsg"] != null && result["rmsg"].ToString() == "Bad access token.")
            {
                // Bad access token
                throw new TokenInvalidException();
            }
        }

        private string GetSCloudDomain()  {
            // The country code picks the domain: "CN" uses the China domain, every other value or
            // a missing one the default.
            string code = Vconf.GetString(VCONF_KEY_COUNTRY_CODE);
            if(code == "CN") {
                return DEFINE.SCLOUD.DOMAIN_URL_CHINA;
            }
            else  {
                return DEFINE.SCLOUD.DOMAIN_URL;
            }
        }
    }
}
