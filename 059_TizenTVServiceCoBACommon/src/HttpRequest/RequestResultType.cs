namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    /// <summary>How a request ended: new data, the cached data still holds, or an error.</summary>
    public enum RequestResultType
    {
        Updated,
        NotUpdated,
        Error
    }
}
