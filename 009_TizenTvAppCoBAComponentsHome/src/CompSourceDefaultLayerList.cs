/*
 * Builds the default layer's child list from two capability checks: the connection guide when it
 * is supported, then the universal remote when the source manager reports IsMbrSupported.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// CompSourceDefaultLayerList
    /// </summary>
    public class CompSourceDefaultLayerList : ComponentCache
    {
        /// <summary>
        /// CompSourceDefaultLayerList
        /// </summary>
        public CompSourceDefaultLayerList()
        {
        }

        /// <summary>
        /// GetItems
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public override bool GetItems(out string[] items)
        {
            List<string> itemList = new List<string>();
            // The order is fixed, connection guide first. For example, with only IsMbrSupported
            // true, the result is just the universal remote ID. With neither check true, it is an
            // empty array, and the method still returns true.
            if (CompSourceCommon.IsConnectionGuideSupported)
            {
                itemList.Add(CompSourceConnectionGuide.CLASS_ID);
            }

            var isMbrSupported = SourceManager.GetInstance().IsMbrSupported();
            if (isMbrSupported)
            {
                itemList.Add(CompSourceUniversalRemote.CLASS_ID);
            }

            foreach (var item in itemList)
            {
                FSLogger.InfoC("  [CFL]: %s1", item);
            }
            items = itemList.ToArray();
            return true;
        }
    }
}
