/*
 * Extends HttpWebRequest with the header, body and response handling used by the service's HTTP
 * calls, and defines the exceptions those calls raise. GetResponseStringAsync sends a stored ETag
 * as If-None-Match and saves any body that arrives with an ETag through ETagManager. It returns
 * the cached body on 304 and turns error codes in a JSON error body into typed exceptions. The
 * header methods set fixed headers, tokens from CurlManager and SATManager, and the caller's
 * application id. SetBody and SetFile set method, content type and length, then write the request
 * stream, so headers must be applied before them.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tizen.TV.Network.Curl;
using Tizen.Applications;

namespace Tizen.TV.Service.Ambient.Util
{
    internal class NotLoggedInException : Exception
    {
        public NotLoggedInException()
        {
        }
    }
    /// <summary>
    /// Thrown for the token error codes below; CommonHttpJob answers it by resetting SATManager and
    /// trying again.
    /// </summary>
    internal class TokenInvalidException : Exception
    {
        public TokenInvalidException()
        {
        }
    }

    /// <summary>
    /// Thrown for the country error codes; CommonHttpJob has no handler of its own for it, so it is
    /// retried like any other error.
    /// </summary>
    internal class UnSupportedCountryException : Exception
    {
        public UnSupportedCountryException()
        {
        }
    }

    /// <summary>
    /// Carries the whole error body as its message.
    /// </summary>
    internal class ErrorCodeException : Exception
    {
        public ErrorCodeException(string v) : base(v) { }
    }
    // common functions for HttpWebRequest
    internal static class HttpRequestExtension
    {
        // get string asynchronously
        public static async Task<string> GetResponseStringAsync(this HttpWebRequest req)
        {
            Log.Error(DEFINE.COMMON.LOG_TAG, "[START] GetResponseStringAsync");
            string result = null;
            try
            {
                // The cache is keyed by the full request URI string, the same string used when
                // saving below.
                string etag = ETagManager.Instance.GetETag(req.RequestUri.ToString());
                if(!string.IsNullOrEmpty(etag)) req.Headers["If-None-Match"] = etag;
                Log.Error(DEFINE.COMMON.LOG_TAG, "wait for webresponse");
                // Statuses other than success, 304 included, surface as WebException and are
                // handled in the catch below.
                using (WebResponse response = await req.GetResponseAsync().ConfigureAwait(false))
                {
                    WebHeaderCollection headers = response.Headers;
                    foreach (string keys in headers.AllKeys)
                    {
                        Log.Info(DEFINE.COMMON.LOG_TAG, "rh : " + keys + " / " + headers[keys].ToString());
                    }
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            result = reader.ReadToEnd().ToString();
                            // WebHeaderCollection lookups ignore case, so this finds an ETag
                            // header however the server capitalises it.
                            string newEtag = headers["ETAG"];
                            // A body without an ETag is returned but not cached, and any older
                            // entry for this URL stays on disk.
                            if(!string.IsNullOrEmpty(newEtag)) 
                            {   
                                Log.Error(DEFINE.COMMON.LOG_TAG, " has e tag " + newEtag);
                                ETagManager.Instance.SaveContent(req.RequestUri.ToString(), newEtag, result);
                            }

                        }
                    }
                }
            }
            catch (WebException exc)
            {
                InternalLog.Error(DEFINE.COMMON.LOG_TAG, "status : " + exc.Status.ToString()); // "{\"rsp\":{\"status\":\"fail\",\"err\":{\"code\":\"1674513\",\"msg\":\"Unsupported Country\"}}}"

                // A null Response means no HTTP reply arrived at all; that WebException falls
                // straight to the rethrow at the end.
                if (exc.Response != null)
                {
                    InternalLog.Error(DEFINE.COMMON.LOG_TAG, "code : " + ((HttpWebResponse)exc.Response).StatusCode.ToString());

                    if (((HttpWebResponse)exc.Response).StatusCode == HttpStatusCode.NotModified)
                    {
                        // A 304 reply has no body, so the body saved with the ETag that was sent
                        // is returned; LoadContent deletes the entry and throws if it no longer
                        // matches.
                        return ETagManager.Instance.LoadContent( req.RequestUri.ToString(), req.Headers["If-None-Match"].ToString());
                    }
                    
                    WebResponse resp = exc.Response;
                    Stream stream = resp.GetResponseStream();
                    StreamReader reader = new StreamReader(stream);
                    string res = reader.ReadToEnd().ToString();

                    InternalLog.Error(DEFINE.COMMON.LOG_TAG, "ERROR : " + res);
                    
                    try
                    {
                        Newtonsoft.Json.Linq.JObject jo = Newtonsoft.Json.Linq.JObject.Parse(res);
                        // Each step yields null if a level is missing, and a null code falls to
                        // default. For the sample body shown above, rsp.err.code is "1674513",
                        // which selects UnSupportedCountryException.
                        string code = jo?["rsp"]?["err"]?["code"]?.ToString();
                        switch (code)
                        {
                            case "1674006":
                            case "1674513":
                                throw new UnSupportedCountryException();
                            case "1784011":
                            case "1784015":
                            case "1784014":
                            case "1785001":
                            case "1674011":
                            case "1675001":
                                throw new TokenInvalidException();
                            default:
                                throw new ErrorCodeException(res);
                        }

                    }
                    catch(UnSupportedCountryException)
                    {
                        // The three typed catches only log and rethrow; without them the general
                        // catch below would swallow the typed exceptions and the original
                        // WebException would be thrown instead.
                        Log.Error(DEFINE.COMMON.LOG_TAG, "errorcode 1674513: unSupportedCountryException");
                        throw ;
                    }
                    catch(TokenInvalidException)
                    {
                        Log.Error(DEFINE.COMMON.LOG_TAG, "errorcode 1675001: tokenInvalidException");
                        throw;
                    }
                    catch(ErrorCodeException errorException)
                    {
                        Log.Error(DEFINE.COMMON.LOG_TAG, "errorcode" + errorException.ToString());
                        throw;
                    }
                    catch (Exception ex1)
                    {
                        // A body that is not JSON ends up here; execution falls through and
                        // rethrows the original WebException.
                        Log.Info(DEFINE.COMMON.LOG_TAG, "failed to parse" + ex1.ToString());
                    }
                    res = null;
                }
                throw;
            }
            Log.Info(DEFINE.COMMON.LOG_TAG, "[End] result : " + result);
            return result;
        }

        // apply common headers for CLAPI request
        public static void ApplyCLSettings(this HttpWebRequest req)
        {
            // Responses compressed with either scheme are decompressed before
            // GetResponseStringAsync reads them.
            req.AutomaticDecompression = global::System.Net.DecompressionMethods.Deflate | global::System.Net.DecompressionMethods.GZip;
            req.Timeout = DEFINE.COMMON.TIMEOUT;
            req.ApplyCommonHeaders();
        }

        // apply common headers for Sat Manager
        public static void ApplyCommonHeaders(this HttpWebRequest req)
        {
            req.Headers["Host"] = req.Host; // can't use property for Host at .net 4.0
            req.Headers["Accept"] = "application/json";
            req.Headers["Cache-Control"] = "no-cache";
            req.Headers["Accept-Encoding"] = "gzip,deflate";
            // Method is read at call time, so a request that SetBody or SetFile later turns into
            // POST or PUT still gets these two headers here first.
            if (req.Method != "POST" && req.Method != "PUT")
            {
                req.Headers["Content-Type"] = "application/json"; // no contenttypeHeader for POST, PUT
                req.Headers["Content-Length"] = "0"; // can't use property for COntent-lenght at .net 4.0
            }

            req.Headers["LocalTime"] = GetLocalTime();
            StringBuilder NAME;
            StringBuilder Value;
            // Each CurlManager call returns a header name and value through out parameters; the
            // same two variables are reused for all four headers.
            CurlManager.GetATokenValue(out NAME, out Value);
            req.Headers[NAME.ToString()] = Value.ToString();
            CurlManager.GetDUIDValue(out NAME, out Value);
            req.Headers[NAME.ToString()] = Value.ToString();
            CurlManager.GetSmartTVClient(out NAME, out Value);
            req.Headers[NAME.ToString()] = Value.ToString();
            CurlManager.GetUserTokenValue(out NAME, out Value);
            req.Headers[NAME.ToString()] = Value.ToString();
            if (Tizen.Applications.Application.Current != null)
            {
                // ApplicationId may be null through the ?. operator.
                req.Headers["X-Vd-Caller"] = Tizen.Applications.Application.Current.ApplicationInfo?.ApplicationId;
            }
            else
            {
                Log.Error(DEFINE.COMMON.LOG_TAG, "Application.Current return null");
            }
        }

        // apply saccess header
        public static void ApplySAccessHeaders(this HttpWebRequest req, CancellationToken ct)
        {
            // Checked before the token lookup.
            ct.ThrowIfCancellationRequested();

            using (new PerformanceTimer("ApplySAccessHeadersAsync"))
            {
                Dictionary<string, string> sat = SATManager.Inst.GetSAccessToken(ct);
                foreach (KeyValuePair<string, string> keyValue in sat)
                {
                    // Each returned pair is written as a header, replacing any header of the same
                    // name set earlier.
                    req.Headers[keyValue.Key] = keyValue.Value;
                }
            }
        }

        // encode body for httpwebrequest
        public static void SetBody(this HttpWebRequest req, string body)
        {
            Log.Info(DEFINE.COMMON.LOG_TAG, "body : " + body);
            // ContentLength is the UTF-8 byte count, not the character count: "é" is one character
            // but two bytes.
            byte[] reqBodyArray = Encoding.UTF8.GetBytes(body);
            // Always forces POST, whatever method was set before.
            req.Method = "POST";
            req.ContentType = "application/json";

            req.ContentLength = reqBodyArray.Length;
            // Once the request stream is opened, HttpWebRequest rejects further header changes, so
            // all header methods must run before this.
            using (Stream stream = req.GetRequestStream())
            {
                stream.Write(reqBodyArray, 0, reqBodyArray.Length);
            }
        }

        // sets file content for httpwebrequest
        public static void SetFile(this HttpWebRequest req, string filePath)
        {
            Log.Error(DEFINE.COMMON.LOG_TAG, "set file ");
            // Always sends PUT with a JPEG content type, whatever the file holds.
            req.Method = "PUT";
            req.ContentType = "image/jpeg";
            using (Stream file = File.OpenRead(filePath))
            {
                // ContentLength is assigned before the request stream is opened.
                req.ContentLength = file.Length;
                Log.Error(DEFINE.COMMON.LOG_TAG, "length : " + req.ContentLength.ToString());
                using (Stream stream = req.GetRequestStream())
                {
                    // Copies from the file's current position, which is its start just after
                    // opening.
                    file.CopyTo(stream);
                }
            }
        }

        //  get local time
        private static string GetLocalTime()
        {
            // K appends the local UTC offset, so a machine in a +09:00 zone gets a string ending
            // in +09:00; the letter T is not a format specifier and is copied as is.
            return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss%K");
        }
    }
}
