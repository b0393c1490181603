/*
 * Reads a JSON configuration file of test cases and, when one matches the outgoing request's API,
 * headers and query parameters, builds a replacement HttpWebRequest aimed at ServerURL.
 * CheckRedirectedTestCase walks the test entries and calls CheckInputs, which runs CompareInput
 * once for headers and once for query parameters. The first entry that fully matches wins. Its
 * redirected path is appended to ServerURL along with the original query, the original headers are
 * carried over, and SetBody picks GET or POST from the file named by the entry's response key.
 * Exceptions are logged and reported as no redirection.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Web;

namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    internal static class RedirectionTest
    {
        /// <summary>
        /// If this file does not exist, CheckRedirectedTestCase returns false without reading
        /// anything.
        /// </summary>
        internal static readonly string ConfigurationFilePath = "/etc/test_redirection.conf";
        /// <summary>
        /// Base address that every redirected path is appended to.
        /// </summary>
        internal static readonly string ServerURL = "https://staging-server.example";

        /// <summary>
        /// Keys looked up inside each test entry: url is compared with the request API, redirected
        /// gives the new path, input holds optional headers and params blocks, and response names a
        /// file that supplies the body.
        /// </summary>
        private static readonly string URL = "url";
        private static readonly string REDIRECTED = "redirected";
        private static readonly string INPUT = "input";
        private static readonly string HEADERS = "headers";
        private static readonly string PARAMS = "params";
        private static readonly string RESPONSE = "response";

        /// <summary>
        /// Returns true only after building redirectedRequest for the first fully matching entry.
        /// The out value is set to null before any early return.
        /// </summary>
        internal static bool CheckRedirectedTestCase(string requestAPI, HttpWebRequest request, out HttpWebRequest redirectedRequest)
        {
            HttpWebRequest ret = null;

            redirectedRequest = ret;
            try
            {
                if (new FileInfo(ConfigurationFilePath).Exists == false)
                {
                    FSLogger.DebugC("No config file");
                    return false;
                }

                using (JsonMap testCase = new JsonMap())
                {
                    using (FileStream fs = new FileStream(ConfigurationFilePath, FileMode.Open, FileAccess.Read))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            string testContent = sr.ReadToEnd();
                            // Malformed JSON ends the check with false and logs nothing.
                            if (testCase.Parse(testContent) == false)
                            {
                                return false;
                            }
                        }
                    }

                    // The expected layout is a top-level testcase node whose children are groups,
                    // and each group's children are keyed test entries, hence the two nested
                    // loops. A node equal to IntPtr.Zero is treated as absent.
                    JsonMapNode testcaseNode = (JsonMapNode)testCase.GetNode("testcase");
                    if (testcaseNode == IntPtr.Zero)
                    {
                        return false;
                    }

                    int testcaseCount = testCase.GetChildNodeCount(testcaseNode);
                    for (int i = 0; i < testcaseCount; i++)
                    {
                        JsonMapNode itemNode = (JsonMapNode)testCase.GetChildNode(testcaseNode, i);
                        int testItemCount = testCase.GetChildNodeCount(itemNode);

                        for (int j = 0; j < testItemCount; j++)
                        {
                            JsonMapNode child = (JsonMapNode)testCase.GetChildNode(itemNode, j);

                            string lbl = testCase.GetKeyStr(child);
                            // Only children whose key contains the substring TC are used,
                            // case-sensitively, so a key TC_01 is considered and tc_01 is skipped.
                            if (string.IsNullOrEmpty(lbl) || lbl.Contains("TC") == false)
                            {
                                continue;
                            }

                            JsonMapNode urlNode = (JsonMapNode)testCase.GetNode(child, URL);
                            if (urlNode == IntPtr.Zero)
                            {
                                FSLogger.InfoC("URL is null");
                                continue;
                            }

                            if (testCase.CheckValueStr(urlNode, requestAPI) == false)
                            {
                                FSLogger.InfoC("%s1 is not matched request api (%s2)", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, testCase.GetValueStr(urlNode), requestAPI);
                                continue;
                            }

                            JsonMapNode redirectedNode = (JsonMapNode)testCase.GetNode(child, REDIRECTED);
                            if (redirectedNode == IntPtr.Zero)
                            {
                                FSLogger.InfoC("REDIRECTED is null");
                                continue;
                            }

                            JsonMapNode inputNode = (JsonMapNode)testCase.GetNode(child, INPUT);
                            if (inputNode == IntPtr.Zero)
                            {
                                FSLogger.InfoC("input is null");
                                // A test case with a url and redirected key but no input block
                                // is skipped like any other incomplete case.
                                continue;
                            }
                            // A missing headers or params block counts as a match, because
                            // CompareInput returns true for an absent node. An entry with only
                            // headers therefore matches any query string.
                            if (CheckInputs((JsonMapNode)testCase.GetNode(inputNode, HEADERS), (JsonMapNode)testCase.GetNode(inputNode, PARAMS), request) == false)
                            {
                                FSLogger.InfoC("INPUT is not matched");
                                continue;
                            }

                            string redirectedAPI = testCase.GetValueStr(redirectedNode);
                            if (redirectedAPI == null)
                            {
                                FSLogger.InfoC("redirectedAPI is null");
                                continue;
                            }

                            UriBuilder ridrectedUri = null;
                            // Puts exactly one slash between ServerURL and the path, so both
                            // "/v1/a" and "v1/a" become ServerURL + "/v1/a".
                            if (redirectedAPI.StartsWith("/"))
                            {
                                ridrectedUri = new UriBuilder(ServerURL + redirectedAPI);
                            }
                            else
                            {
                                ridrectedUri = new UriBuilder(ServerURL + "/" + redirectedAPI);
                            }

                            // Copies the original query string, so the parameters that were just
                            // matched are also sent to the test server.
                            ridrectedUri.Query = request.RequestUri?.Query;

                            if (ridrectedUri.Uri == null)
                            {
                                FSLogger.InfoC("ridrectedUri is null");
                                continue;
                            }

                            redirectedRequest = (HttpWebRequest)WebRequest.Create(ridrectedUri.Uri.ToString());
                            // Reuses the original header collection, then overwrites Host with the
                            // new request's host so that the header names ServerURL's host rather
                            // than the original server's.
                            redirectedRequest.Headers = request.Headers;
                            redirectedRequest.Headers["Host"] = redirectedRequest.Host;
                            JsonMapNode responseNode = (JsonMapNode)testCase.GetNode(child, RESPONSE);
                            // Only an exact empty string skips the entry here. A null path still
                            // reaches SetBody, which turns it into a bodiless GET.
                            string responsePath = testCase.GetValueStr(responseNode);
                            if (responsePath == string.Empty)
                            {
                                FSLogger.InfoC("RESPONSE is null");
                                continue;
                            }

                            // SetBody may open and write the request stream, so it runs only after
                            // the URI and headers are final.
                            SetBody(responsePath, ref redirectedRequest);

                            // Logs the entry key, the original API and the redirected path.
                            // Returning here means later entries are never examined.
                            FSLogger.ErrorC("[%s1] test %s2 -> %s3", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, lbl, requestAPI, redirectedAPI);
                            return true;
                        }
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                // Covers the file disappearing between the existence check and the open. Only the
                // message is logged.
                FSLogger.ErrorC(ex.Message);
            }
            catch (global::System.Exception ex)
            {
                // Any other failure, such as an unparsable redirected URI, is logged and the
                // method falls through to return false.
                FSLogger.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Headers are compared before query parameters, so a header mismatch short-circuits. Any
        /// exception, for example from a request without a RequestUri, yields false.
        /// </summary>
        private static bool CheckInputs(JsonMapNode headerNode, JsonMapNode paramNode, HttpWebRequest request)
        {
            try
            {
                using (JsonMap jsonMap = new JsonMap())
                {
                    if (CompareInput(headerNode, request.Headers) == false)
                    {
                        FSLogger.InfoC("HEADERS mismatched");
                        return false;
                    }

                    // ParseQueryString turns the query into a NameValueCollection, so parameters
                    // can be compared with the same routine as headers.
                    if (CompareInput(paramNode, HttpUtility.ParseQueryString(request.RequestUri.Query)) == false)
                    {
                        FSLogger.InfoC("PARAMS mismatched");
                        return false;
                    }
                }
            }
            catch (global::System.Exception ex)
            {
                FSLogger.Error(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every key listed under the test node must equal the request's value for that key. Extra
        /// request keys are ignored. Example: test {"lang":"en"} matches ?lang=en&amp;x=1 but not
        /// ?lang=fr.
        /// </summary>
        private static bool CompareInput(JsonMapNode testRawData, NameValueCollection requestData)
        {
            if (testRawData == IntPtr.Zero)
            {
                return true;
            }

            // In develop mode, both sides are dumped to the log before comparing.
            if (FSSystemProperty.IsDevelopMode)
            {
                FSLogger.InfoC("------------- TestCase Input --------------");
                FSLogger.InfoC(testRawData.ToString());
                FSLogger.InfoC("-------------------------------------------");
                FSLogger.InfoC("-------------- Request Input ---------------");
                foreach (string key in requestData)
                {
                    FSLogger.InfoC("%s1: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, key.ToString(), requestData[key.ToString()]);
                }
                FSLogger.InfoC("-------------------------------------------");
            }

            using (JsonMap testJsonMap = new JsonMap())
            {
                int testNodeCount = testJsonMap.GetChildNodeCount(testRawData);

                for (int i = 0; i < testNodeCount; i++)
                {
                    JsonMapNode testNode = (JsonMapNode)testJsonMap.GetChildNode(testRawData, i);

                    string key = testJsonMap.GetKeyStr(testNode);
                    string value = testJsonMap.GetValueStr(testNode);
                    // NameValueCollection.Get returns null for a missing key and joins repeated
                    // values with commas. A key absent from the request therefore mismatches
                    // unless the test value is also null, and ?a=1&a=2 compares as "1,2".
                    string requestValue = requestData.Get(key);
                    // Values are compared ordinally and case-sensitively, and the first mismatch
                    // ends the comparison.
                    if (value != requestValue)
                    {
                        if (FSSystemProperty.IsDevelopMode)
                        {
                            FSLogger.InfoC("%s1 is not matched (%s2 vs %s3)", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, key, requestValue, value);
                        }
                        return false;
                    }

                    if (FSSystemProperty.IsDevelopMode)
                    {
                        FSLogger.InfoC("Found %s1:%s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, key, value);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// An empty or null path means the redirected request carries no body and is sent as a GET
        /// with Content-Length 0.
        /// </summary>
        private static void SetBody(string responsePath, ref HttpWebRequest redirectedRequest)
        {
            FSLogger.InfoC("response file path : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, responsePath);
            if (string.IsNullOrEmpty(responsePath))
            {
                redirectedRequest.Method = "GET";
                redirectedRequest.Headers["Content-Length"] = "0";
                return;
            }

            try
            {
                string body = "";
                using (FileStream fs = new FileStream(responsePath, FileMode.Open, FileAccess.Read))
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        body = sr.ReadToEnd();
                    }
                }

                if (string.IsNullOrEmpty(body) == false)
                {
                    FSLogger.DebugC("set post body");
                    redirectedRequest.Method = "POST";
                    // The body is encoded as UTF-8 bytes. ContentLength counts bytes rather than
                    // characters, so "é" contributes 2.
                    byte[] dataByte = global::System.Text.Encoding.UTF8.GetBytes(body);

                    // ContentLength is assigned before GetRequestStream, because HttpWebRequest
                    // rejects length changes once the request stream has been obtained.
                    redirectedRequest.ContentLength = dataByte.Length;
                    using (Stream reqStream = redirectedRequest.GetRequestStream())
                    {
                        reqStream.Write(dataByte, 0, dataByte.Length);
                    }
                }
                else
                {
                    // A response file that exists but is empty is treated the same as no file: GET
                    // with no body.
                    redirectedRequest.Method = "GET";
                    redirectedRequest.Headers["Content-Length"] = "0";
                }
            }
            catch (global::System.Exception ex)
            {
                // A read or write failure is only logged. The request keeps whatever method it
                // already had, and CheckRedirectedTestCase still returns true.
                FSLogger.Error(ex);
            }
        }
    }
}
