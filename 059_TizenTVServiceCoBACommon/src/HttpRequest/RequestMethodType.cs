namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    /// <summary>The HTTP method of a request.</summary>
    public enum RequestMethodType
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
