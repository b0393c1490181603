/*
 * Supplies the genre layer's child list: each call refreshes GenreManager and returns one
 * CompGenreTile component ID per genre dictionary key.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    class CompGenreLayerCache : ComponentCache
    {
        public CompGenreLayerCache(Component component)
            : base(component)
        {
            FSLogger.Debug($"CompGenreLayerCache Constructor");
        }

        public override bool GetItems(out string[] items)
        {
            List<string> itemList = new List<string>();
            // SetGenreData clears and rebuilds the dictionary on every call, so each reload
            // reflects the channels available now.
            GenreManager.Instance.SetGenreData();

            // With the flag off, items is empty yet true is still returned, so the layer gets no
            // tiles, not even the launcher.
            if (GenreManager.Instance.GenreFilterSupport)
            {
                foreach (KeyValuePair<string, GenreData> keyValue in GenreManager.Instance.GetGenreDatas())
                {
                    itemList.Add(Component.ComponentID(CompGenreTile.CLASS_ID, keyValue.Key));
                }
            }

            items = itemList.ToArray();
            return true;
        }
    }
}
