/*
 * Supplies a fixed list of three child ids in this order and always reports success, so the list
 * never comes back empty.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompPartialUILauncherCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            FSLogger.DebugC("CSFS");
            items = new string[] { "d/multiscreen@launcher", "s/source", "s/setting" };

            return true;
        }
    }
}
