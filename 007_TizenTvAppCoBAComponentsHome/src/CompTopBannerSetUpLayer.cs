/*
 * Defines the top banner layer shown for the Setup type, which is chosen while the disclaimer is
 * not agreed on non-B2B sets. Its element produces UI JSON carrying only an empty title. Its cache
 * always lists the setup tile as the one child. Alloc builds the layer, which links the control,
 * cache and element and makes the element current.
 */
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.Element;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopBannerSetUpLayerElement : Element
    {
        public CompTopBannerSetUpLayerElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            JsonMapPair uiConfig = new JsonMapPair();
            uiConfig.Add("title", "");
            UIJson = uiConfig.ToJsonString();
            // Disposed after the string has been taken, so UIJson is unaffected.
            uiConfig.Dispose();
        }
    }

    public class CompTopBannerSetUpLayerCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            // Unlike the other banner layers, this one lists CompTopBannerSetUpTile as its single
            // child.
            items = new string[] { CompTopBannerSetUpTile.CLASS_ID };
            return true;
        }
    }

    public class CompTopBannerSetUpLayer : Component
    {
        public static readonly string CLASS_ID = "d/topbanner.setuplayer";

        public CompTopBannerSetUpLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            m_control = new ComponentControl(this, new CompTopBannerSetUpLayerCache());

            Elements = new Element[] { new CompTopBannerSetUpLayerElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopBannerSetUpLayer(parent, instanceId);
        }
    }
}
