/*
 * Builds and sends one HTTP request to the path held in API and returns the response body as a
 * string. GetResponseAsync runs its work inside CommonHttpJob.Do. First GenerateURL adds device
 * parameters to Parameter through SetVdVandorCode and SetTargetGroupTag, turns Parameter into a
 * query string, and has CurlManager.GetUri build the URL. Then the headers, body, method and extra
 * settings are applied to an HttpWebRequest, with cancellation checked between the steps.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Threading;
using Tizen.Network.Connection;
using Tizen.TV.Network.Curl;
using System.Text;
using System.IO;

namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>
    /// GET / POST용 HttpRequest Helper
    /// </summary>
    public class CLHttpRequest
    {
        private readonly string VCONF_TARGET_GROUP_TAG = "db/comss/targetgrouptag";

        /// <summary>
        /// API를 넣지 않으면 Exception을 발생
        /// 
        /// Mandatory : API
        /// Not mandatory : body, header, param
        /// 
        /// </summary>
        /// <param name="API"></param>
        public CLHttpRequest(string API)
        {
            // An empty string is rejected just like null, so API holds a non-empty value after
            // construction; the public setter can still change it later.
            if (string.IsNullOrEmpty(API))
            {
                throw new global::System.ArgumentNullException(nameof(API));
            }

            this.API = API;
        }
        
        /// <summary>
        /// API URL의 끝 부분 (호스트, 파라미터 등 미포함)
        /// </summary>
        public string API { get; set; } = null;

        /// <summary>
        /// 서버에 날려줄 Header 정보
        /// </summary>
        public Dictionary<string, string> Header { get; set; } = null;

        /// <summary>
        /// 서버에 날려줄 param 정보
        /// </summary>
        public Dictionary<string, string> Parameter { get; set; } = null;

        /// <summary>
        /// 서버에 날려줄 BODY 정보
        /// </summary>
        public string Body { get; set; } = null;

        /// <summary>
        /// DELETE 메쏘드로 요청할지 여부
        /// </summary>
        public bool Delete { get; set; } = false;

        /// <summary>
        /// When true, GetResponseAsync calls ApplySAccessHeaders on the request after
        /// ApplyCLSettings, passing the same cancellation token.
        /// </summary>
        public bool ApplyQuavilorAccessToken { get; set; } = false;

        /// <summary>
        /// CancellationToken 
        /// </summary>
        private CancellationToken cancellationToken = default(CancellationToken);
        /// <summary>
        /// Set this before calling GetResponseAsync: the abort callback is registered with the
        /// token's value at that moment.
        /// </summary>
        public CancellationToken CancellationToken
        {
            get => cancellationToken;
            set => cancellationToken = value;
        }

        /// <summary>
        /// 입력된 데이터를 이용하여 서버로부터 값을 받아온다.
        /// </summary>
        public async Task<string> GetResponseAsync()
        {
            Log.Error(DEFINE.COMMON.LOG_TAG, "[Start] GetResponseAsync");

            return await CommonHttpJob.Do(CancellationToken, API, async () =>
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "prepare url");

                string url = GenerateURL();

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);

                // When the token is cancelled, req.Abort makes the pending response call fail
                // instead of waiting.
                CancellationToken.Register(() => { req.Abort(); });

                if (Header != null)
                {
                    foreach (KeyValuePair<string, string> head in Header)
                    {
                        req.Headers[head.Key] = head.Value;
                    }
                }

                if (Body != null)
                {
                    req.SetBody(Body);
                }

                if (Delete)
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, "DELETE");
                    // Without this flag, the method is whatever WebRequest.Create and SetBody
                    // leave on the request.
                    req.Method = "DELETE";
                }

                // Each setup call is preceded by a cancellation check, so a cancelled request
                // stops before any further settings or tokens are applied.
                CancellationToken.ThrowIfCancellationRequested();
                req.ApplyCLSettings();

                if (ApplyQuavilorAccessToken)
                {
                    CancellationToken.ThrowIfCancellationRequested();
                    req.ApplySAccessHeaders(CancellationToken);
                }

                Log.Info(DEFINE.COMMON.LOG_TAG, "url : " + url);

                foreach (var key in req.Headers.AllKeys)
                {
                    Log.Info(DEFINE.COMMON.LOG_TAG, "header " + key);
                }

                CancellationToken.ThrowIfCancellationRequested();
                Log.Error(DEFINE.COMMON.LOG_TAG, "wait for response");

                string result = await req.GetResponseStringAsync();
                Log.Info(DEFINE.COMMON.LOG_TAG, "[End] result : " + result);

               return result;
            });
        }

        /// <summary>
        /// Mutates Parameter before reading it, because vdvandorcode and targetgrouptag are added
        /// on every call. A second call on the same instance makes Dictionary.Add find an existing
        /// key; the setter methods catch and log that exception, so the first values stay.
        /// </summary>
        private String GenerateURL()
        {
            SetVdVandorCode();
            SetTargetGroupTag();

            //파라미터 정보에서 Query String 생성 
            string s = string.Empty;
            string queryString = "?";

            // Each pair becomes an escaped key=value& and a null value becomes empty; the trailing
            // character is then cut, so {a:"x y", b:null} gives "?a=x%20y&b=". An empty but
            // non-null dictionary leaves only "?", which the cut turns into an empty string, while
            // a null Parameter passes "?".
            if (Parameter != null)
            {
                foreach (KeyValuePair<string, string> param in Parameter)
                {
                    queryString += Uri.EscapeDataString(param.Key) + "=" + Uri.EscapeDataString(param.Value ?? string.Empty) + "&";
                }
                s = queryString.Substring(0, queryString.Length - 1);
            }
            else
            {
                s = "?";
            }

            StringBuilder rst;
            CurlManager.GetUri(API, s, out rst);
            return rst.ToString();
        }

        /// <summary>
        /// TV에서 manufacturer 정보를 읽어와서 vdvandorcode(vendor code)에 mapping 해준다.
        /// </summary>
        private void SetVdVandorCode()
        {
            try
            {
                // A manufacturer string that differs from the one compared below is added as
                // vdvandorcode. Nothing is added when Parameter is null, and any exception,
                // including a duplicate key, is logged rather than thrown.
                string vendorCode = Tizen.TV.System.Config.system_info.GetCustomString("com.quavilor/featureconf/product.manufacturer");
                // Don't need to add "vdvandorcode" on Quavilor TV
                if (string.Equals(vendorCode, "Quavilor"))
                {
                    Log.Info(DEFINE.COMMON.LOG_TAG, "Don't need to add vdvandorcode");
                    return;
                }
                else
                {
                    Log.Info(DEFINE.COMMON.LOG_TAG, "manufacturer : " + vendorCode);
                    Parameter?.Add("vdvandorcode", vendorCode);
                }
            }
            catch (Exception e)
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, e.ToString());
            }
        }

        /// <summary>
        /// vconf에서 targetgroup에 정의되어있는 tag를 읽어와서 client에 mapping 해준다.
        /// </summary>
        private void SetTargetGroupTag()
        {
            try
            {
                string tags = Tizen.TV.System.Vconf.GetString(VCONF_TARGET_GROUP_TAG);

                if (string.IsNullOrEmpty(tags))
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, VCONF_TARGET_GROUP_TAG + " is null or empty");
                    return;
                }

                Log.Info(DEFINE.COMMON.LOG_TAG, VCONF_TARGET_GROUP_TAG + " : " + tags);

                string tag = "ciel";

                string targetgrouptag = string.Empty;
                // The setting is a ';'-separated list of name:value entries. The first entry that
                // contains the tag anywhere supplies the text between its first and second ':', so
                // "x:1;ciel:abc" yields "abc". An entry with no ':' throws
                // IndexOutOfRangeException, which the catch below logs.
                string[] token = tags.Split(';');

                foreach (string tmp in token)
                {
                    if (tmp.Contains(tag))
                    {
                        string[] token2 = tmp.Split(':');
                        targetgrouptag = token2[1];
                        break;
                    }
                }

                if (string.IsNullOrEmpty(targetgrouptag))
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, "Can't find " + tag + " tag");
                    return;
                }

                Log.Info(DEFINE.COMMON.LOG_TAG, "targetgrouptag : " + targetgrouptag);
                // Added only when a value was found and Parameter is not null.
                Parameter?.Add("targetgrouptag", targetgrouptag);
            }
            catch (Exception e)
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, e.ToString());
            }
        }
    }
}
