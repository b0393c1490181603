/*
 * Defines the top banner layer used for the ADLayer banner type. Its element emits UI JSON holding
 * only an empty title, and its cache always lists the default tile as the layer's sole child. The
 * static Alloc factory creates the layer, which wires the control, its cache and the element
 * together and makes that element current.
 */
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.Element;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopBannerDefaultADLayerElement : Element
    {
        public CompTopBannerDefaultADLayerElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            JsonMapPair uiConfig = new JsonMapPair();
            uiConfig.Add("title", "");
            UIJson = uiConfig.ToJsonString();
            // Disposed only after ToJsonString has produced the JSON, so the serialized text
            // remains usable.
            uiConfig.Dispose();
        }
    }

    public class CompTopBannerDefaultADLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // Always returns true with one child, the same default tile used by the default and
            // immersive layers.
            items = new string[] { CompTopBannerDefaultTile.CLASS_ID };
            return true;
        }
    }

    public class CompTopBannerDefaultADLayer : Component
    {
        public static readonly string CLASS_ID = "d/topbanner.adlayer";

        public CompTopBannerDefaultADLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompTopBannerDefaultADLayerCache());

            Elements = new Element[] { new CompTopBannerDefaultADLayerElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopBannerDefaultADLayer(parent, instanceId);
        }
    }
}
