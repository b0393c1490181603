/*
 * Carries out the component item operations through BPIFactory. Each operation asks
 * ComponentObserver whether to skip it, acts on the component's GUI node, then records a
 * post-condition. Virtual components take part in the tree but never get a node, so the add,
 * insert, update and clear paths return early for them. RunToAddItem and RunToInsertItem drive a
 * component's run: they refresh its elements, create its item, mark it Valid and then load its
 * child controls, which is why UpdateItem and ClearChild refuse components not yet marked Valid.
 */
using System;
using System.Threading;

using Tizen.Applications;

using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.System.Mbr;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.Bnr;

namespace Tizen.TV.Service.CoBA.Core

{
    internal class ComponentBaseCoBA1 : ComponentBase
    {
        public ComponentBaseCoBA1 (Component comp) : base(comp)
        {
        }

        /// <summary>
        /// Creates the component's node under its parent's node, or at the top level when there is
        /// no parent, and writes it to node. Returns false only when the observer's precondition
        /// blocks the add; a virtual component returns true but leaves node as passed.
        /// </summary>
        internal override bool AddItem(ref object node, bool force = false)
        {
            if (Singleton<ComponentObserver>.GetInstance().CheckPreCondition(CompEventType.AddItem, m_component) == true) {
                return false;
            }

            if(m_component.IsVirtual)
            {
                FSLogger.DebugC("AddItem:%s1 is virtual component", m_component.ID);
                return true;
            }

            using (new CheckTime("AddItem ID:" + m_component.ID))
            {
                /// add component into the appropriate parent
                if (null == m_component.Parent) {
                    node = BPIFactory.GetInstance().AddItem(null, m_component);
                }
                else {
                    node = BPIFactory.GetInstance().AddItem(m_component.Parent.Node, m_component);
                }

                // Indent is four spaces per level, e.g. depth 2 gives eight spaces, so the log
                // shows the tree shape.
                string indent = new string(' ', m_component.Depth() * 4);

                FSLogger.DebugC("AddItem : %s1%s2,      Parent %s3", 
                    indent, m_component.ID, m_component.Parent?.Node != null ? "exist":"null");
            }

            Singleton<ComponentObserver>.GetInstance().SetPostCondition(CompEventType.AddItem, m_component);

            return true;
        }

        /// <summary>
        /// Like AddItem but places the node after prevComponent's node under the parent; a null
        /// prevComponent passes a null node to the backend. node stays null unless a node is
        /// actually created.
        /// </summary>
        internal override bool InsertItem(Component prevComponent, out object node)
        {
            node = null;

            if (Singleton<ComponentObserver>.GetInstance().CheckPreCondition(CompEventType.InsertItem, m_component) == true) {
                return false;
            }

            if(m_component.IsVirtual)
            {
                FSLogger.DebugC("InsertItem:%s1 is virtual component", m_component.ID);
                return true;
            }

            // Without a parent there is no sibling to insert after, so the top-level add is used
            // instead.
            if (null == m_component.Parent) {
                node = BPIFactory.GetInstance().AddItem(null, m_component);
            }
            else {
                node = BPIFactory.GetInstance().InsertItem(m_component.Parent.Node, prevComponent?.Node, m_component);
            }

            {
                string indent = new string(' ', Depth() * 4);
                FSLogger.DebugC("InsItem : %s1%s2", indent, m_component.ID);
            }

            Singleton<ComponentObserver>.GetInstance().SetPostCondition(CompEventType.InsertItem, m_component);

            return true;
        }

        internal override void ReplaceItem(Component old, Component replace)
        {
            FSLogger.DebugC("This is only for CoBA_2");
        }

        /// <summary>
        /// Non-virtual components must run on the main thread and return silently, after reporting,
        /// when called elsewhere; virtual ones skip that check. Elements are refreshed before the
        /// item is added, Valid is set only once the add is done, and the child controls load last
        /// with syncCount passed through.
        /// </summary>
        internal override void RunToAddItem(int syncCount = 0)
        {
            if(false == m_component.IsVirtual) {
                if (false == CheckMainThread(true)) {
                    return;
                }
            }

            using (CheckTime comp = new CheckTime(
                $"CompRun:{m_component.ID}, Depth:{m_component.Depth()}, LoadDepth:{m_component.LoadDepth}")) {
            
                m_component.UpdateElements();
                m_component.AddItem();

                m_component.Valid = true;

                if (null == m_component.m_control) {
                    FSLogger.DebugC("m_control is null. leaf comp: %s1", m_component.ToString());
                } else {
                    comp.Check();
                    m_component.m_control.Load(syncCount);
                }
            }

            // Observers are notified of the run even for a leaf or virtual component.
            Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.Run, m_component);
        }

        /// <summary>
        /// Same run order as RunToAddItem but inserts after prevComponent, and the main-thread
        /// check applies to virtual components too.
        /// </summary>
        internal override void RunToInsertItem(Component prevComponent)
        {
            if (false == CheckMainThread()) {
                return;
            }

            using (CheckTime comp = new CheckTime
                ($"CompRun:{m_component.ID}, Depth:{m_component.Depth()}, LoadDepth:{m_component.LoadDepth}"))
            {
                m_component.UpdateElements();
                m_component.InsertItem(prevComponent);

                m_component.Valid = true;


                if (null == m_component.m_control) {
                    FSLogger.DebugC("m_control is null. leaf comp: %s1", m_component.ToString());
                } else {
                    comp.Check();
                    m_component.m_control.Load();
                }
            }

            Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.Run, m_component);
        }


        /// <summary>
        /// Runs inside a CheckDeadlock scope; the checks go Valid, then observer precondition, then
        /// virtual, each returning without touching the backend.
        /// </summary>
        internal override void UpdateItem()
        {
            using (new CheckDeadlock("UpdateItem : " + m_component.ID)) {

                if (false == m_component.Valid) {
                    FSLogger.DebugC("%s1 : already removed or not created yet", m_component.ID);
                    return;
                }

                if (Singleton<ComponentObserver>.GetInstance().CheckPreCondition(CompEventType.UpdateItem, m_component) == true) {
                    return;
                }

                if(m_component.IsVirtual)
                {
                    FSLogger.DebugC("UpdateItem:%s1 is virtual component", m_component.ID);
                    return;
                }

                /// update entry to SmartHub (component-specific behavior)
                BPIFactory.GetInstance().UpdateItem(m_component.Node, m_component);

                Singleton<ComponentObserver>.GetInstance().SetPostCondition(CompEventType.UpdateItem, m_component);
            }

        }

        internal override void ReloadChild()
        {
            if (null == m_component.m_control) {
                FSLogger.DebugC("m_control of %s1 is null", m_component.ID);
                return;
            }

            // ctrls attached to the only leaf component can take influence when it's loaded. 
            // But leaf comp may not created yet. In that case, we should skip it.
            if (null != m_component.Node || m_component.IsVirtual) {
                m_component.m_control.Load();
            } else {
                FSLogger.DebugC("GUI Node isn't created yet. Skip this request.");
            }
        }

        internal override void ClearChild()
        {
            using (new CheckDeadlock("ClearChild : " + m_component.ID)) {

                if (false == m_component.Valid) {
                    FSLogger.DebugC("%s1 : already removed or not created yet", m_component.ID);
                    return;
                }

                if (m_component.IsVirtual)
                {
                    FSLogger.DebugC("UpdateItem:%s1 is virtual component", m_component.ID);
                    return;
                }
                // GetExtInstance may return null, in which case nothing is cleared.
                BPIFactory.GetExtInstance()?.ClearChild(m_component.Node);
            }
        }

        /// <summary>
        /// Compares the current managed thread ID with the BPI main thread ID; on mismatch it
        /// reports through FSLogger.Exception when exception is true and returns false either way.
        /// </summary>
        bool CheckMainThread(bool exception = true)
        {
            int mainThreadId = BPIFactory.GetInstance().MainThreadID();
            int currentId = global::System.Threading.Thread.CurrentThread.ManagedThreadId;

            if (mainThreadId != currentId)
            {
                if (exception)
                {
                    FSLogger.Exception( new Exception(
                        $"Run() has been called by ThreadID[{currentId}]  (Main:[{mainThreadId}])"));
                }

                return false;
            }
            return true;
        }
    }
}
