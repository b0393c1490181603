/*
 * Gives the top menu exactly one child, the top menu layer. Its id is taken from that class's
 * CLASS_ID so the two stay in step, and the method always reports success.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopMenuCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            List<string> itemList = new List<string>();

            itemList.Add(CompTopMenuLayer.CLASS_ID);
            items = itemList.ToArray();
            
            return true;
        }
    }
}
