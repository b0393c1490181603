// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's native object (its properties by index, see NativeStore),
// its selectors, state propagation and the members around them. Nothing is drawn.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Tizen.NUI.Binding;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        private IntPtr swigCPtr;

        /// <summary>A view over a native object made before it (e.g. by Interop.TextLabel.New).</summary>
        internal View(IntPtr cPtr, bool cMemoryOwn) : this()
        {
            NativeStore.Delete(SwigCPtr);
            swigCPtr = cPtr;
        }

        /// <summary>The view's native object.</summary>
        internal HandleRef SwigCPtr => new HandleRef(this, swigCPtr);

        internal static HandleRef getCPtr(View view) => view == null ? new HandleRef(null, IntPtr.Zero) : view.SwigCPtr;

        /// <summary>The indices of the view's own properties (numbers of this stand-in's own).</summary>
        public class Property
        {
            public static readonly int Transition = 1;
        }

        /// <summary>The value kept under the property index (an empty value when none was set).</summary>
        internal PropertyValue GetProperty(int index) => new PropertyValue(NativeStore.Get(SwigCPtr, index));

        /// <summary>Keeps the value (a property value's content, or the object itself) under the property index.</summary>
        public void SetProperty(int index, object value) => NativeStore.Set(SwigCPtr, index, value is PropertyValue property ? property.Value : value);

        /// <summary>Runs an action of the visual under the property index (none does anything here: nothing is loaded or played).</summary>
        internal void DoAction(int propertyIndex, int actionId, PropertyValue attributes)
        {
        }

        /// <summary>True while the view's native object is there (until it is disposed).</summary>
        public bool HasBody() => !disposed && swigCPtr != IntPtr.Zero;

        internal void NotifyPropertyChanged([CallerMemberName] string propertyName = "") => OnPropertyChanged(propertyName);

        /// <summary>The kept selector, else the property's value for every state.</summary>
        internal Selector<T> GetSelector<T>(TriggerableSelector<T> selector, BindableProperty property)
        {
            Selector<T> kept = selector?.Get();
            if (kept != null) return kept;
            object value = GetValue(property);
            return value == null ? null : new Selector<T>((T)value);
        }

        internal void SetVisible(bool visible)
        {
            if (visible) Show();
            else Hide();
        }

        /// <summary>True while the view is in a window's tree.</summary>
        public bool IsOnWindow => OwnerWindow != null;

        /// <summary>True while the view is shown (it, its parents and its window).</summary>
        public bool IsVisible() => IsShown();

        /// <summary>Whether the view hands its state (focused, pressed, ...) down to its children (kept).</summary>
        public bool EnablePropagateState { get; set; }

        /// <summary>The radius of each corner (kept; nothing is drawn).</summary>
        public Vector4 CornerRadius { get; set; } = new Vector4(0, 0, 0, 0);

        /// <summary>Whether touches, gestures, and gestures of the parent reach the view (kept).</summary>
        public bool DispatchTouchEvents { get; set; } = true;
        public bool DispatchGestureEvents { get; set; } = true;
        public bool DispatchParentGestureEvents { get; set; } = true;

        /// <summary>Whether the view gets a leave event when a touch leaves it (kept).</summary>
        public bool LeaveRequired { get; set; }

        /// <summary>The view's size as its content would have it: its own size here (nothing lays content out).</summary>
        public Vector3 NaturalSize => new Vector3(SizeWidth, SizeHeight, 0);

        /// <summary>The size the view has now (the size set: nothing animates it in between here).</summary>
        public Size2D CurrentSize => Size2D;

        /// <summary>The place the view has now (the place set).</summary>
        public Position CurrentPosition => Position;

        /// <summary>The space kept inside the view's edges (kept; nothing lays content out).</summary>
        public Extents Padding { get; set; }

        /// <summary>The smallest size the view may take (kept).</summary>
        public Size2D MinimumSize { get; set; }

        /// <summary>Whether the view keeps a touch that leaves it (kept).</summary>
        public bool GrabTouchAfterLeave { get; set; }

        /// <summary>Puts the view just below the target among their parent's children.</summary>
        public void LowerBelow(View target)
        {
            if (target == null || target.ParentContainer != ParentContainer || ParentContainer == null) return;
            var siblings = ParentContainer.ChildViews;
            siblings.Remove(this);
            siblings.Insert(siblings.IndexOf(target), this);
        }

        /// <summary>The height the view's content needs at the width: its own height here (nothing lays content out).</summary>
        public float GetHeightForWidth(float width) => SizeHeight;

        /// <summary>The view's top left corner in window coordinates.</summary>
        public Vector2 ScreenPosition
        {
            get
            {
                Position corner = WindowCorner();
                return new Vector2(corner.X, corner.Y);
            }
        }

        public float WorldPositionX => WindowCorner().X;
        public float WorldPositionY => WindowCorner().Y;

        /// <summary>The scale of the view times the scales of its parents.</summary>
        public Vector3 WorldScale
        {
            get
            {
                Vector3 scale = new Vector3(Scale.X, Scale.Y, Scale.Z);
                for (View parent = Parent; parent != null; parent = parent.Parent)
                {
                    scale = new Vector3(scale.X * parent.Scale.X, scale.Y * parent.Scale.Y, scale.Z * parent.Scale.Z);
                }
                return scale;
            }
        }

        /// <summary>The name of the view's type.</summary>
        public string GetTypeName() => GetType().Name;

        /// <summary>Lays the view out now (nothing to lay out here: sizes and places are as set).</summary>
        public void UpdateLayout()
        {
        }

        /// <summary>Puts the view just above the target among their parent's children.</summary>
        public void RaiseAbove(View target)
        {
            if (target == null || target.ParentContainer != ParentContainer || ParentContainer == null) return;
            var siblings = ParentContainer.ChildViews;
            siblings.Remove(this);
            siblings.Insert(siblings.IndexOf(target) + 1, this);
        }
    }
}
