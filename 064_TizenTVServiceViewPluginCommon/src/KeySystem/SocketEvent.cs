namespace Tizen.TV.Service.ViewPlugin.Common.KeySystem
{
    /// <summary>
    /// The requests <see cref="SocketClient"/> sends to a business provider's socket; it sends them by name
    /// (the request's "eventType").
    /// </summary>
    public enum SocketEvent
    {
        OnSelected,
        wantToFocus
    }
}
