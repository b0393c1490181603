using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    /// <summary>
    /// Provides HTTP request methods to send request and receive result of REST API using by HTTP.
    /// </summary>
    public class HttpRequest
    {

        /// <summary>
        /// One HttpRequestST shared by all HttpRequest instances. The first constructor creates it,
        /// and it is released when finalizers bring referenceCount back to zero.
        /// </summary>
        private static HttpRequestST singleton = null;
        private static readonly object singletonLock = new object();
        private static int referenceCount = 0;
        private static CancellationTokenSource _cancellation = new CancellationTokenSource();
        public bool TermsAgreementRequired = true;
        public string ClientIDForSAccessToken = "";

        /* Constructor */
        /// <summary>
        /// Constructor
        /// </summary>
        public HttpRequest()
        {
            lock (singletonLock)
            {
                if (referenceCount == 0)
                {
                    /* Permission check is performed only when it is first requested */
                    FSPrivilegeUtil.PrivilegeChecker();
                    /* req module initialization and request data consistency init */
                    singleton = new HttpRequestST();
                }
                referenceCount++;
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~HttpRequest()
        {
            // Runs on the finalizer thread, so the shared instance is released at garbage
            // collection time, not when the caller stops using this object.
            lock (singletonLock)
            {
                referenceCount--;
                if (referenceCount == 0)
                {
                    singleton = null;
                }
            }
        }

        /// <summary>
        /// Cancels requests in flight for every instance at once. The source is static and not
        /// recreated, so later requests fail on reading the token with ObjectDisposedException,
        /// which IsHandledException rethrows.
        /// </summary>
        internal static void Finish()
        {
            FSLogger.DebugC("Finish");
            _cancellation.Cancel();
            _cancellation.Dispose();
        }

        /// <summary>
        /// Clears S-Access Token
        /// </summary>
        /// <param name="clientID">The client ID from the project information of the registered service</param>
        /// <returns>Whether the operation is successful</returns>
        /// <since_tizen> 5 </since_tizen>
        public bool ClearSAccessTokenCache(string clientID)
        {
            return Singleton<SATManager>.GetInstance().Reset(clientID);
        }

        /// <summary>
        /// Requests data from the Common Service APIs with the HTTP protocol (async)
        /// </summary>
        /// <param name="requestDataPackage">The parameters for HTTP requests</param>
        /// <param name="method">The HTTP method</param>
        /// <param name="cacheKey">The cache key allows you to use caches</param>
        /// <returns>A response</returns>
        /// <since_tizen> 5 </since_tizen>
        public async Task<string> RequestData(RequestDataPackage requestDataPackage, RequestMethodType method = RequestMethodType.GET, string cacheKey = null)
        {
            string response = "";
            UriBuilder uri = null;
            try
            {
                _cancellation.Token.ThrowIfCancellationRequested();
                response = await Task.Run(
                    () =>
                    {
                        // These run inside Task.Run, so their exceptions surface at the await and
                        // reach the catch below.
                        singleton.CheckRequestStatus(requestDataPackage); // throw invalidOperationException
                        bool ret = singleton.MakeUri(requestDataPackage, out uri); // throw
                        if (ret == false)
                        {
                            FSLogger.ErrorC("Failed to Make Uri");
                            return response;
                        }
                        else    // ret == true
                        {
                            // Mutates the caller's package, replacing any clientID or tncRequired
                            // already set on it.
                            requestDataPackage.clientID = ClientIDForSAccessToken;
                            requestDataPackage.tncRequired = TermsAgreementRequired;
                            _cancellation.Token.ThrowIfCancellationRequested();
                            return singleton.RequestData(uri.Uri.ToString(), requestDataPackage, method, cacheKey, _cancellation.Token);
                        }
                    }).ConfigureAwait(false);

                return response;
            }
            catch (Exception ex)
            {
                // Listed exception types are rethrown carrying the URI; any other exception is
                // logged and an empty string is returned.
                if (IsHandledException(ex, uri))
                    throw;
                else
                    FSLogger.Exception(ex);
            }
            return response;
        }

        /// <summary>
        /// Requests data from the Common Service APIs with the HTTP protocol (async)
        /// When the caller receives cache information first and asynchronously receives the actual request 
        /// </summary>
        /// <param name="requestDataPackage">The parameters for HTTP requests</param>
        /// <param name="listener">The HTTP request results listener</param>
        /// <param name="userData">The listener's user data, returned the when the listener is called</param>
        /// <param name="cacheKey">The cache key allows you to use caches</param>
        /// <returns>A cache string</returns>
        /// <since_tizen> 5 </since_tizen>
        public string RequestCacheAndData(RequestDataPackage requestDataPackage, IHttpRequestResultListener listener, object userData = null, string cacheKey = null)
        {
            var result = "";
            UriBuilder uri = null;
            try
            {
                singleton.CheckRequestStatus(requestDataPackage); // throw invalidOperationException
                // A null or empty cacheKey is handled like a URI failure: the listener gets Error
                // with an empty body and an empty string is returned.
                if ((!singleton.MakeUri(requestDataPackage, out uri)) || (string.IsNullOrEmpty(cacheKey)))
                {
                    FSLogger.ErrorC("Failed to make uri. Return empty string as cache data");
                    singleton.SendResponse(listener, requestDataPackage, "", RequestResultType.Error, userData);
                    return result;
                }
                else
                {
                    // A cache miss leaves result empty; the fresh request below still runs.
                    Singleton<ETagManager>.GetInstance().GetResponseBody(cacheKey, out result);

                    requestDataPackage.clientID = ClientIDForSAccessToken;
                    requestDataPackage.tncRequired = TermsAgreementRequired;
                    _cancellation.Token.ThrowIfCancellationRequested();
                    // Fire-and-forget, always as GET. The fresh response reaches the caller only
                    // through the listener, and exceptions inside this task are not observed here.
                    _ = Task.Run(() => singleton.RequestData(uri.Uri.ToString(), requestDataPackage, RequestMethodType.GET, cacheKey, _cancellation.Token, listener, userData));
                }
            }
            catch (Exception ex)
            {
                if (IsHandledException(ex, uri))
                    throw;
                else
                    FSLogger.Exception(ex);
            }
            return result;
        }

        /// <summary>
        /// Logs the URI for every exception, then returns true only for the listed types, after
        /// adding the URI under the "uri" key of ex.Data.
        /// </summary>
        private bool IsHandledException(Exception ex, UriBuilder uri)
        {
            FSLogger.ErrorC("uri: %s1", uri?.Uri?.ToString());
            if ((ex is global::System.Net.WebException) ||
                (ex is global::System.InvalidOperationException) ||
                (ex is global::System.ArgumentException) ||
                (ex is TaskCanceledException) ||
                (ex is OperationCanceledException) ||
                (ex is UriFormatException) ||
                (ex is IOException) ||
                (ex is ObjectDisposedException) ||
                (ex is InvalidDataException))
            {
                FSLogger.Error(ex);
                ex.Data.Add("uri", uri?.Uri?.ToString() ?? "");
                return true;
            }

            return false;
        }
    }
}
