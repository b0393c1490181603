namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    internal partial class HttpRequestST
    {
        /// <summary>
        /// The service and error codes of a server's error body. No file gives that body's layout, so no codes are
        /// read (false): a 401 or 400/500 then only reports Error, as for any other body.
        /// </summary>
        private bool ParseErrorCode(string responseData, out int serviceCode, out int errorCode)
        {
            serviceCode = 0;
            errorCode = 0;
            return false;
        }
    }
}
