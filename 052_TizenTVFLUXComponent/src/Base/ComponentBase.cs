using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The base of every FLUX component and layout: a view sized in units, placed by the layout that holds it
    /// according to its <see cref="LayoutParam"/>, and laid out again in the other direction when the UI direction
    /// changes.
    /// </summary>
    public class ComponentBase : FluxView
    {
        private LayoutParam layoutParam;
        private bool isDestroyed;

        public ComponentBase()
        {
            UIDirectionChangedEvent += (sender, e) => UIDirectionChanged(sender, e);
        }

        /// <summary>A component over a native view made by the caller.</summary>
        internal ComponentBase(global::System.IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            UIDirectionChangedEvent += (sender, e) => UIDirectionChanged(sender, e);
        }

        /// <summary>How the layout that holds this component sizes and places it.</summary>
        public LayoutParam LayoutParam
        {
            get => layoutParam ??= new LayoutItemParam();
            set => layoutParam = value;
        }

        /// <summary>Whether the component takes the state of the component it is a part of (off unless set; a preset's element takes it unless set off).</summary>
        public bool EnablePropagateState { get => enablePropagateState ?? false; set => enablePropagateState = value; }

        internal bool? enablePropagateState;

        /// <summary>Whether the height keeps its ratio to the width when the component is resized (a wrapped text's box).</summary>
        public bool KeepHeightByRatio { get; set; }

        /// <summary>The corner radius in units (top-left, top-right, bottom-right, bottom-left).</summary>
        public Vector4 UnitCornerRadius { get; set; }

        /// <summary>Tells the property's bindings that its value changed.</summary>
        protected internal void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>Whether <see cref="Destroy"/> has run.</summary>
        internal bool IsDestroyed => isDestroyed;

        /// <summary>Lays out the children again (a plain component has none to place).</summary>
        public virtual void UpdateLayout()
        {
        }

        /// <summary>The component's children that are components, in order.</summary>
        internal IEnumerable<ComponentBase> ChildComponents
        {
            get
            {
                foreach (View child in Children)
                {
                    if (child is ComponentBase component)
                    {
                        yield return component;
                    }
                }
            }
        }

        /// <summary>Called when the UI direction of the component changes: the layout is mirrored.</summary>
        internal virtual void UIDirectionChanged(object sender, DirectionChangedEventArgs e)
        {
            UpdateLayout();
        }

        /// <summary>Releases the component's children and takes it off its parent.</summary>
        internal virtual void Destroy()
        {
            if (isDestroyed)
            {
                return;
            }
            isDestroyed = true;
            foreach (ComponentBase child in new List<ComponentBase>(ChildComponents))
            {
                child.Destroy();
            }
            Unparent();
        }

        /// <summary>Whether the component's view is still there (not disposed).</summary>
        public bool HasBody() => !Disposed;

        /// <summary>Adds a view to the component.</summary>
        public void Attach(View view)
        {
            if (view != null)
            {
                Add(view);
            }
        }

        /// <summary>Takes a view added by <see cref="Attach(View)"/> off the component.</summary>
        public void Detach(View view)
        {
            if (view != null && view.GetParent() == this)
            {
                Remove(view);
            }
        }
    }
}
