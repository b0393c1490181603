namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// What a request does; its name is the IPC function id of the call to the service.
    /// </summary>
    public enum RequestType
    {
        Insert,
        Query,
        Update,
        Delete,
        Refresh,
        CopyTo,
        CancelRequest,
    }
}
