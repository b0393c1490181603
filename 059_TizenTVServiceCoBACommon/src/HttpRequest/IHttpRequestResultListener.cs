namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    /// <summary>Told on the main loop when a request made with a listener ends.</summary>
    public interface IHttpRequestResultListener
    {
        void OnRequestComplete(object userData, RequestResultType resultType, HttpRequestResult response);
    }
}
