using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The TV Plus banner: TV Plus has been disabled, restore it (045's TV Plus enable preview); selecting it switches
    /// TV Plus on again (033). Its class id is this build's (no file gives it).
    /// </summary>
    public class CompTVPlusBanner : Component
    {
        public const string CLASS_ID = "s/livetv.tvplus_banner";

        public CompTVPlusBanner(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            Elements = new Element[] { new TVPlusBannerElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTVPlusBanner(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            bool enabled = Singleton<VirtualService>.GetInstance().EnableTVPlus();
            FSLogger.InfoC("EnableTVPlus: %s1", enabled ? "T" : "F");
        }
    }

    public class TVPlusBannerElement : Element
    {
        public TVPlusBannerElement(Entity parent)
            : base(parent, null)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSetupPreview.GenerateTVPlusEnablePreview();
        }
    }
}
