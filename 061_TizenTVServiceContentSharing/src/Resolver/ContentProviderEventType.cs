namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// A change of the resolver's link to CoSS.
    /// </summary>
    public enum ContentProviderEventType
    {
        Connected,
        NotConnected,
    }
}
