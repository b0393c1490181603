// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): a node of the entity tree the core hands a presentation (BPIFactory's item calls).
namespace Tizen.TV.Service.CoBA.BPI
{
    /// <summary>
    /// An entity has its parent, its elements (the ways it can look; one is current) and its id, which is its class id
    /// and, when it has one, "@" and its instance id. The presentation calls the On* handlers as the user meets it.
    /// </summary>
    public class Entity
    {
        public Entity()
        {
        }

        public string ClassID { get; set; }

        public string InstanceID { get; set; }

        public string ID => string.IsNullOrEmpty(InstanceID) ? ClassID : ClassID + "@" + InstanceID;

        public Entity Parent { get; set; }

        public bool Visible { get; set; } = true;

        public Element[] Elements { get; set; }

        public Element CurrentElement { get; set; }

        /// <summary>Takes another instance id.</summary>
        public virtual void SetID(string instanceID)
        {
            InstanceID = instanceID;
        }

        public virtual void OnPrepare()
        {
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }

        public virtual void OnFocused(Element element)
        {
        }

        public virtual void OnUnfocused(Element element)
        {
        }

        public virtual void OnSelected(Element element)
        {
        }

        /// <summary>The user moved a child of the entity (a layer's tile) from one place among its children to another.</summary>
        public virtual void OnMove(int from, int to)
        {
        }

        /// <summary>The user removed a child entity.</summary>
        public virtual void OnRemove(Entity entity)
        {
        }
    }
}
