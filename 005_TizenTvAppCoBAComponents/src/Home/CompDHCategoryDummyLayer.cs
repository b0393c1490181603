/*
 * Placeholder component that is always hidden: the constructor sets Visible to false and installs
 * a single element.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompDHCategoryDummyLayer : Component
    {
        // This component is used to be able to divide only by type.
        public static readonly string CLASS_ID = "d/dhcategory.dummy_layer";

        public CompDHCategoryDummyLayer(Component parent, string instanceID) : base(parent, CLASS_ID, instanceID)
        {
            FSLogger.DebugC("CompDHCategoryDummyLayer");

            Visible = false;

            Elements = new Element[]{
                new CompDHCategoryDummyLayerElement(this)
            };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompDHCategoryDummyLayer(parent, instanceId);
        }
    }

    class CompDHCategoryDummyLayerElement : Element
    {
        public CompDHCategoryDummyLayerElement(Entity parent, string json = null) : base(parent, json)
        {
        }

        public override void Update()
        {
            // Hiding is applied again on every Update, so the parent stays invisible even if
            // Visible was changed since construction.
            Parent.Visible = false;

            // Dummy component is json check point
            JsonMapPair uiJson = new JsonMapPair();
            uiJson.Add("type", "Dummy");
            // UIJson is replaced by a minimal object whose only field is type, set to Dummy,
            // instead of any JSON passed to the constructor.
            UIJson = uiJson.ToJsonString();
            uiJson.Dispose();
        }
    }
}
