/*
 * Produces the genre layer's UI JSON: Update serializes a UIData that has only type and title set
 * and stores the result in UIJson.
 */
using System.Text.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.EPG
{
    class CompGenreLayerElement : Element
    {
        public CompGenreLayerElement(Entity parent)
            : base(parent)
        {
            FSLogger.Debug($"CompGenreLayerElement Constructor");
        }

        public override void Update()
        {
            UIJson = UIData();
        }

        private string UIData()
        {
            return JsonSerializer.Serialize(GenreLayerUIData());
        }

        private UIData GenreLayerUIData()
        {
            UIData uiData = new UIData();

            // Both values are fixed, so this JSON is identical on every Update and never depends
            // on genre data.
            uiData.type = "ContentLayer";
            uiData.title = "EPG Genre Layer";

            return uiData;
        }
    }
}
