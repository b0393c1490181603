/*
 * Sends HTTP requests and reports their results. URIs come from a domain looked up per API plus
 * default query parameters, and every attempt gets common headers, optional token headers and an
 * ETag condition before it is sent, with up to three attempts. Concurrent GETs for the same URI
 * are merged. The first caller sends the request while the others wait on a shared
 * ManualResetEvent kept in requestList under requestLock, and a reference count decides when that
 * entry is dropped. Responses are decompressed and classified: a 200 updates the ETag cache and a
 * 304 is answered from it. Some error codes update token state or reset SATManager. Results reach
 * a listener through FSEventManager at low priority.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Threading.Tasks;
using System.Threading;
using Tizen.TV.DownloadableApplications.ComSS;
using Tizen.TV.System;

namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    // Http Request Function Class
    internal partial class HttpRequestST
    {
        /// <summary>
        /// Bounds the attempts in CallRestAPI and also scales the GET wait in RequestData, e.g. a
        /// TimeOut of 5000 ms gives a wait of 5000 * 3 + 3000 = 18000 ms.
        /// </summary>
        private const int RETRY_COUNT = 3;
        /// <summary>
        /// Longest piece of text written per log call. The log loops below write at most two
        /// pieces, e.g. a 300-character text is logged as characters 0-134 and 135-269.
        /// </summary>
        private const int LOG_URI_SPLIT = 135;

        /// <summary>
        /// One entry per URI with a GET in flight, shared by every caller of that URI. It is read
        /// and written only inside lock (requestLock).
        /// </summary>
        private Dictionary<string, RequestBlock> requestList = new Dictionary<string, RequestBlock>();
        private object requestLock = new object();
        /// <summary>
        /// Kept as the default when no matching assembly file is found or the lookup throws. It
        /// ends up in the SmartTVClient header built by GetSmartTVClient.
        /// </summary>
        private String COBA_VERSION = "1.0.0";

        /// <summary>
        /// Reads the product version from the file of the loaded assembly with the given name. An
        /// assembly with an empty Location is skipped and the search goes on. Any exception is
        /// logged, and the default version stays.
        /// </summary>
        public HttpRequestST()
        {
            try
            {
                AppDomain currentDomain = AppDomain.CurrentDomain;
                Assembly[] assemblies = currentDomain.GetAssemblies();

                foreach (Assembly assembly in assemblies)
                {
                    if (assembly.GetName().Name == "Tizen.TV.Service.CoBA.Common")
                    {
                        String location = assembly.Location;

                        if (!String.IsNullOrEmpty(location))
                        {
                            global::System.Diagnostics.FileVersionInfo info = global::System.Diagnostics.FileVersionInfo.GetVersionInfo(location);
                            COBA_VERSION = info.ProductVersion;
                            break;
                        }
                    }
                }
                // Logged at error level so the version shows up whatever the log filter is set to.
                FSLogger.ErrorC("Tizen.TV.Service.CoBA.Common:%s1", s1: COBA_VERSION);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Message : %s1", s1: e.Message);
            }
        }

        ~HttpRequestST()
        {
        }

        /// <summary>
        /// For GET, calls for one URI share a single request and all get the same body, and the
        /// listener is notified. For POST, PUT and DELETE, each call sends its own request and
        /// returns the body, or "" when there is none, and no listener is called. Unknown methods
        /// return "".
        /// </summary>
        internal string RequestData(string uri, RequestDataPackage data, RequestMethodType method, string cacheKey, CancellationToken cancellation, IHttpRequestResultListener listener = null, object userData = null)
        {
            FSLogger.DebugC("RequestData");

            string responseData = "";

            try
            {
                switch (method)
                {
                    case RequestMethodType.GET:

                        // Registers this caller in requestList and raises the reference count. The
                        // finally block below undoes this for every GET, so the count stays
                        // balanced even when cancellation or a timeout throws.
                        bool isFirst = GetRequestEvent(uri, out ManualResetEvent block);
                        // A first caller that was cancelled before sending still sets the event.
                        // Callers that joined meanwhile then stop waiting at once and read an
                        // Error result instead of waiting out the full timeout.
                        if (cancellation.IsCancellationRequested)
                        {
                            if (isFirst)
                            {
                                block.Set();
                            }
                            cancellation.ThrowIfCancellationRequested();
                        }

                        // first request
                        if (isFirst)
                        {
                            // Only the first caller sends the request. CallRestAPI stores the
                            // result in the shared block and sets the event in its finally, so
                            // this caller's own WaitOne below returns immediately.
                            CallRestAPI(uri, data, method, cacheKey, cancellation);
                            cancellation.ThrowIfCancellationRequested();
                        }

                        FSLogger.InfoC("Wait One:: %s1", s1: uri);
                        // wait work done
                        if (block.WaitOne(data.TimeOut * RETRY_COUNT + 3000))
                        {
                            FSLogger.InfoC("After Wait: %s1", s1: uri);
                            lock (requestLock)
                            {
                                if (requestList.ContainsKey(uri))
                                {
                                    // Stays Error when no result was stored, e.g. when every
                                    // attempt of the first caller threw or the first caller was
                                    // cancelled.
                                    RequestResultType ret = RequestResultType.Error;
                                    if (requestList[uri].result != null)
                                    {
                                        responseData = requestList[uri].result.ResponseData;
                                        ret = requestList[uri].result.ResultType;
                                    }
                                    if (listener != null)
                                    {
                                        SendResponse(listener, data, responseData, ret, userData);
                                    }
                                }
                            }
                        }
                        else
                        {
                            FSLogger.ErrorC("Time out: %s1", s1: uri);
                            if (listener != null)
                            {
                                SendResponse(listener, data, "", RequestResultType.Error, userData);
                            }
                            // The listener is told about the failure before the exception is
                            // thrown, so it hears of the timeout either way.
                            throw new TaskCanceledException("Failed to get response");
                        }
                        break;
                    case RequestMethodType.POST:
                    case RequestMethodType.PUT:
                    case RequestMethodType.DELETE:
                        // Write requests skip requestList entirely, because CallRestAPI only
                        // touches the shared block for GET.
                        Result writeResult = CallRestAPI(uri, data, method, cacheKey, cancellation);
                        if (writeResult != null && !String.IsNullOrEmpty(writeResult.ResponseData))
                        {
                            responseData = writeResult.ResponseData;
                        }
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // Whichever caller leaves last removes the entry, so the next GET for this URI
                // starts a fresh request. E.g. with three joined callers the count goes 3, 2, 1,
                // 0, and the entry is removed on the third exit.
                if (method == RequestMethodType.GET)
                {
                    lock (requestLock)
                    {
                        requestList[uri].referenceCount--;
                        if (requestList[uri].referenceCount == 0)
                        {
                            FSLogger.InfoC("Remove block: %s1", s1: uri);
                            requestList.Remove(uri);
                        }
                    }
                }
            }
            return responseData;
        }

        /// <summary>
        /// Builds a new HttpWebRequest for each attempt, because a sent request cannot be reused. A
        /// GET stops at the first result it receives. POST, PUT and DELETE stop after the first
        /// attempt that returns. An exception ends the loop only when cancellation was requested or
        /// on the last attempt. Otherwise the next attempt starts without the 1 s sleep.
        /// </summary>
        private Result CallRestAPI(string uri, RequestDataPackage data, RequestMethodType method, string cacheKey, CancellationToken cancellation)
        {
            FSLogger.InfoC("CallRestAPI: %s1", s1: uri);

            Result ret = null;

            try
            {
                for (int i = 1; i <= RETRY_COUNT; i++)
                {
                    try
                    {
                        cancellation.ThrowIfCancellationRequested();

                        string logText = String.Format("Try[{0}/{1}] {2}", i, RETRY_COUNT, uri);

                        for (int j = 1; j <= 2; j++)
                        {
                            if (logText.Length <= LOG_URI_SPLIT)
                            {
                                FSLogger.ErrorC("%s1", s1: logText);
                                break;
                            }

                            FSLogger.ErrorC("%s1", s1: logText.Substring(0, LOG_URI_SPLIT));
                            logText = logText.Substring(LOG_URI_SPLIT);
                        }

                        HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(uri);
                        // Common headers go first. SetRequestHeader runs afterwards, so caller
                        // headers with the same name replace the common ones.
                        SetCommonHeader(ref httpRequest, data, method, cacheKey, cancellation);
                        SetRequestHeader(ref httpRequest, data);

                        HttpWebRequest redirRequest;
                        // RedirectionTest may swap in another request for this API. The
                        // replacement's URI and header names are then logged, and that request is
                        // the one sent.
                        if (RedirectionTest.CheckRedirectedTestCase(data.API, httpRequest, out redirRequest))
                        {
                            FSLogger.ErrorC("[Test] %s1", s1: redirRequest.RequestUri.ToString());

                            httpRequest = redirRequest;

                            FSLogger.ErrorC("[Check] %s1", s1: httpRequest.RequestUri.ToString());

                            foreach (object key in httpRequest.Headers)
                            {
                                FSLogger.ErrorC("[Check] %s1", s1: key.ToString());
                            }
                        }

                        // Each attempt uses a connection that is closed after the response.
                        httpRequest.KeepAlive = false;
                        ret = SendRequest(httpRequest, cacheKey, data.TimeOut);

                        // Results of writes and of cancelled GETs are never stored in the shared
                        // block, and the loop ends here.
                        if (method != RequestMethodType.GET || cancellation.IsCancellationRequested)
                        {
                            break;
                        }

                        if (ret != null)
                        {
                            FSLogger.InfoC("Success! [%s1]", s1: uri);
                            if (method == RequestMethodType.GET)
                            {
                                lock (requestLock)
                                {
                                    // A copy is stored under the lock before the finally sets the
                                    // event, so waiters woken by the event find the result already
                                    // in place.
                                    requestList[uri].result = new Result()
                                    {
                                        ResponseData = ret.ResponseData,
                                        ResultType = ret.ResultType
                                    };
                                }
                            }
                            break;
                        }

                        cancellation.ThrowIfCancellationRequested();
                        // Pause between GET attempts when an attempt produced no result and was
                        // not cancelled.
                        Thread.Sleep(1000);
                    }
                    catch (Exception ex)
                    {
                        FSLogger.Error(ex);

                        // Cancellation is never retried. The exception goes up to RequestData,
                        // whose finally block releases the reference.
                        if (cancellation.IsCancellationRequested)
                        {
                            FSLogger.ErrorC("Task is canceled");
                            throw ex;
                        }

                        // After the last failed attempt, the exception of that attempt reaches the
                        // caller.
                        if (i == RETRY_COUNT)
                        {
                            FSLogger.ErrorC("Failed to get response 3 tiems");
                            throw ex;
                        }
                    }
                }
            }
            finally
            {
                // For GET the event is set on every exit: success, exception or cancellation. This
                // releases the waiters in RequestData. The entry exists because RequestData
                // registered it through GetRequestEvent before calling here.
                if (method == RequestMethodType.GET)
                {
                    lock (requestLock)
                    {
                        FSLogger.InfoC("[block.Set] %s1", s1: uri);
                        requestList[uri].block.Set();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends the request and turns any response into a Result. Status codes that the runtime
        /// reports as a WebException with ProtocolError still carry a response, which is classified
        /// the same way as a normal one, so 304, 400, 401 and 500 reach GetResultFromResponse.
        /// Failures without a response are rethrown for CallRestAPI to retry.
        /// </summary>
        private Result SendRequest(HttpWebRequest request, string cacheKey, int timeout)
        {
            try
            {
                string logText = "SendRequest: [" + request.RequestUri.ToString() + "]";

                for (int i = 1; i <= 2; i++)
                {
                    if (logText.Length <= LOG_URI_SPLIT)
                    {
                        FSLogger.InfoC("%s1", s1: logText);
                        break;
                    }

                    FSLogger.InfoC("%s1", s1: logText.Substring(0, LOG_URI_SPLIT));
                    logText = logText.Substring(LOG_URI_SPLIT);
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return GetResultFromResponse(response, cacheKey, timeout);
                }
            }
            catch (WebException e)
            {
                FSLogger.ErrorC("WebException.Message: %s1", s1: e.Message);
                FSLogger.ErrorC("WebException.Status: %s1", s1: FSLogger.GetEnumName(e.Status));

                // No response at all, e.g. a connect failure or timeout, leaves nothing to
                // classify, so the exception is passed on.
                if (e.Response == null)
                {
                    FSLogger.ErrorC("WebException.Response is null.");
                    FSLogger.Error(e);
                    throw e;
                }

                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    // The error response is disposed after its body has been read.
                    using (HttpWebResponse response = (HttpWebResponse)e.Response)
                    {
                        return GetResultFromResponse(response, cacheKey, timeout);
                    }
                }
                else
                {
                    throw e;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                throw e;
            }
        }

        /// <summary>
        /// The body is read before the status is checked, so error bodies can be parsed for codes.
        /// Every status starts as Error. Only 200 (Updated) and a cache hit on 304 (NotUpdated)
        /// change it.
        /// </summary>
        private Result GetResultFromResponse(HttpWebResponse httpResponse, string cacheKey, int timeout = 0)
        {
            HttpStatusCode statusCode = httpResponse.StatusCode;
            FSLogger.ErrorC("statusCode: %s1", s1: FSLogger.GetEnumName(statusCode));
            var responseData = GetResponseData(httpResponse, timeout);
            Result ret = new Result()
            {
                ResponseData = responseData,
                ResultType = RequestResultType.Error
            };

            switch (statusCode)
            {
                case HttpStatusCode.OK:
                    // Only GET responses with a cache key refresh the ETag cache. The ETag header
                    // value is passed on as read, even when the server sent none.
                    if (httpResponse.Method == "GET" && !String.IsNullOrEmpty(cacheKey))
                    {
                        var matchKeys = httpResponse.Headers[HttpResponseHeader.ETag];
                        FSLogger.ErrorC("CacheKey: %s1", s1: cacheKey);
                        FSLogger.ErrorC("ETag: %s1", s1: matchKeys);
                        Singleton<ETagManager>.GetInstance().UpdateResponseCache(cacheKey, matchKeys, responseData);
                    }

                    ret.ResultType = RequestResultType.Updated;
                    break;
                case HttpStatusCode.NotModified:
                    String cachedData = "";
                    bool isCached = false;
                    // Without a cache key, or on a cache miss, a 304 gives an empty body with
                    // Error.
                    if (!String.IsNullOrEmpty(cacheKey))
                    {
                        isCached = Singleton<ETagManager>.GetInstance().GetResponseBody(cacheKey, out cachedData);
                    }
                    ret.ResponseData = cachedData;
                    ret.ResultType = isCached ? RequestResultType.NotUpdated : RequestResultType.Error;
                    break;
                case HttpStatusCode.Unauthorized:
                    FSLogger.ErrorC("responseData: %s1", s1: responseData);
                    // Error codes 4103 and 4104 in a 401 body store "Unauthorized" as the
                    // AtokenState config value. Any other 401 only yields Error.
                    if (ParseErrorCode(responseData, out int serviceCode, out int errorCode))
                    {
                        if (errorCode == 4103 || errorCode == 4104)
                        {
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.AtokenState, HttpStatusCode.Unauthorized.ToString());
                        }
                    }
                    break;
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.InternalServerError:
                    FSLogger.ErrorC("responseData: %s1", s1: responseData);
                    // A 400 or 500 whose codes pass CheckToAuthReset resets the SATManager
                    // singleton. The result is still Error.
                    if (ParseErrorCode(responseData, out int serviceCode1, out int errorCode1) && CheckToAuthReset(serviceCode1, errorCode1))
                    {
                        Singleton<SATManager>.GetInstance().Reset();
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Wraps the stream in a GZip or Deflate decoder when Content-Encoding contains that word,
        /// ignoring case. With a nonzero timeout the read runs through FSTimeoutCall and throws
        /// TaskCanceledException if it does not finish. CallRestAPI treats that as a failed
        /// attempt.
        /// </summary>
        private string GetResponseData(HttpWebResponse httpWebResponse, int timeout = 0)
        {
            string responseData = "";
            Stream responseStream = httpWebResponse.GetResponseStream();

            if (httpWebResponse.ContentEncoding != null)
            {
                FSLogger.DebugC("httpWebResponse.ContentEncoding.ToLower() -> %s1", s1: httpWebResponse.ContentEncoding.ToLowerInvariant());
                if (httpWebResponse.ContentEncoding.ToLowerInvariant().Contains("gzip"))
                {
                    responseStream = new global::System.IO.Compression.GZipStream(responseStream, global::System.IO.Compression.CompressionMode.Decompress);
                }
                else if (httpWebResponse.ContentEncoding.ToLowerInvariant().Contains("deflate"))
                {
                    responseStream = new global::System.IO.Compression.DeflateStream(responseStream, global::System.IO.Compression.CompressionMode.Decompress);
                }
            }

            try
            {
                using (StreamReader readStream = new StreamReader(responseStream))
                {
                    // A timeout of 0 reads with no limit. This is the default when the caller
                    // passes no timeout.
                    if (timeout != 0)
                    {
                        bool done = FSTimeoutCall.Run<object>((o) =>
                        {
                            responseData = readStream.ReadToEnd();
                        }, null, timeout, true);

                        if (!done)
                        {
                            FSLogger.InfoC("Timeout to read response [%s1]", s1: httpWebResponse.ResponseUri.ToString());
                            throw new TaskCanceledException("Timeout");
                        }
                    }
                    else
                    {
                        responseData = readStream.ReadToEnd();
                    }
                }
            }
            catch (InvalidDataException ide)
            {
                FSLogger.ErrorC("ContentEncoding: %s1, Message: %s2", s1: httpWebResponse.ContentEncoding?.ToString(), s2: ide.Message);
                throw ide;
            }

            return responseData;
        }

        /// <summary>
        /// True only for service code 178 combined with one of the five listed error codes, e.g.
        /// (178, 4013) is true, while (178, 4103) and (179, 4011) are false.
        /// </summary>
        private bool CheckToAuthReset(int serviceCode, int errorCode)
        {
            if (serviceCode == 178)
            {
                if (errorCode == 4011 ||
                    errorCode == 4013 ||
                    errorCode == 4014 ||
                    errorCode == 4015 ||
                    errorCode == 5001)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only for the caller that creates the entry. A new RequestBlock starts with
        /// referenceCount 1 and no result. Later callers of the same URI get the existing event and
        /// raise the count, e.g. the second caller sees a count of 2.
        /// </summary>
        private bool GetRequestEvent(string uri, out ManualResetEvent block)
        {
            block = null;
            bool ret = false;
            lock (requestLock)
            {
                if (requestList.ContainsKey(uri))
                {
                    block = requestList[uri].block;
                    requestList[uri].referenceCount++;
                    ret = false;
                    FSLogger.DebugC(">>Request same uri [%d1]", d1: requestList[uri].referenceCount);
                }
                else
                {
                    block = new ManualResetEvent(false);
                    requestList.Add(uri, new RequestBlock(block));
                    requestList[uri].result = null;
                    ret = true;
                    FSLogger.DebugC(">>First Request uri [%d1]", d1: requestList[uri].referenceCount);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true or throws. An empty API gives ArgumentException. A request that needs the
        /// disclaimer while DefaultDisclaimerAgree reads 0 gives InvalidOperationException, as does
        /// a PartnerRelease value of true.
        /// </summary>
        internal bool CheckRequestStatus(RequestDataPackage data)
        {
            FSLogger.DebugC("CheckRequestStatus");

            if (String.IsNullOrEmpty(data.API))
            {
                FSLogger.ErrorC("HttpRequest API is Null or Empty");
                throw new ArgumentException("HttpRequest API could not be Null or Empty");
            }

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, out int isAgree);
            FSLogger.DebugC("isAgree: %d1, tncRequired: %s1", d1: isAgree, s1: data.tncRequired ? "T" : "F");

            if (isAgree == 0 && data.tncRequired is true)
            {
                throw new InvalidOperationException("Disclaimer was not agreed");
            }

            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.PartnerRelease, out bool isForCP);
            FSLogger.DebugC("isForCP:%s1", s1: isForCP ? "T" : "F");

            if (isForCP is true)
            {
                throw new InvalidOperationException("PartnerRelease is true");
            }

            return true;
        }

        internal bool MakeUri(RequestDataPackage requestDataPacakge, out UriBuilder baseUri)
        {
            baseUri = new UriBuilder();
            try
            {
                GetRequestDomain(requestDataPacakge.API, out string requestDomain);
                if (requestDataPacakge.API.StartsWith("/") || requestDomain.EndsWith("/"))
                {
                    baseUri = new UriBuilder(requestDomain + requestDataPacakge.API);
                }
                else
                {
                    baseUri = new UriBuilder(requestDomain + "/" + requestDataPacakge.API);
                }
                SetRequestParameter(ref baseUri, requestDataPacakge);
            }
            catch (UriFormatException e)
            {
                FSLogger.InfoC("UriFormatException:%s1", s1: e.Message);
                throw e;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The listener call is queued on FSEventManager at low priority instead of being made
        /// here. The result type goes to the listener beside the HttpRequestResult, which holds the
        /// request package and the body.
        /// </summary>
        internal void SendResponse(IHttpRequestResultListener listener, RequestDataPackage requestData, string responseData, RequestResultType resultType, object userData)
        {
            FSLogger.DebugC("SendResponse");

            HttpRequestResult response = new HttpRequestResult();
            response.RequestDataPackage = requestData;
            response.ResponseData = responseData;

            //Send to Request Module
            FSEventManager.Send(delegate (FSEventManager.Object o) {
                listener.OnRequestComplete(userData, resultType, response);
            }, null, FSEventManager.Priority.Low);
        }

        /// <summary>
        /// The first path segment of the API picks the Vconf key. E.g. "/foo/bar" splits into "",
        /// "foo", "bar" and uses "foo", and "foo/bar" also uses "foo". Either way the key read is
        /// "rtc/db/comss/gpmurl/foo".
        /// </summary>
        private void GetRequestDomain(string api, out string domain)
        {
            string[] words = api.Split('/');

            foreach (string split in words)
            {
                FSLogger.DebugC("KeyArray :%s1", s1: split);
            }

            string keyValue = "";
            if (api.StartsWith("/")) keyValue = words[1];
            else keyValue = words[0];

            FSLogger.InfoC("keyValue: %s1", s1: keyValue);

            domain = Vconf.GetString("rtc/db/comss/gpmurl/" + keyValue);
            FSLogger.InfoC("[REST] Request Domain:%s1", s1: domain);
        }

        /// <summary>
        /// Uses the same first path segment as GetRequestDomain as the service name for ComSSAPI.
        /// Every exception is caught, so a failed lookup only leaves the tag as set so far, which
        /// starts as "". ComSSAPIException with error code -4 is not logged.
        /// </summary>
        private void GetTargetGroupTag(string api, out string tag)
        {
            tag = "";
            try
            {
                string[] words = api.Split('/');

                foreach (string split in words)
                {
                    FSLogger.DebugC("KeyArray :%s1", s1: split);
                }

                string service = "";
                if (api.StartsWith("/")) service = words[1];
                else service = words[0];

                using (CheckTime checktimer = new CheckTime("GetTargetGroupTagbyService [" + service + "]"))
                {
                    ComSSAPI comsssapi = new ComSSAPI();
                    comsssapi.GetTargetGroupTagbyService(service, out tag);
                }
            }
            catch (ComSSAPIException e)
            {
                if (e.ErrorCode != -4)
                {
                    FSLogger.ErrorC("[error code: %d1] %s1", d1: e.ErrorCode, s1: e.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            FSLogger.InfoC("targetgrouptag:%s1", s1: tag);
        }

        /// <summary>
        /// Caller parameters are added first. Each default below is added only when the caller did
        /// not give that key, so caller values always win. Exceptions are logged and swallowed, so
        /// the URI may be left without the query.
        /// </summary>
        private void SetRequestParameter(ref UriBuilder baseUri, RequestDataPackage data)
        {
            try
            {
                FSLogger.DebugC("SetRequestParameter");

                NameValueCollection param = HttpUtility.ParseQueryString(string.Empty);
                if (data.Parameter != null)
                {
                    foreach (var p in data.Parameter)
                    {
                        param.Add(p.Key, p.Value);
                    }
                }

                //add targetgrouptag
                if (param.Get("targetgrouptag") == null)
                {
                    GetTargetGroupTag(data.API, out string targetgrouptag);
                    if (!String.IsNullOrEmpty(targetgrouptag))
                    {
                        param.Add("targetgrouptag", targetgrouptag);
                    }
                }

                //add vdvendorcode
                if (param.Get("vdvendorcode") == null)
                {
                    if (FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.Manufacturer, out string manufacturer))
                    {
                        FSLogger.ErrorC("Manufacturer: %s1", s1: manufacturer);
                        // Manufacturer is sent as vdvendorcode unless it equals this one value,
                        // compared without case.
                        if (String.Compare(manufacturer, "QUAVILOR", StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            param.Add("vdvendorcode", manufacturer);
                        }
                    }
                }

                //add vdlangcode
                if (param.Get("vdlangcode") == null)
                {
                    string vdLangCode = Vconf.GetString("db/menu_widget/language");
                    // Keeps the part before the first '.', e.g. "en_US.UTF-8" becomes "en_US".
                    vdLangCode = vdLangCode?.Split('.')[0];
                    param.Add("vdlangcode", vdLangCode);
                }

                // A collection from ParseQueryString prints as a URL-encoded query string, e.g.
                // "a=1&vdlangcode=en_US".
                baseUri.Query = param.ToString();

                FSLogger.DebugC("uri: %s1", s1: baseUri.Uri?.ToString());

                if (FSSystemProperty.IsDevelopMode)
                {
                    FSLogger.InfoC("--- Reqeust Parameters ---");
                    foreach (var key in param)
                    {
                        FSLogger.InfoC("%s1: %s2", s1: key.ToString(), s2: param[key.ToString()]);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// ContentLength is set from the UTF-8 byte count before the request stream is opened,
        /// because the length has to be known before writing. A null body sends nothing. Exceptions
        /// are logged and swallowed.
        /// </summary>
        private void SetRequestBody(ref HttpWebRequest request, RequestDataPackage data)
        {
            try
            {
                FSLogger.DebugC("SetRequestBody");

                if (data.Body != null)
                {
                    byte[] byteBody = UTF8Encoding.UTF8.GetBytes(data.Body);
                    request.ContentLength = byteBody.Length;

                    using (Stream bodyStream = request.GetRequestStream())
                    {
                        bodyStream.Write(byteBody, 0, byteBody.Length);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Fills in the timeout, method, body, fixed headers, identity and token headers, and
        /// If-None-Match. Any exception is logged and swallowed, so the request goes out with the
        /// headers set up to that point. The one exception is SATException, which becomes
        /// InvalidOperationException and counts as a failed attempt in CallRestAPI.
        /// </summary>
        private void SetCommonHeader(ref HttpWebRequest request, RequestDataPackage data, RequestMethodType method, string cacheKey, CancellationToken cancellation)
        {
            FSLogger.DebugC("SetCommonHeader");
            try
            {
                request.Timeout = data.TimeOut;
                request.Headers["Accept"] = "application/json";
                request.Headers["Content-Type"] = "application/json; charset=utf-8";

                switch (method)
                {
                    case RequestMethodType.POST:
                        request.Method = "POST";
                        SetRequestBody(ref request, data);
                        break;
                    case RequestMethodType.PUT:
                        request.Method = "PUT";
                        SetRequestBody(ref request, data);
                        break;
                    case RequestMethodType.DELETE:
                        request.Method = "DELETE";
                        request.Headers["Content-Length"] = "0";
                        break;
                    case RequestMethodType.GET:
                    default:
                        request.Method = "GET";
                        request.Headers["Content-Length"] = "0";
                        break;
                }

                request.Headers["Cache-control"] = "no-cache";
                request.Headers["Accept-Encoding"] = "gzip, deflate";

                request.Headers["Host"] = request.Host;
                // Local time with its offset from %K, e.g. "2000-01-01T09:00:00+09:00".
                request.Headers["LocalTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss%K");
                request.Headers["X-Vd-Caller"] = GetCallerAppID();

                cancellation.ThrowIfCancellationRequested();

                GetSmartTVClient(out string smartTvClientValue);
                request.Headers["SmartTVClient"] = smartTvClientValue;


                // CurlManager supplies both the header name and its value.
                Tizen.TV.Network.Curl.CurlManager.GetUserTokenValue(out StringBuilder headerKey, out StringBuilder headerValue);
                request.Headers[headerKey.ToString()] = headerValue.ToString();

                // Disclaimer Header set
                if (data.tncRequired is true)
                {
                    Tizen.TV.Network.Curl.CurlManager.GetDUIDValue(out StringBuilder keyduid, out StringBuilder valueduid);
                    request.Headers[keyduid.ToString()] = valueduid.ToString();

                    Tizen.TV.Network.Curl.CurlManager.GetATokenValue(out StringBuilder keyatoken, out StringBuilder valueatoken);
                    request.Headers[keyatoken.ToString()] = valueatoken.ToString();
                }

                cancellation.ThrowIfCancellationRequested();

                if (!String.IsNullOrEmpty(data.clientID))
                {
                    // This source is cancelled, through the registered callback, when the caller's
                    // token is cancelled. The token request below then stops together with the
                    // caller.
                    CancellationTokenSource cts = new CancellationTokenSource();
                    cancellation.Register(() => 
                    {
                        cts?.Cancel();
                        cts?.Dispose();
                    });
                    cancellation.ThrowIfCancellationRequested();

                    CancellationToken ct = cts.Token;
                    ct.ThrowIfCancellationRequested();
                    //GET Header Values For S_TOKEN(S_ACCESS_TOKEN / S_CLIENT_ID / S_API_URL) 
                    SATManager.TokenInfo tokenInfo = Singleton<SATManager>.GetInstance().GetSAccessToken(data.clientID, ct);

                    // Without a token the request cannot get its S-token headers, so SATException
                    // is thrown and the catch below turns it into InvalidOperationException.
                    if (tokenInfo == null)
                    {
                        FSLogger.ErrorC("tokenInfo is null");
                        throw new SATManager.SATException("tokenInfo is null");
                    }

                    if (FSSystemProperty.IsDevelopMode)
                    {
                        FSLogger.ErrorC("SAccessToken: %s1", s1: String.IsNullOrEmpty(tokenInfo.SAccessToken) ? "(empty)" : "(set)");
                        FSLogger.ErrorC("SClientID: %s1", s1: tokenInfo.SClientID);
                        FSLogger.ErrorC("SApiUrl: %s1", s1: tokenInfo.SApiUrl);
                    }
                    else
                    {
                        FSLogger.ErrorC("Set Header SAccessToken, SClientID, SApiUrl");
                    }

                    request.Headers["SAccessToken"] = tokenInfo.SAccessToken;
                    request.Headers["SClientID"] = tokenInfo.SClientID;
                    request.Headers["SApiUrl"] = tokenInfo.SApiUrl;

                }

                if (method == RequestMethodType.GET)
                {
                    if (!String.IsNullOrEmpty(cacheKey))
                    {
                        string tagValue;
                        // A stored ETag is sent as If-None-Match, so the server may answer 304.
                        // GetResultFromResponse then serves the cached body.
                        if (Singleton<ETagManager>.GetInstance().GetETag(cacheKey, out tagValue))
                        {
                            request.Headers[HttpRequestHeader.IfNoneMatch] = tagValue;
                        }
                    }
                }

                // Redirects are not followed, so a 3xx response reaches the status handling as it
                // is.
                request.AllowAutoRedirect = false;
            }
            catch (Exception e)
            {
                FSLogger.Error(e);

                //if SAT Exception
                if (e is SATManager.SATException)
                {
                    throw new InvalidOperationException(e.Message);
                }
            }
        }

        /// <summary>
        /// Joins the version values with '+', e.g.
        /// "OTN-FW/1+T-INFOLINK/2+Volt/1.1+GPMDatetime/3+CoBA/1.0.0". A config value that is
        /// missing adds whatever GetConfigStr returned through its out value.
        /// </summary>
        private void GetSmartTVClient(out string smartTvClientValue)
        {
            smartTvClientValue = "";
            // OTN_FW/[CG-TV software version]
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SwVersion, out string swVersion);
            smartTvClientValue += "OTN-FW/" + swVersion;
            // T_INFOLINK/[CA version]
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.InfoLinkVersion, out string infoLinkVersion);
            smartTvClientValue += "+T-INFOLINK/" + infoLinkVersion;
            // Volt/1.1
            smartTvClientValue += "+Volt/1.1";
            // GPMDatetime/[Multi Policy Datetime]
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CommlibPolicyDatetime, out string commlibPolicyDatetime);
            smartTvClientValue += "+GPMDatetime/" + commlibPolicyDatetime;
            // CoBA/[CoBA version]

            smartTvClientValue += "+CoBA/" + COBA_VERSION;
        }

        /// <summary>
        /// Runs after SetCommonHeader, so these headers replace common headers with the same name.
        /// In develop mode every header is logged, token headers included. Exceptions are logged
        /// and swallowed.
        /// </summary>
        private void SetRequestHeader(ref HttpWebRequest request, RequestDataPackage data)
        {
            try
            {
                FSLogger.DebugC("SetRequestHeader");

                if (data.Header != null)
                {
                    foreach (var h in data.Header)
                    {
                        request.Headers[h.Key] = h.Value;
                    }
                }

                if (FSSystemProperty.IsDevelopMode)
                {
                    FSLogger.InfoC("--- Reqeust Headers ---");
                    foreach (var key in request.Headers)
                    {
                        FSLogger.InfoC("%s1: %s2", s1: key.ToString(), s2: request.Headers[key.ToString()]);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// In the Eden profile a fixed app ID is returned. Otherwise the app ID comes from
        /// ApplicationManager for the current process ID.
        /// </summary>
        private string GetCallerAppID()
        {
            if (FSSystemProperty.IsEdenProfile)
            {
                return "com.quavilor.tv.csfs";
            }
            else
            {
                using (var currentProcess = global::System.Diagnostics.Process.GetCurrentProcess())
                {
                    //Get Current process ID
                    int currentPid = currentProcess.Id;
                    string callerApp = Tizen.Applications.ApplicationManager.GetAppId(currentPid);

                    FSLogger.DebugC("process Id[%d1], callerApp[%s1]", d1: currentPid, s1: callerApp);
                    return callerApp;
                }
            }
        }

        /// <summary>
        /// Carries the body together with its classification from GetResultFromResponse: Updated,
        /// NotUpdated or Error.
        /// </summary>
        private class Result
        {
            public string ResponseData { get; set; }
            public RequestResultType ResultType { get; set; }
        }

        /// <summary>
        /// Shared state for one URI with a GET in flight: the event that waiters block on, the
        /// stored result, and the number of callers still inside RequestData.
        /// </summary>
        private class RequestBlock
        {
            public ManualResetEvent block;
            public Result result { get; set; }
            /// <summary>
            /// Starts at 1 for the caller that creates the block in GetRequestEvent.
            /// </summary>
            public int referenceCount = 1;
            public RequestBlock(ManualResetEvent block)
            {
                this.block = block;
            }
        }
    }
}
