/*
 * Element whose update hides its parent entity and sets its UI JSON to an object holding only a
 * Dummy type.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;


namespace Tizen.TV.Service.CoBA.Core
{
    internal class CompDummyElement : Element
    {
        public CompDummyElement(Entity parent, string json = null) : base(parent, json) { }

        public override void Update()
        {
            Parent.Visible = false;

            using (var cont = new JsonMapPair())
            {
                cont.Add("type", "Dummy");
                // Serialized inside the using block, before the map pair is disposed.
                UIJson = cont.ToJsonString();
            }
        }
    }
}
