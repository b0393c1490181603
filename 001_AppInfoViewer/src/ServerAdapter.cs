/*
 * Fetches built-in app information and app version lists from a store server whose domain is read
 * from vconf, and keeps the parsed results in a process-wide singleton. LoadAppListAsync first
 * tries a locally provided config value and calls GetAppListAsync, for up to two attempts, only
 * when that value is empty. Each body fetched from the server is parsed by ParseAppList into
 * AppInfoList and then cached in Preference with its ETag, so a later 304 reply can be answered
 * from the cache. GetAppVersionsAsync follows a similar request path but parses into
 * AppVersionList and caches nothing, while ParseBIUStatus turns an install status JSON string into
 * a BIUInstallStatus without making any request.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Text.Json;
using System.IO;
using Tizen;
using Tizen.Applications;
using Tizen.TV.System;

namespace AppInfoViewer
{
    /// <summary>
    /// Exception type that the retry loop in LoadAppListAsync handles on its own, waiting ten
    /// seconds before the second attempt instead of half a second.
    /// </summary>
    class InvalidATokenException : System.Exception
    {
        public InvalidATokenException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Raised by the parse methods when the server's JSON reports status "fail"; the message
    /// carries the error code and message from that reply.
    /// </summary>
    class FailedResponseException : System.Exception
    {
        public FailedResponseException(string message)
            : base(message)
        {
        }
    }

    class ServerAdapter
    {
        public List<ServerData> AppInfoList { get; private set; } = new List<ServerData>(); // built-in app info only
        public List<string> AppVersionList { get; private set; } = new List<string>();

        private readonly string VCONF_URL_STORE = "rtc/db/comss/gpmurl/store";
        private readonly string API_GET_BUILTIN_APPS = "/store/conf/builtin/v1/checkversion?";
        private readonly string API_GET_APP_VERSIONS = "/internal/{AppId}/support/versions";
        private readonly int MAX_TRY = 2;
        private string serverDomain;

        /// <summary>
        /// Volatile so that the double-checked lock in Instance does not hand another thread a
        /// reference before the new object is fully visible.
        /// </summary>
        private static volatile ServerAdapter instance;
        private static object syncRoot = new object();

        /// <summary>
        /// Reset to Failed at the start of each LoadAppListAsync and set to Ok only when a list was
        /// obtained without an exception.
        /// </summary>
        public ServerAdapter.ResponseStatus Response { get; private set; }

        /// <summary>
        /// Lazily created singleton; the second null check inside the lock stops two threads that
        /// both saw null from each constructing an instance.
        /// </summary>
        internal static ServerAdapter Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new ServerAdapter();
                        }
                    }
                }
                return instance;
            }
        }

        public enum ResponseStatus
        {
            NetworkNotConnected,
            Ok,
            Failed,
        }

        private ServerAdapter()
        {
        }

        ~ServerAdapter()
        {
        }

        /// <summary>
        /// Reads the store URL once and reuses it; a null read is not kept, so the next call asks
        /// vconf again.
        /// </summary>
        private string GetServerDomain()
        {
            if (serverDomain == null) // prevent server connection failed issue by GPM restart when wifi connected
            {
                serverDomain = Vconf.GetString(VCONF_URL_STORE);
            }
            Log.Info("AppInfoViewer", "server domain: " + serverDomain);
            return serverDomain;
        }

        /// <summary>
        /// Returns the stored ETag only when the cached response body also exists, so a conditional
        /// request is made only when a 304 reply can be served from Preference; otherwise it
        /// returns null.
        /// </summary>
        private string GetETag()
        {
            string etag = null;

            if ((Preference.Contains(ComDef.ETagKey)) && (Preference.Contains(ComDef.AppListResponseKey)))
            {
                etag = Preference.Get<string>(ComDef.ETagKey);
            }
            Log.Info("AppInfoViewer", "ETag: " + etag);
            return etag;
        }

        /// <summary>
        /// Adds the headers used by the app list request: fixed cache and JSON accept values, the
        /// client identity string, token, device id, caller id and local time.
        /// </summary>
        private void AddCommonHeaders(HttpRequestMessage request)
        {
            request.Headers.Add("Cache-Control", "no-cache");
            request.Headers.Add("Accept", "application/json");
            request.Headers.Add("SmartTVClient", "OTN-FW/" + ComUtils.GetSwVersion() + "+" + ComUtils.GetInfoLink() + "+Volt/1.1");
            request.Headers.Add("AToken", ComUtils.GetAToken());
            request.Headers.Add("DUID", ComUtils.GetDUID());
            request.Headers.Add("X-Vd-Caller", ComDef.APPLICATION_ID);
            request.Headers.Add("LocalTime", DateTime.Now.ToLocalTime().ToString(ComDef.DATE_TIME_FORMAT));

            // The beta group header is added only when the vconf value is nonempty.
            string btgid = Vconf.GetString("db/was/btgid");
            if (!string.IsNullOrEmpty(btgid))
            {
                request.Headers.Add("btgid", btgid);
            }

            // Added without validation so that the stored ETag text goes out exactly as it was
            // received, bypassing the typed entity-tag parser.
            request.Headers.TryAddWithoutValidation("If-None-Match", GetETag());
        }

        /// <summary>
        /// Fills AppInfoList and leaves Response at Failed unless a list was obtained.
        /// </summary>
        internal async Task LoadAppListAsync()
        {
            Response = ResponseStatus.Failed;

            // get server data
            string appListResponse = string.Empty;
            // A nonempty value from this config entry is used as the app list directly, and no
            // server request is made.
            Interop.WASDBAPI.WASInnerGetConfigInfo("RESERVED_15", out appListResponse);
            Log.Info("AppInfoViewer", "appListResponse : " + appListResponse);
            if (appListResponse != string.Empty)
            {
                Response = ResponseStatus.Ok;

                ServerAdapter.Instance.ParseAppList(appListResponse);

                return;
            }

            // server failed -> retry
            int i = 0;
            // With MAX_TRY at 2 the loop makes at most two attempts: i goes from 0 to 1 for the
            // first and from 1 to 2 for the second, and the third check, 2 < 2, fails. A failure
            // on the second attempt sees i == MAX_TRY and breaks at once instead of sleeping.
            while (i++ < MAX_TRY)
            {
                try
                {
                    await GetAppListAsync();
                    Response = ResponseStatus.Ok; // no exception

                    break;
                }
                catch (InvalidATokenException exception)
                {
                    Log.Error("AppInfoViewer", exception.Message);

                    if (i == MAX_TRY)
                    {
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(10000); // 10s
                    }
                }
                catch (Exception exception) when (exception is System.Text.Json.JsonException)
                {
                    Log.Error("AppInfoViewer", exception.Message);
                    Log.Info("AppInfoViewer", "Failed to parse app list. Load app list from server again");

                    // Parse errors skip the wait. Removing the cached body also makes GetETag
                    // return null, so the next attempt does not send the old ETag and cannot get a
                    // 304 that would point back to the removed copy.
                    if (Preference.Contains(ComDef.AppListResponseKey)) // delete corrupt data
                    {
                        Preference.Remove(ComDef.AppListResponseKey);
                    }
                }
                catch (Exception exception)
                {
                    // Any other failure, including FailedResponseException and HTTP errors, waits
                    // 500 ms before the second attempt.
                    Log.Error("AppInfoViewer", exception.Message);

                    if (i == MAX_TRY)
                    {
                        break;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(500); // 500ms
                    }
                }
            }
        }

        /// <summary>
        /// Builds the query and sends it, then either reparses the cached body on a 304 or parses
        /// and caches a new body; parse failures propagate to the retry loop in LoadAppListAsync.
        /// </summary>
        private async Task GetAppListAsync()
        {
            // create a request
            string requestUri = GetServerDomain();
            requestUri += API_GET_BUILTIN_APPS;
            // Each parameter ends with "&" and timestamp is appended last without one, which keeps
            // the query well formed whichever optional parameters are included.
            requestUri += "modelid=" + ComUtils.GetModelID() + "&";
            requestUri += "firmcode=" + ComUtils.GetInfoLink() + "&";
            requestUri += "countrycode=" + ComUtils.GetCountryCode() + "&";
            requestUri += "vdlangcode=" + ComUtils.GetLanguageCode() + "&";
            string targetGroupTag = ComUtils.GetTargetGroupTag();
            if (!string.IsNullOrEmpty(targetGroupTag))
            {
                requestUri += "targetgrouptag=" + targetGroupTag + "&";
            }
            string btgid = Vconf.GetString("db/was/btgid");
            if (!string.IsNullOrEmpty(btgid))
            {
                requestUri += "betatargetgrouptag=" + btgid + "&";
            }
            string manufacturer = ComUtils.GetManufacturer();
            // vdvendorcode is sent for every manufacturer except this one, compared
            // case-insensitively.
            if (string.Compare(manufacturer, "QUAVILOR", StringComparison.OrdinalIgnoreCase) != 0)
            {
                requestUri += "vdvendorcode=" + manufacturer + "&";
            }
            // Milliseconds since the Unix epoch, truncated to a whole number: for example, 1.5
            // seconds after the epoch gives "timestamp=1500". This makes each request URI
            // distinct.
            requestUri += "timestamp=" + ((long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds).ToString();

            Log.Info("AppInfoViewer", "Request Uri : " + requestUri);

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, requestUri))
            {
                // add common headers into the request message
                AddCommonHeaders(request);

                // A new handler for each call enables gzip and deflate decoding; an HttpClient
                // built this way disposes the handler along with itself.
                HttpClientHandler handler = new HttpClientHandler();
                handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (HttpClient client = new HttpClient(handler))
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    // receive the response
                    if (response == null)
                    {
                        Log.Info("AppInfoViewer", "GetAppList response is null");
                        client.Dispose();

                        return;
                    }

                    Log.Info("AppInfoViewer", response.StatusCode.ToString());

                    // A 304 means the stored body is still current, so it is parsed again; if that
                    // body is missing, ParseAppList receives null and throws
                    // ArgumentNullException.
                    if (response.StatusCode == HttpStatusCode.NotModified)
                    {
                        string app_list_response = null;
                        if (Preference.Contains(ComDef.AppListResponseKey))
                        {
                            app_list_response = Preference.Get<string>(ComDef.AppListResponseKey);
                        }
                        ParseAppList(app_list_response);
                    }
                    else
                    {
                        // Every status other than 304, including error statuses, reaches this
                        // branch, and its body is parsed as an app list.
                        string etag = null;
                        // Only the first ETag value is kept; a reply without one has none.
                        foreach (var entry in response.Headers.TryGetValues(ComDef.ETagKey, out var etags) ? etags : new string[0])
                        {
                            etag = entry;
                            break;
                        }

                        using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            string result = await reader.ReadToEndAsync();

                            // Parsing runs before anything is stored, so a body that throws leaves
                            // the previously cached body and ETag untouched.
                            ParseAppList(result);

                            Preference.Set(ComDef.AppListResponseKey, result);
                            // A reply without an ETag removes the old one, so the old ETag is
                            // never paired with this new body.
                            if (etag != null)
                            {
                                Preference.Set(ComDef.ETagKey, etag);
                            }
                            else if (Preference.Contains(ComDef.ETagKey))
                            {
                                Preference.Remove(ComDef.ETagKey);
                            }
                        }
                        etag = null;
                    }
                }
            }
        }

        /// <summary>
        /// Throws on blank input, a JSON null or a "fail" status; otherwise appends one ServerData
        /// for each entry of the reply's AppList to AppInfoList.
        /// </summary>
        private void ParseAppList(string jsonString)
        {
            if (string.IsNullOrWhiteSpace(jsonString))
            {
                throw new ArgumentNullException("appList");
            }

            Log.Info("AppInfoViewer", "AppList result: " + jsonString);

            // Malformed text makes JsonSerializer throw JsonException, which the retry loop
            // handles by dropping the cache; a literal null yields null here.
            AppDataResponse appDataResponse = JsonSerializer.Deserialize<AppDataResponse>(jsonString);
            if (appDataResponse == null)
            {
                throw new Exception("Failed to deserialize server response");
            }

            if (appDataResponse.Response.Status.Equals("fail")) // fail is response error (not http error)
            {
                throw new FailedResponseException("Response status is 'fail'. code: " + appDataResponse.Response.ErrorData.Code + ", message: " + appDataResponse.Response.ErrorData.Message);
            }

            foreach (var app in appDataResponse.Response.AppList)
            {
                ServerData data = new ServerData()
                {
                    Id = app.Id,
                    PackageId = app.PackageId,
                    Version = app.Version,
                    TargetGroupTag = app.TargetGroupTag,
                    BgUpdateMode = app.bgUpdateMode
                };
                AppInfoList.Add(data);
            }
        }

        /// <summary>
        /// Requests the supported version list for one app id and parses it into AppVersionList;
        /// unlike the app list path it sends no If-None-Match or beta group header and caches
        /// nothing.
        /// </summary>
        internal async Task GetAppVersionsAsync(string strAppId)
        {
            // create a request
            string requestUri = GetServerDomain();
            // The app id is inserted into the path as given, without escaping.
            requestUri += "/apps" + "/internal/" + strAppId + "/support/versions";
            Log.Info("AppInfoViewer", "Request Uri : " + requestUri);

            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, requestUri))
            {
                // add common headers into the request message
                request.Headers.Add("Cache-Control", "no-cache");
                request.Headers.Add("Accept", "application/json");
                request.Headers.Add("SmartTVClient", "OTN-FW/" + ComUtils.GetSwVersion() + "+" + ComUtils.GetInfoLink() + "+Volt/1.1");
                request.Headers.Add("AToken", ComUtils.GetAToken());
                request.Headers.Add("DUID", ComUtils.GetDUID());
                request.Headers.Add("X-Vd-Caller", ComDef.APPLICATION_ID);
                request.Headers.Add("LocalTime", DateTime.Now.ToLocalTime().ToString(ComDef.DATE_TIME_FORMAT));

                HttpClientHandler handler = new HttpClientHandler();
                handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                using (HttpClient client = new HttpClient(handler))
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    // receive the response
                    if (response == null)
                    {
                        Log.Info("AppInfoViewer", "GetAppVersionsAsync response is null");
                        client.Dispose();

                        return;
                    }

                    Log.Info("AppInfoViewer", response.StatusCode.ToString());

                    // The body is read and parsed whatever the status code, so an error reply
                    // surfaces as an exception from ParseAppVersions.
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(responseStream))
                    {
                        string result = await reader.ReadToEndAsync();
                        Log.Info("AppInfoViewer", "result: " + result);

                        ParseAppVersions(result);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing first means any exception below leaves AppVersionList empty rather than holding
        /// the previous app's versions.
        /// </summary>
        private void ParseAppVersions(string jsonString)
        {
            AppVersionList.Clear();

            if (string.IsNullOrWhiteSpace(jsonString))
            {
                throw new ArgumentNullException("appVersions");
            }

            Log.Info("AppInfoViewer", "appVersions result: " + jsonString);

            AppVersionsResponse appVersionResponse = JsonSerializer.Deserialize<AppVersionsResponse>(jsonString);
            if (appVersionResponse == null)
            {
                throw new Exception("Failed to deserialize server response");
            }

            if (appVersionResponse.Response.Status.Equals("fail")) // fail is response error (not http error)
            {
                throw new FailedResponseException("Response status is 'fail'. code: " + appVersionResponse.Response.ErrorData.Code + ", message: " + appVersionResponse.Response.ErrorData.Message);
            }

            // The list from the deserialized reply replaces the property's reference rather than
            // being copied.
            AppVersionList = appVersionResponse.Response.AppVersions;

            // biu check file
            FileStream biuFilestream = new FileStream("/tmp/appinfoviewer_appversions", FileMode.Create, FileAccess.Write);
            // FileMode.Create creates or truncates the marker file, which is closed at once, so
            // the empty file is written only after a successful parse.
            biuFilestream.Close();
        }

        /// <summary>
        /// Converts an install status JSON string into a BIUInstallStatus; blank input returns an
        /// instance with every property null, while a JSON null throws.
        /// </summary>
        public BIUInstallStatus ParseBIUStatus(string jsonString)
        {
            Log.Info("AppInfoViewer", "BIUStatus result: " + jsonString);

            BIUInstallStatus installStatus = new BIUInstallStatus();

            if (!string.IsNullOrWhiteSpace(jsonString))
            {
                BIUStatus biuInstallStatus = JsonSerializer.Deserialize<BIUStatus>(jsonString);
                if (biuInstallStatus == null)
                {
                    throw new Exception("Failed to deserialize server response");
                }

                // PkgName maps to PackageName; the other three fields are copied under the same
                // names.
                installStatus.PackageName = biuInstallStatus.PkgName;
                installStatus.Status = biuInstallStatus.Status;
                installStatus.Progress = biuInstallStatus.Progress;
                installStatus.ErrorCode = biuInstallStatus.ErrorCode;
            }

            return installStatus;
        }
    }
}
