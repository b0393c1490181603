/*
 * Adapts a legacy request shape onto HttpRequest: GetHttpWebRequestData copies the caller's
 * parameters, headers and body into an HttpRequest.RequestDataPackage, picks GET or POST, awaits
 * HttpRequest.RequestData and returns its string. No exception escapes the method; each caught
 * exception is logged and the method returns an empty string. The one exception is a 400–409
 * protocol error, which becomes the text of CoBAHttpStatusCode.BadRequest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CoBA.Common
{
	[Obsolete("FSHttpRequest is deprecated, please use HttpRequest (Tizen.TV.Service.CoBA.Common.HttpRequest) instead.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FSHttpRequest
	{
		/// <summary>
		/// HttpStatusCode used to Coba
		/// </summary>
		/// <since_tizen> 9 </since_tizen>
		public enum CoBAHttpStatusCode
		{
			/// <summary>
			/// Its ToString() result, "BadRequest", is the marker string returned for client-side
			/// HTTP errors 400 through 409.
			/// </summary>
			BadRequest = 0,
		}

		/// <summary>
		/// Http method's request data
		/// </summary>
		/// <since_tizen> 9 </since_tizen>
		public class RequestData
		{
			/// <summary>
			/// HttpMethod's url parameter
			/// </summary>
			public Dictionary<string, string> Parameter { get; set; } = null;

			/// <summary>
			/// HttpMethod's header
			/// </summary>
			public Dictionary<string, string> Header { get; set; } = null;
			/// <summary>
			/// PostMethod's body
			/// </summary>
			public string Body { get; set; } = null;
		}

		public FSHttpRequest()
		{
			FSPrivilegeUtil.PrivilegeChecker();
		}

		[Obsolete("GetHttpWebRequestData is deprecated, please use RequestData API of HttpRequest (Tizen.TV.Service.CoBA.Common.HttpRequest) instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public async Task<String> GetHttpWebRequestData(String api, RequestData data = null)
		{
			// Stays empty unless the request succeeds or a 400–409 status is caught, so callers
			// see "" for every other failure.
			String result = "";

			try
			{
				HttpRequest.RequestDataPackage inputData = new HttpRequest.RequestDataPackage();
				inputData.API = api;

				// GET is the default; only a non-empty Body switches to POST, so a Body of ""
				// still yields a GET request.
				HttpRequest.RequestMethodType type = HttpRequest.RequestMethodType.GET;
				if (data != null)
				{
					if (data.Parameter != null)
					{
						// Copied into sorted dictionaries, so parameters and headers reach
						// HttpRequest ordered by key.
						inputData.Parameter = new SortedDictionary<string, string>();

						foreach (KeyValuePair<string, string> param in data.Parameter)
						{
							inputData.Parameter.Add(param.Key, param.Value);
						}
					}
					if (data.Header != null)
					{
						inputData.Header = new SortedDictionary<string, string>();
						foreach (KeyValuePair<string, string> header in data.Header)
						{
							inputData.Header.Add(header.Key, header.Value);
						}
					}
					if (!String.IsNullOrEmpty(data.Body))
					{
						inputData.Body = data.Body;
						type = HttpRequest.RequestMethodType.POST;
					}
				}

				HttpRequest.HttpRequest httpRequest = new HttpRequest.HttpRequest();
				result = await httpRequest.RequestData(inputData, type);
			}
			catch (WebException e)
			{
				FSLogger.DebugC($"Message: {e.Message}");
				FSLogger.DebugC($"Status: {FSLogger.GetEnumName(e.Status)}");
				if (e.Data.Contains("uri"))
					FSLogger.ErrorC($"Uri: {e.Data["uri"]}");
				// Without a response there is no status code to inspect and nothing to close, so
				// the empty result is returned here.
				if (e.Response == null) // ConnectionFailure
				{
					FSLogger.DebugC("Response is null.");
					FSLogger.Error(e);
					return result;
				}
				if (e.Status == WebExceptionStatus.ProtocolError)
				{
					HttpStatusCode code = ((HttpWebResponse)e.Response).StatusCode;
					FSLogger.DebugC($"{FSLogger.GetEnumName(((HttpWebResponse)e.Response).StatusCode)}");

					// Compares the numeric status: 404 NotFound lies between 400 and 409 and
					// yields "BadRequest", while 500 leaves result empty.
					if (code >= HttpStatusCode.BadRequest && code <= HttpStatusCode.Conflict)
						result = CoBAHttpStatusCode.BadRequest.ToString();
				}

				FSLogger.DebugC("HttpWebResponse -> Close()");
				// The response is closed on every path that reaches this point, whatever its
				// status code.
				e.Response.Close();
			}
			catch (InvalidOperationException e)
			{
				FSLogger.ErrorC($"InvalidOperationException MESSAGE : {e.Message}");
			}
			catch (UriFormatException e)
			{
				FSLogger.ErrorC($"UriFormatException MESSAGE : {e.Message}");
			}
			catch (TaskCanceledException e)
			{
				FSLogger.DebugC($"TaskCanceledException MESSAGE : {e.Message}");
			}
			catch (OperationCanceledException e)
			{
				FSLogger.DebugC($"OperationCanceledException MESSAGE : {e.Message}");
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}

			return result;
		}

		/// <summary>
		/// Logs the given fs data path.
		/// </summary>
		/// <param name="dataPath"></param>
		/// <since_tizen> 9 </since_tizen>
		public static void Initialize(string dataPath)
		{
			// Only logs the path; nothing is stored.
			FSLogger.DebugC($"dataPath: {dataPath}");
		}
	}
}
