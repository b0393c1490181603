using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// A view plug-in: made by its factory delegate with its parent and ids, then created on the host's view
    /// for an entity, updated, selected and destroyed.
    /// </summary>
    public abstract class ViewPluginBase
    {
        public ViewPluginBase(ViewPluginBase parent, string classId, string instanceId)
        {
            Parent = parent;
            ClassID = classId;
            InstanceID = instanceId;
        }

        public ViewPluginBase Parent { get; }

        public string ClassID { get; }

        public string InstanceID { get; }

        /// <summary>The host's view the plug-in was created on.</summary>
        public FluxView MyFluxView { get; private set; }

        public virtual void Create(FluxView myFluxView, Entity entity)
        {
            MyFluxView = myFluxView;
        }

        public virtual void Update(Entity entity)
        {
        }

        public virtual void Destroy()
        {
            MyFluxView = null;
        }

        public virtual void OnSelected()
        {
        }

        public abstract string Doxygen();

        /// <summary>The plug-in's size when not focused.</summary>
        public abstract UnitSize UnfocusedUnitSize();
    }
}
