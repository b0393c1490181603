/*
 * Builds the row's UI JSON: Update serializes a UIData whose only set field is an extension object
 * of fixed layout settings, stores it in UIJson and logs it.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    class CompGenreRowElement : Element
    {
        public CompGenreRowElement(Entity parent)
            : base(parent)
        {
            FSLogger.Debug($"CompGenreRowElement Constructor");
        }

        public override void Update()
        {
            UIJson = UIData();
            FSLogger.Debug(UIJson);
        }

        private string UIData()
        {
            return JsonSerializer.Serialize(GenreRowUIData());
        }

        private UIData GenreRowUIData()
        {
            UIData uiData = new UIData();

            // Only extension is filled; type and title keep their defaults. The keys and values
            // are serialized as they stand, so a renamed key or a changed number goes straight
            // into UIJson for whatever reads it.
            uiData.extension = new JsonObject
            {
                { "title_type", "none" },
                { "title_height", 0 },
                { "focused_scale", 1.1f },
                { "list_left_padding", 9 },
                { "item_gap", 3 },
                { "layer_gap", 3 },
                { "content_height", 14 },
                { "layer_height", 21 },
                { "layer_focus_type", "lastposition" }
            };

            return uiData;
        }
    }
}
