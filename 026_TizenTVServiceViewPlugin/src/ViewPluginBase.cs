using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// The base of a view plug-in: made by its allocator under a parent with its class and instance id, created on a
    /// view from an entity, then updated, shown, hidden, focused and destroyed by <see cref="ViewPluginManager"/>.
    /// The view it was created on and the entity are kept; focus marks the plug-in and its parent's focused child.
    /// </summary>
    public abstract partial class ViewPluginBase
    {
        protected ViewPluginBase(ViewPluginBase parent, string classId, string instanceId)
        {
            Parent = parent;
            ClassID = classId;
            InstanceID = instanceId;
        }

        public ViewPluginBase Parent { get; }

        public string ClassID { get; }

        public string InstanceID { get; }

        public List<ViewPluginBase> Child { get; } = new List<ViewPluginBase>();

        public ViewPluginBase FocusedChild { get; set; }

        public bool Focused { get; protected set; }

        public int ParentHeight { get; set; }

        public bool PortraitMode { get; set; }

        public FluxView MyFluxView { get; protected set; }

        public View MyView { get; protected set; }

        public Entity MyEntity { get; protected set; }

        public virtual void Create(FluxView myFluxView, Entity entity)
        {
            MyFluxView = myFluxView;
            MyView = myFluxView;
            MyEntity = entity;
        }

        public virtual void Create(View myView, Entity entity)
        {
            MyView = myView;
            MyEntity = entity;
        }

        public virtual void Update(Entity entity)
        {
            MyEntity = entity;
        }

        public virtual void Destroy()
        {
            Child.Clear();
        }

        public virtual void Show()
        {
            MyView?.Show();
        }

        public virtual void Hide()
        {
            MyView?.Hide();
        }

        public virtual void OnFocused(bool notifyEvent = true)
        {
            Focused = true;
            if (Parent != null)
            {
                Parent.FocusedChild = this;
            }
        }

        public virtual void OnUnfocused(bool selected, bool notifyEvent = true)
        {
            Focused = false;
        }

        public virtual void OnHovered(object source, View.HoverEventArgs e)
        {
        }

        /// <summary>Hands the selection on to the plug-in's entity, as 065's tile does for a tile without a plug-in: a
        /// tile of a business provider app (CompCSFS) is sent to that app (over its socket first when the tile names a
        /// select_loading_time, else or when that fails over IPC); another entity takes it itself.</summary>
        public virtual void OnSelected()
        {
            if (MyEntity is CompCSFS csfs)
            {
                JsonMap json = new JsonMap();
                json.Parse(MyEntity.CurrentElement?.UIJson);
                int? time = json.GetValueInt(json.GetNode("select_loading_time"));
                json.Dispose();
                if (time == null || time <= 0 || !Singleton<SocketClient>.GetInstance().SendOnSelected(csfs.UID, csfs.BPID, MyEntity.ID))
                {
                    Singleton<IPCManager>.GetInstance().SendOnSelected(csfs.UID, csfs.BPID, MyEntity.ID);
                }
            }
            else
            {
                MyEntity?.OnSelected(MyEntity.CurrentElement);
            }
        }

        /// <summary>The preset the plug-in's views use (none unless a plug-in names one).</summary>
        public virtual void GetPresetInfo(out string presetKey, out Type presetType)
        {
            presetKey = null;
            presetType = null;
        }

        /// <summary>The plug-in's description (none unless a plug-in gives one).</summary>
        public virtual string Doxygen()
        {
            return null;
        }

        /// <summary>The plug-in's size when not focused (none unless a plug-in gives one).</summary>
        public virtual UnitSize UnfocusedUnitSize()
        {
            return null;
        }
    }
}
