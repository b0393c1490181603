namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The kinds of top banner the home shows; CompTopBanner picks its layer by it.
    /// </summary>
    public enum TopBannerType
    {
        Setup,
        Default,
        ADLayer,
        Immersive
    }
}
