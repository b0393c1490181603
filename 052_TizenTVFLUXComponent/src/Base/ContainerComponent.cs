using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A component that holds other components.</summary>
    public class ContainerComponent : Component
    {
        public ContainerComponent()
        {
        }

        /// <summary>A container made from the preset registered under a key.</summary>
        public ContainerComponent(string presetName, string name = null) : base(presetName, name)
        {
        }

        /// <summary>Adds an item to the container.</summary>
        public virtual void AddItem(ComponentBase item)
        {
            if (item != null)
            {
                Add(item);
            }
        }

        /// <summary>Takes an item off the container.</summary>
        public virtual void RemoveItem(ComponentBase item)
        {
            if (item != null && item.GetParent() == this)
            {
                Remove(item);
            }
        }

        /// <summary>Adds a view of the container's own (not an item) as its child.</summary>
        internal void AddChildView(View view)
        {
            if (view != null)
            {
                Add(view);
            }
        }

        /// <summary>Takes a view added by <see cref="AddChildView"/> off the container.</summary>
        internal void RemoveChildView(View view)
        {
            if (view != null && view.GetParent() == this)
            {
                Remove(view);
            }
        }

        /// <summary>Places the container on the screen (or shows it iconified).</summary>
        internal virtual void SetGeometry(bool isIconified = false, int x = 0, int y = 0, int w = 0, int h = 0)
        {
        }
    }
}
