// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view, kept in the window's tree with its name, place, size,
// colours and visibility; it takes the focus and the keys. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tizen.NUI.BaseComponents
{
    public partial class View : Container
    {
        private Size size = new Size(0, 0);
        private Position position = new Position(0, 0);
        private bool visibility = true;
        private static uint lastId;

        public View()
        {
            ID = ++lastId;
            swigCPtr = NativeStore.Create();
        }

        public enum FocusDirection
        {
            Left,
            Right,
            Up,
            Down,
        }

        /// <summary>A number of its own for each view.</summary>
        public uint ID { get; }

        public class KeyEventArgs : EventArgs
        {
            public Key Key { get; set; }
        }

        public event EventHandler FocusGained;
        public event EventHandler FocusLost;
        public event EventHandlerWithReturnType<object, KeyEventArgs, bool> KeyEvent;
        public event EventHandler Relayout;

        public string Name { get; set; } = "";

        public Size Size
        {
            get => new Size(size.Width, size.Height, size.Depth);
            set
            {
                Size newSize = value == null ? new Size(0, 0) : new Size(value.Width, value.Height, value.Depth);
                bool changed = newSize != size;
                size = newSize;
                if (changed) Relayout?.Invoke(this, EventArgs.Empty);
            }
        }

        public Size2D Size2D
        {
            get => Size;
            set => Size = value;
        }

        public float SizeWidth
        {
            get => size.Width;
            set => Size = new Size(value, size.Height, size.Depth);
        }

        public float SizeHeight
        {
            get => size.Height;
            set => Size = new Size(size.Width, value, size.Depth);
        }

        public Position Position
        {
            get => new Position(position.X, position.Y, position.Z);
            set => position = value == null ? new Position(0, 0) : new Position(value.X, value.Y, value.Z);
        }

        public Position2D Position2D
        {
            get => Position;
            set => Position = value;
        }

        public float PositionX
        {
            get => position.X;
            set => position = new Position(value, position.Y, position.Z);
        }

        public float PositionY
        {
            get => position.Y;
            set => position = new Position(position.X, value, position.Z);
        }

        /// <summary>The point of the parent the position is taken from (0..1 of its size); top left unless set.</summary>
        public Position ParentOrigin { get; set; } = Tizen.NUI.ParentOrigin.TopLeft;

        /// <summary>The point of this view that the position places, when PositionUsesPivotPoint (0..1 of its size).</summary>
        public Position PivotPoint { get; set; } = Tizen.NUI.PivotPoint.TopLeft;

        public bool PositionUsesPivotPoint { get; set; } = true;

        public Vector3 Scale { get; set; } = Vector3.One;

        public float ScaleX
        {
            get => Scale.X;
            set => Scale = new Vector3(value, Scale.Y, Scale.Z);
        }

        public float ScaleY
        {
            get => Scale.Y;
            set => Scale = new Vector3(Scale.X, value, Scale.Z);
        }

        public ClippingModeType ClippingMode { get; set; }
        public DrawModeType DrawMode { get; set; }
        public ResizePolicyType WidthResizePolicy { get; set; }
        public ResizePolicyType HeightResizePolicy { get; set; }

        /// <summary>The place among the parent's children, 0 the lowest.</summary>
        public int SiblingOrder
        {
            get => ParentContainer?.ChildViews.IndexOf(this) ?? 0;
            set => MoveInParent(value);
        }

        public Color Color { get; set; } = new Color(1, 1, 1, 1);
        public Color BackgroundColor { get; set; } = Color.Transparent;
        public float Opacity { get; set; } = 1;

        /// <summary>True while the view itself is shown (its parents may still hide it).</summary>
        public bool Visibility => visibility;

        public void Show() { visibility = true; RaiseVisibilityChanged(true, VisibilityChangeType.Self); }
        public void Hide() { visibility = false; RaiseVisibilityChanged(false, VisibilityChangeType.Self); }

        public bool Focusable { get; set; }

        public View LeftFocusableView { get; set; }
        public View RightFocusableView { get; set; }
        public View UpFocusableView { get; set; }
        public View DownFocusableView { get; set; }

        internal Container ParentContainer { get; set; }

        public View Parent => ParentContainer as View;

        public override Container GetParent() => ParentContainer;

        internal override Window OwnerWindow => ParentContainer?.OwnerWindow;

        public void Unparent() => ParentContainer?.Remove(this);

        public void RaiseToTop() => MoveInParent(int.MaxValue);
        public void LowerToBottom() => MoveInParent(0);

        /// <summary>Turns the view further by the angle about the axis (the turn kept; nothing is drawn).</summary>
        public void RotateBy(Degree angle, Vector3 axis) => Orientation = new Rotation(new Radian(Orientation.Angle.Value + new Radian(angle).Value), axis);

        public Rotation Orientation { get; set; } = new Rotation();

        private void MoveInParent(int index)
        {
            List<View> siblings = ParentContainer?.ChildViews;
            if (siblings == null) return;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }

        public bool HasFocus() => FocusManager.Instance.GetCurrentFocusView() == this;

        /// <summary>This view or the first one below it (depth first) with the name.</summary>
        public View FindChildByName(string childName)
        {
            if (Name == childName) return this;
            foreach (View child in ChildViews)
            {
                View found = child.FindChildByName(childName);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Shown: this view and every parent shown, on a shown window.</summary>
        internal bool IsShown()
        {
            for (View view = this; view != null; view = view.Parent)
            {
                if (!view.visibility || (view.ParentContainer is Layer layer && !layer.Visibility)) return false;
            }
            Window window = OwnerWindow;
            return window != null && window.IsVisible();
        }

        public virtual bool OnKey(Key key) => false;
        public virtual void OnFocusGained() { }
        public virtual void OnFocusLost() { }

        /// <summary>Hands the key to this view: its own OnKey, then its KeyEvent handlers; true when one consumed it.</summary>
        internal bool DispatchKey(Key key)
        {
            if (OnKey(key)) return true;
            if (KeyEvent == null) return false;
            var args = new KeyEventArgs { Key = key };
            foreach (EventHandlerWithReturnType<object, KeyEventArgs, bool> handler in KeyEvent.GetInvocationList())
            {
                if (handler(this, args)) return true;
            }
            return false;
        }

        internal void RaiseFocusGained()
        {
            OnFocusGained();
            FocusGained?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseFocusLost()
        {
            OnFocusLost();
            FocusLost?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Called when this view joined or left a parent: a focused view that left the window loses the focus.</summary>
        internal void NotifyWindowChanged()
        {
            View focused = FocusManager.Instance.GetCurrentFocusView();
            if (focused != null && focused.OwnerWindow == null) FocusManager.Instance.ClearFocus();
            RaiseWindowChange();
        }

        private bool onWindow;

        /// <summary>Raised when this view (or a parent of it) is added to a window.</summary>
        public event EventHandler AddedToWindow;

        /// <summary>Raised when this view (or a parent of it) leaves its window.</summary>
        public event EventHandler RemovedFromWindow;

        private void RaiseWindowChange()
        {
            bool now = OwnerWindow != null;
            if (now == onWindow) return;
            onWindow = now;
            if (now) AddedToWindow?.Invoke(this, EventArgs.Empty);
            else RemovedFromWindow?.Invoke(this, EventArgs.Empty);
            foreach (View child in Children.ToArray()) child.RaiseWindowChange();
        }

        /// <summary>The top left corner in window coordinates.</summary>
        internal Position WindowCorner()
        {
            View parent = Parent;
            Position corner = parent?.WindowCorner() ?? new Position(0, 0);
            Size parentSize = parent?.Size ?? new Size(0, 0);
            float x = corner.X + parentSize.Width * ParentOrigin.X + position.X;
            float y = corner.Y + parentSize.Height * ParentOrigin.Y + position.Y;
            if (PositionUsesPivotPoint)
            {
                x -= size.Width * PivotPoint.X;
                y -= size.Height * PivotPoint.Y;
            }
            return new Position(x, y);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed) return;
            if (type == DisposeTypes.Explicit) Unparent();
            ReleaseSwigCPtr(SwigCPtr);
            base.Dispose(type);
        }
    }
}
