/*
 * Exposes the component IDs held by an OnNow cache as a string array for a component control to
 * read, and GetItems reports success on every call.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompCacheLiveTVRow : ComponentCache
    {
        OnNow cache;

        public CompCacheLiveTVRow(OnNow cache)
        {
            this.cache = cache;
        }

        public override bool GetItems(out string[] items)
        {
            items = cache.GetComponents().ToArray();
            return true;
        }
    }
}
