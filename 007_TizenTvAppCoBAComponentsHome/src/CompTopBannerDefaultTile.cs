/*
 * Renders the default top banner tile as a TopBannerImageView with a background image, a title, a
 * subtitle and a wide background placed under "extension". Each value comes from ResourceTopBanner
 * and has a BizTV variant. On a BizTV, the title and subtitle are empty, and the BizTV background
 * is used for both the normal and the wide image. The tile component sets no ComponentControl,
 * unlike the layers that list it.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.Element;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopBannerDefaultTileElement : Element
    {
        public CompTopBannerDefaultTileElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            // Each getter checks IsBizTV on every Update, so the JSON always reflects the current
            // property value.
            var data = new Dictionary<string, object?> {
                { "type", "TopBannerImageView" },
                { "focused_bg_icon", GetBackgroundImagePath() },
                { "title", GetTitle() },
                { "subtitle", GetSubtitle() }
            };

            var extensions = new Dictionary<string, object?> {
                { "wide_bg_icon", GetWideBackgroundImagePath() },
            };

            // Only the wide background goes under "extension"; the other fields sit at the top
            // level.
            data.Add("extension", extensions);

            UIJson = JsonMap.Serialize(data);
        }

        private string GetBackgroundImagePath()
        {
            if (FSSystemProperty.IsBizTV)
            {
                return ResourceTopBanner.Image(ResourceTopBanner.ImageType.TOPBANNER_DEFAULT_BG_FOR_BIZ_TV);
            }
            return ResourceTopBanner.Image(ResourceTopBanner.ImageType.TOPBANNER_DEFAULT_BG);
        }

        private string GetTitle()
        {
            if (FSSystemProperty.IsBizTV)
            {
                return "";
            }
            return ResourceTopBanner.Text(ResourceTopBanner.TextType.TOPBANNER_DEFAULT_TITLE);
        }

        private string GetSubtitle()
        {
            if (FSSystemProperty.IsBizTV)
            {
                return "";
            }
            return ResourceTopBanner.Text(ResourceTopBanner.TextType.TOPBANNER_DEFAULT_SUBTITLE);
        }

        /// <summary>
        /// The BizTV case returns the same image as GetBackgroundImagePath, so a BizTV shows one
        /// picture at both sizes.
        /// </summary>
        private string GetWideBackgroundImagePath()
        {
            if (FSSystemProperty.IsBizTV)
            {
                return ResourceTopBanner.Image(ResourceTopBanner.ImageType.TOPBANNER_DEFAULT_BG_FOR_BIZ_TV);
            }
            return ResourceTopBanner.Image(ResourceTopBanner.ImageType.TOPBANNER_DEFAULT_WIDE_BG);
        }
    }

    public class CompTopBannerDefaultTile : Component
    {
        public static readonly string CLASS_ID = "d/topbanner.default";

        public CompTopBannerDefaultTile(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Only the element is set up here; no cache or control is created for this component.
            Elements = new Element[] { new CompTopBannerDefaultTileElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopBannerDefaultTile(parent, instanceId);
        }
    }
}
