/*
 * Gives the Luxo layer its children from the shared device list when the TV-to-Luxo property is
 * set, and an empty array otherwise.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// CompSourceLuxoLayerList
    /// </summary>
    public class CompSourceLuxoLayerList : ComponentCache
    {
        public CompSourceLuxoLayerList()
        {
        }

        public override bool GetItems(out string[] items)
        {
            List<string> itemList = new List<string>();
            if (FSSystemProperty.IsTVtoLuxo)
            {
                foreach (var id in SourceData.GetInstance().LuxoDeviceList)
                {
                    // Duplicates are dropped and first occurrences keep their order; for example,
                    // devices [A, B, A] give A, B.
                    if (!itemList.Contains(id))
                    {
                        itemList.Add(id);
                        FSLogger.InfoC("Add Device for LUXO - %s1", id);
                    }
                }

                // The device list component always comes last, after every device entry.
                itemList.Add(Globals.CLASS_ID_EXTERNAL_TV_TO_LUXO_DEVICE_LIST);
            }
            items = itemList.ToArray();
            return true;
        }
    }
}
