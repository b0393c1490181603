/*
 * Component cache that reports no child items: GetItems always succeeds with an empty array.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Scenario;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using static Tizen.Applications.Messages.MessagePort;
using Tizen.System;

namespace Com.Quavilor.TV.Home.Media
{
    public class MediaSystemLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = new string[0];
            return true;
        }
    }
}
