namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    /// <summary>
    ///  Represents the HTTP request result
    /// </summary>
    public class HttpRequestResult
    {
        /// <summary>
        /// Used when the HTTP request fails
        /// </summary>
        public RequestDataPackage RequestDataPackage { get; set; }
        /// <summary>
        /// The response on HTTP request
        /// </summary>
        public string ResponseData { get; set; }
    }
}
