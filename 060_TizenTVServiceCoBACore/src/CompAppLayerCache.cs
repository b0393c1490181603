using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Feeds the app layer component list to the component control as its item list.
    /// </summary>
    internal class CompAppLayerCache : ComponentCache
    {
        private AppLayerCache layerApp = null;

        public CompAppLayerCache(AppLayerCache cache)
        {
            layerApp = cache;
        }

        public override bool GetItems(out string[] items)
        {
            items = layerApp.Components().ToArray();
            return true;
        }
    }
}
