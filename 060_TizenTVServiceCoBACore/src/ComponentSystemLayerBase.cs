namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Base for the system layer component (the first screen's fixed items), beside ComponentAppLayerBase.
    /// </summary>
    public class ComponentSystemLayerBase : Component
    {
        public static readonly string CLASS_ID = "s/system.layer";

        public ComponentSystemLayerBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
        }

        public virtual void ReloadSmartHub(bool force = false)
        {
        }
    }
}
