/*
 * Gives the layer a single child, the "s/home.layer.notification" id, built through a list into an
 * array, and always returns true.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopMenuLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            List<string> itemList = new List<string>();

            itemList.Add("s/home.layer.notification");
            items = itemList.ToArray();

            return true;
        }
    }
}
