namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// Where the cache of an app's content lives: the shared data folder (Share) or the app's own data folder
    /// (Private).
    /// </summary>
    public enum CacheMode
    {
        Share,
        Private,
    }
}
