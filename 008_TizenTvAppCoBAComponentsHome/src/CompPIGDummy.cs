/*
 * Builds a hidden placeholder component under a fixed class ID. The constructor hides it and
 * installs its one element, and Alloc is the factory. On each Update, the element hides its parent
 * again and publishes UI JSON whose only field is type "Dummy".
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// PIG Dummy 처리를 위한 더미 컴포넌트
    /// </summary>
    class CompPIGDummy : Component
    {
        public const string CLASS_ID = "s/livetv.dummy_pig";

        public CompPIGDummy(Component parent, string instanceID) : base(parent, CLASS_ID, instanceID)
        {
            FSLogger.Debug(nameof(CompPIGDummy));
            base.Visible = false;

            Elements = new Element[1] { new CompPIGDummyElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompPIGDummy(parent, instanceId);
        }
    }

    class CompPIGDummyElement : Element
    {
        public CompPIGDummyElement(Entity parent, string json = null) : base(parent, json){}

        public override void Update()
        {
            // Visibility is reset on every update, so the component stays hidden even if something
            // showed it after construction.
            Parent.Visible = false;
            JsonMapPair uiJson = new JsonMapPair();
            uiJson.Add("type", "Dummy");
            UIJson = uiJson.ToJsonString();
            uiJson.Dispose();
        }
    }
}
