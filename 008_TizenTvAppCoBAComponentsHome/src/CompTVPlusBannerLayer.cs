using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The layer that replaces the On Now and recent sections while TV Plus is disabled: it holds the TV Plus banner.
    /// Its class id is this build's (no file gives it).
    /// </summary>
    public class CompTVPlusBannerLayer : Component
    {
        public const string CLASS_ID = "s/livetv.tvplus_banner_layer";

        public CompTVPlusBannerLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new CompTVPlusBannerLayerElement(this) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CompCacheTVPlusBannerLayer());
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTVPlusBannerLayer(parent, instanceId);
        }
    }

    public class CompTVPlusBannerLayerElement : Element
    {
        public CompTVPlusBannerLayerElement(Entity parent)
            : base(parent, null)
        {
        }

        public override void Update()
        {
            JsonMapPair pair = new JsonMapPair();
            pair.Add("title", "");
            UIJson = pair.ToJsonString();
            pair.Dispose();
        }
    }

    public class CompCacheTVPlusBannerLayer : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = new string[] { CompTVPlusBanner.CLASS_ID };
            return true;
        }
    }
}
