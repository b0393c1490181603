/*
 * Exposes the component ids held by a SystemLayerCache through the ComponentCache GetItems
 * override, copying them into a new array and always reporting success.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
  internal class CompSystemLayerCache : ComponentCache
  {
    private SystemLayerCache layerSystem = null!;

    public CompSystemLayerCache(SystemLayerCache cache)
    {
      layerSystem = cache;
    }

    public override bool GetItems(out string[] items)
    {
      items = layerSystem.Components().ToArray();
      return true;
    }
  }
}
