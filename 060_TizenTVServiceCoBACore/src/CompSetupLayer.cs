/*
 * Defines a setup layer component whose one element renders the layer UI JSON and whose cache
 * lists exactly one child, the setup preview component with the same instance ID. SetID rebuilds
 * the element list, the current element and the control each time it runs, and the constructor
 * calls it once so a new layer is ready at once.
 */
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    class CompSetupLayer : Component
    {
        public const string CLASS_ID = "s/setup.layer";

        public CompSetupLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            Elements = new Element[]
            {
                new CompSetupLayerElement(this)
            };
            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CompCacheSetupLayer(this));
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSetupLayer(parent, instanceId);
        }
    }

    class CompCacheSetupLayer : ComponentCache
    {
        public CompCacheSetupLayer(Component component)
            : base(component)
        {
        }

        public override bool GetItems(out string[] items)
        {
            // The child ID joins the preview class ID with this layer's instance ID, so a layer
            // "X" lists the preview for "X".
            items = new string[] { Component.ComponentID(CompSetupPreview.CLASS_ID, m_component.InstanceID) };
            return true;
        }
    }

    class CompSetupLayerElement : Element
    {
        public CompSetupLayerElement(Entity parent)
            : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourceSetup.GenerateUIJsonLayer();
        }
    }
}
