// Stand-in for the OS UI toolkit (Tizen.NUI): a handle that holds views in order (a view or a layer).
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public abstract class Container : Animatable
    {
        internal readonly List<View> ChildViews = new List<View>();

        public List<View> Children => ChildViews;

        public uint ChildCount => (uint)ChildViews.Count;

        public uint GetChildCount() => (uint)ChildViews.Count;

        public View GetChildAt(uint index) => index < ChildViews.Count ? ChildViews[(int)index] : null;

        public abstract Container GetParent();

        public virtual void Add(View child)
        {
            // A child that is already this container's stays where it is (and on its window).
            if (child == null || child.GetParent() == this) return;
            child.GetParent()?.Remove(child);
            ChildViews.Add(child);
            child.ParentContainer = this;
            child.SetInheritedBindingContext(BindingContext);
            child.NotifyWindowChanged();
        }

        public virtual void Remove(View child)
        {
            if (child == null || !ChildViews.Remove(child)) return;
            child.ParentContainer = null;
            child.NotifyWindowChanged();
        }

        /// <summary>The window this container is shown in, null while it is on none.</summary>
        internal abstract Window OwnerWindow { get; }

        private protected override void BindingContextSet()
        {
            base.BindingContextSet();
            foreach (View child in ChildViews.ToArray()) child.SetInheritedBindingContext(BindingContext);
        }
    }
}
