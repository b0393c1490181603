/*
 * Defines the top banner layer used for the Default banner type. Its element serializes a config
 * holding only an empty title, and its cache always names the default tile as the single child.
 * The Alloc factory creates the layer, which connects the control, cache and element and marks the
 * element current.
 */
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.Element;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopBannerDefaultLayerElement : Element
    {
        public CompTopBannerDefaultLayerElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            JsonMapPair uiConfig = new JsonMapPair();
            uiConfig.Add("title", "");
            UIJson = uiConfig.ToJsonString();
            // Disposal follows serialization; UIJson already holds the string by then.
            uiConfig.Dispose();
        }
    }

    public class CompTopBannerDefaultLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // Returns true with the default tile's class id as the only entry, whatever the banner
            // state.
            items = new string[] { CompTopBannerDefaultTile.CLASS_ID };
            return true;
        }
    }

    public class CompTopBannerDefaultLayer : Component
    {
        public static readonly string CLASS_ID = "d/topbanner.defaultlayer";

        public CompTopBannerDefaultLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompTopBannerDefaultLayerCache());

            Elements = new Element[] { new CompTopBannerDefaultLayerElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopBannerDefaultLayer(parent, instanceId);
        }
    }
}
