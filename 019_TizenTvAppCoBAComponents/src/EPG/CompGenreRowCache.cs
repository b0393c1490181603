/*
 * Gives the row exactly one child, the genre layer, named by its bare CLASS_ID.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    class CompGenreRowCache : ComponentCache
    {
        public CompGenreRowCache(Component component)
            : base(component)
        {
            FSLogger.Debug($"CompGenreRowCache Constructor");
        }

        public override bool GetItems(out string[] items)
        {
            // Unlike the layer's cache, this one does not touch GenreManager, so the list never
            // changes.
            items = new string[1] { CompGenreLayer.CLASS_ID };
            return true;
        }
    }
}
