 
/*
 * Abstract strategy that carries out a component's item operations (add, insert, replace, update,
 * clear and reload) against a backend, with ComponentBaseCoBA1 and ComponentBaseCoBA2 as its
 * implementations. It holds the component it acts for and can measure that component's depth in
 * the tree.
 */
using Tizen.Applications;
 
using Tizen.TV.Service.CoBA.Common;
 
using Tizen.TV.System.Mbr;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.Bnr;

namespace Tizen.TV.Service.CoBA.Core

{
    internal abstract class ComponentBase
    {       
        protected Component m_component = null;
        public ComponentBase (Component component)
        {
            this.m_component = component;
        }

        /// <summary>
        /// Counts ancestors: a root gives 0, and a component whose parent is the root gives 1.
        /// </summary>
        internal int Depth()
        {
            int depth = 0;
            for (Component comp = m_component.Parent; null != comp; comp = comp.Parent)
                depth++;
            return depth;
        }

        internal abstract bool AddItem(ref object node, bool force = false);
        internal abstract bool InsertItem(Component prevComponent, out object node);
        internal abstract void ReplaceItem(Component old, Component replace);
        internal abstract void RunToAddItem(int syncCount = 0);
        internal abstract void RunToInsertItem(Component prevComponent);
        internal abstract void UpdateItem();
        internal abstract void ClearChild();
        internal abstract void ReloadChild();
    }
}
