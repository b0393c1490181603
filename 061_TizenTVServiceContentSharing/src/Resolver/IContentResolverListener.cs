using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// What a resolver tells its user: a request done, a change of the link or provider, a change of CoSS's
    /// providers.
    /// </summary>
    public interface IContentResolverListener
    {
        void OnRequestDone(RequestDoneEventArgs args);

        void OnContentProviderChanged(ContentProviderEventArgs args);

        void OnContentSharingFrameworkChanged();
    }
}
