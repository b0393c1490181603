/*
 * Base of the app-layer component kind, whose class ID is "s/app.layer". It is a set of virtual
 * hooks by which callers reload the layer and add, insert, remove, rename or move its child
 * components. Every hook here is empty or returns a neutral false, 0 or null, so a real effect
 * comes only from a subclass override.
 */
using Tizen.TV.Service.CoBA.Common;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Core
{
    public class ComponentAppLayerBase : Component
    {
        public static readonly string CLASS_ID = "s/app.layer";

        public ComponentAppLayerBase(Component parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
        }


        public virtual void ReloadSmartHub(bool force = false)
        {
        }

        /// <summary>
        /// False here means nothing was added.
        /// </summary>
        public virtual bool AddComponent(string id, bool move, object userdata)
        {
            return false;
        }

        public virtual void RemoveComponent(string id)
        {
        }

        public virtual void RenameComponent(string oldname, string newname)
        {
        }

        public virtual void MoveComponent(int from, int to)
        {
        }

        public virtual int LauncherTileCount()
        {
            return 0;
        }

        public virtual Component InsertComponent(string previous, string id, bool move, object userdata)
        {
            return null;
        }

        public virtual void ReloadAppLayer(List<string> list)
        {

        }

    }
}
