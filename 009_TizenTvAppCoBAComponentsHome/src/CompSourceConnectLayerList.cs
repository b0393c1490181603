/*
 * Gives the connect layer its child list, which always holds the single ID
 * s/connect.layer.smartthings; GetItems always returns true.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// CompSourceConnectLayerList
    /// </summary>
    public class CompSourceConnectLayerList : ComponentCache
    {
        private Dictionary<string, string> itemList = new Dictionary<string, string>();

        /// <summary>
        /// CompSourceConnectLayerList
        /// </summary>
        public CompSourceConnectLayerList()
        {
        }

        /// <summary>
        /// GetItems
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public override bool GetItems(out string[] items)
        {
            // A new array is built on each call, so a caller can keep or change it without
            // affecting later calls.
            items = new string[] { "s/connect.layer.smartthings" };
            return true;
        }
    }
}
