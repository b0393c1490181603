/*
 * Defines the top banner layer used for the Immersive type, which is also the fallback type. Its
 * element emits UI JSON containing only an empty title, and its cache lists the default tile as
 * its only child. The Alloc factory constructs the layer, which binds the control, cache and
 * element and makes the element current.
 */
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.Element;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopBannerImmersiveLayerElement : Element
    {
        public CompTopBannerImmersiveLayerElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            // The using block disposes the map only after UIJson has been assigned from it,
            // including when serialization throws.
            using (JsonMapPair uiConfig = new JsonMapPair())
            {
                uiConfig.Add("title", "");
                UIJson = uiConfig.ToJsonString();
            }
        }
    }

    public class CompTopBannerImmersiveLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // Returns true with CompTopBannerDefaultTile's class id as the sole child. This is the
            // default tile, not the immersive tile.
            items = new string[] { CompTopBannerDefaultTile.CLASS_ID };
            return true;
        }
    }

    public class CompTopBannerImmersiveLayer : Component
    {
        public static readonly string CLASS_ID = "d/topbanner.immersivelayer";

        public CompTopBannerImmersiveLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompTopBannerImmersiveLayerCache());

            Elements = new Element[] { new CompTopBannerImmersiveLayerElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopBannerImmersiveLayer(parent, instanceId);
        }
    }
}
