/*
 * Builds an immersive top banner tile from fixed values. These are an unfocused image path, a
 * video path, "Watch Now" button text and button colour presets. All are constant, so every Update
 * produces identical JSON.
 */
using System.Collections.Generic;
using System.Text.Json;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.Element;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompTopBannerImmersiveTileElement : Element
    {
        public CompTopBannerImmersiveTileElement(Entity parent) : base(parent, null)
        {
        }

        public override void Update()
        {
            var data = new Dictionary<string, object?> {
                { "unfocused_icon", "/usr/apps/com.quavilor.tv.csfs/shared/res/image1.jpg" },
                { "type", "TopBannerImmersiveView" }
            };

            var extensions = new Dictionary<string, object?> {
                { "button_text", "Watch Now" },
                { "videoUrl", "/usr/apps/com.quavilor.tv.csfs/shared/res/video1.mp4" }
            };

            var style = new Dictionary<string, object?> {
                { "buttonBackground", "CP_Plane230" },
                { "buttonLabel", "CP_Info1100" }
            };

            // The style map is serialized to a string before nesting, so extension.colorPreset
            // holds a JSON string embedded in the JSON rather than a nested object.
            extensions.Add("colorPreset", JsonMap.Serialize(style));

            data.Add("extension", extensions);

            UIJson = JsonMap.Serialize(data);
        }
    }

    public class CompTopBannerImmersiveTile : Component
    {
        public static readonly string CLASS_ID = "d/topbanner.immersive";

        public CompTopBannerImmersiveTile(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // Only the element is created; this component sets up no ComponentControl or cache.
            Elements = new Element[] { new CompTopBannerImmersiveTileElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTopBannerImmersiveTile(parent, instanceId);
        }
    }
}
