/*
 * Builds the description of the setup banner tile and reacts when that tile is selected. On each
 * Update the element puts the setup background, title and subtitle at the top level, nests the
 * wide background and button text under "extension", and serialises the whole dictionary into
 * UIJson. The component holds that one element as both its only and its current element. On
 * selection it runs the base handling first and then asks the shared Disclaimer instance to launch
 * with SmartHubSetup.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The setup banner's tile: the setup background, title, subtitle and button text of ResourceTopBanner.
    /// </summary>
    public class CompTopBannerSetUpTileElement : Element
    {
        /// <summary>
        /// Passes null as the base constructor's second argument, while the parent entity is passed
        /// through unchanged.
        /// </summary>
        public CompTopBannerSetUpTileElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            // The top-level keys are the view type and the three values read from
            // ResourceTopBanner at the moment Update runs.
            var data = new Dictionary<string, object> {
                { "type", "TopBannerImageView" },
                { "focused_bg_icon", ResourceTopBanner.Image(ResourceTopBanner.ImageType.TOPBANNER_SETUP_BG) },
                { "title", ResourceTopBanner.Text(ResourceTopBanner.TextType.TOPBANNER_SETUP_TITLE) },
                { "subtitle", ResourceTopBanner.Text(ResourceTopBanner.TextType.TOPBANNER_SETUP_SUBTITLE_MAIN) }
            };

            // These two values go into their own dictionary so that they serialise as one nested
            // object.
            var extensions = new Dictionary<string, object> {
                { "wide_bg_icon", ResourceTopBanner.Image(ResourceTopBanner.ImageType.TOPBANNER_SETUP_WIDE_BG) },
                { "btn_text", ResourceTopBanner.Text(ResourceTopBanner.TextType.TOPBANNER_SETUP_BUTTON) },
            };

            // Added after the first dictionary is built, so the JSON reads {"type":...,
            // "focused_bg_icon":..., "title":..., "subtitle":..., "extension":{"wide_bg_icon":...,
            // "btn_text":...}}.
            data.Add("extension", extensions);

            // UIJson is replaced whole on every call, so each Update picks up the current resource
            // texts and images.
            UIJson = JsonMap.Serialize(data);
        }
    }

    /// <summary>
    /// The only tile of the setup layer; selecting it starts the Smart Hub setup, the consent the layer waits for.
    /// </summary>
    public class CompTopBannerSetUpTile : Component
    {
        /// <summary>
        /// The class id passed to the base constructor for every instance of this component.
        /// </summary>
        public static readonly string CLASS_ID = "d/topbanner.setup";

        public CompTopBannerSetUpTile(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Exactly one element exists, and it receives this component as its parent.
            Elements = new Element[] { new CompTopBannerSetUpTileElement(this) };
            // The current element is that same single element, since there is no other to choose.
            CurrentElement = Elements[0];
        }

        /// <summary>
        /// Factory with the constructor's arguments, returned as the base Component type.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopBannerSetUpTile(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            // The base handling runs before the launch, so whatever it does for the selected
            // element is already done.
            base.OnSelected(element);
            // GetInstance returns the one shared Disclaimer, so every setup tile launches through
            // the same object.
            Singleton<Disclaimer>.GetInstance().Launch(Disclaimer.LaunchType.SmartHubSetup);
        }
    }
}
