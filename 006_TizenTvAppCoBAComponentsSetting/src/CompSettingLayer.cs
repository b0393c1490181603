/*
 * Hosts the main settings layer and keeps its children in step with system state. The constructor
 * registers with the CompSettingListManager singleton and subscribes to the maintenance-mode vconf
 * key. Run adds language and location config listeners, and OnExit removes them along with the
 * list-manager registration; the vconf subscription is dropped only in the finalizer.
 * Maintenance-mode changes and order changes both call ReloadChild, which refills the children
 * through CompSettingLayerList. Language or location changes instead recompute the visibility of
 * multiview-disabled children in place. Moves go to the list manager, and selections go to the
 * context-aware manager.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Runtime.InteropServices;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public class CompSettingLayer : Component, IConfigStrListener, ILayerChanged
    {
        public static readonly string CLASS_ID = "s/setting.layer";
        /// <summary>
        /// CompSettingLayerList reads this same vconf key to choose between the maintenance-mode
        /// list and the normal list.
        /// </summary>
        string maintenanceModeVconf = "db/menu/maintenance_mode";
        public CompSettingLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("Constructor");
            Elements = new Element[] { new SettingLayerElement(this) };
            CurrentElement = Elements[0];
            // CompSettingLayerList supplies the class IDs of this layer's children.
            m_control = new ComponentControl(this, new CompSettingLayerList());
            Singleton<CompSettingListManager>.GetInstance().RegisterListener(this);

            Vconf.NotifyKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback, global::System.IntPtr.Zero);
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the object, so the vconf callback stays
        /// registered until then.
        /// </summary>
        ~CompSettingLayer()
        {
            FSLogger.DebugC("Destructor");
            Vconf.IgnoreKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
        }

        /// <summary>
        /// Reads the key name and integer value from the native node only to log them. Any change
        /// to the key reloads the children, whatever the new value is.
        /// </summary>
        void MaintenanceModeChangedCallback(global::System.IntPtr node, global::System.IntPtr userData)
        {
            VconfKeyNode vconfKeyNode = Marshal.PtrToStructure<VconfKeyNode>(node);
            string key = Marshal.PtrToStringAnsi(vconfKeyNode.keyname);
            int value = vconfKeyNode.intValue;
            FSLogger.InfoC("MaintenanceModeVconf Changed :: Key: %s1, Value: %d1", value, 9999999L, 9999999L, 9999999L, 9999999L, key);
            ReloadChild();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Registered after base.Run; the matching unregistration happens in OnExit.
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.LANGUAGE, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.LOCATION, this);
        }

        public override void OnExit()
        {
            base.OnExit();
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.LANGUAGE, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.LOCATION, this);
            Singleton<CompSettingListManager>.GetInstance().UnregisterListener(this);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingLayer(parent, instanceId);
        }

        /// <summary>
        /// Touches only the children that CompSettingMultiviewVisible reports as disabled, and
        /// returns early when there are no children. When quick setting is active, a disabled child
        /// becomes visible, or takes DefaultVisible() if it derives from
        /// CompSettingAcceleratorBase. Otherwise the child is hidden. Each touched child then
        /// refreshes its elements and its item so the new visibility is applied.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            List<Component> list = this.ChildAll();
            if (list == null || list.Count == 0)
            {
                FSLogger.InfoC("Child does not exist");
                return;
            }

            bool visible = CompSettingCommon.IsQuickSetting();
            FSLogger.InfoC("visible: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, visible ? "T" : "F");
            foreach (Component item in list)
            {
                FSLogger.DebugC("comp ID: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, item.ID);
                if (Singleton<CompSettingMultiviewVisible>.GetInstance().IsDisable(item.ID))
                {
                    FSLogger.DebugC("Disable comp ID: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, item.ID);
                    if (visible)
                    {
                        item.Visible = true;
                        if (item is CompSettingAcceleratorBase compSetting)
                        {
                            FSLogger.DebugC("Default Visible: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, compSetting.DefaultVisible() ? "T" : "F");
                            item.Visible = compSetting.DefaultVisible();
                        }
                    }
                    else
                    {
                        item.Visible = false;
                    }
                    item.UpdateElements();
                    item.UpdateItem();
                }
            }
        }
        /// <summary>
        /// Applies the move in the base class first, then passes the same from and to indices to
        /// the list manager's current list.
        /// </summary>
        public override void OnMove(int from, int to)
        {
            base.OnMove(from, to);
            FSLogger.ErrorC("RequestMove : %d1 %d2", from, to);
            Singleton<CompSettingListManager>.GetInstance().UpdateCurrentList(from, to);
        }

        /// <summary>
        /// Only Selected events are passed on to the context-aware manager; other event types are
        /// just logged.
        /// </summary>
        public override void OnChildEvent(ChildEvent type, Component comp)
        {
            FSLogger.DebugC("%s1, %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(type), comp.ID);
            if (type == ChildEvent.Selected)
            {
                Singleton<CompSettingContextAwareManager>.GetInstance().MarkSelectedToCAF(comp);
            }
        }

        /// <summary>
        /// ILayerChanged callback; reloads all children so they are fetched again through
        /// CompSettingLayerList.
        /// </summary>
        public void OnOrderChanged()
        {
            FSLogger.ErrorC("");
            ReloadChild();
        }
    }
}
