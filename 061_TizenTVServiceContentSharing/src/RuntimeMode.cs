namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// Where CoSS runs for a resolver: decided at run time (Auto), in the calling process (Standalone), in the CoSS
    /// service app (Service), or Test (the service).
    /// </summary>
    public enum RuntimeMode
    {
        Auto,
        Standalone,
        Service,
        Test,
    }
}
