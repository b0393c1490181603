// Stand-in for the OS UI toolkit (Tizen.NUI): the key focus, the one view that gets the keys, moved by the arrow keys.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class FocusManager : BaseHandle
    {
        private static FocusManager instance;
        private View current;

        private FocusManager() { }

        public static FocusManager Instance => instance ??= new FocusManager();

        public class FocusChangedEventArgs : EventArgs
        {
            /// <summary>The view that had the focus.</summary>
            public View CurrentView { get; set; }

            /// <summary>The view that has it now.</summary>
            public View NextView { get; set; }
        }

        public event EventHandler<FocusChangedEventArgs> FocusChanged;

        public class PreFocusChangeEventArgs : EventArgs
        {
            public View CurrentView { get; set; }
            public View ProposedView { get; set; }
            public View.FocusDirection Direction { get; set; }
        }

        public class FocusGroupChangedEventArgs : EventArgs { }
        public class FocusedViewActivatedEventArgs : EventArgs { }

        /// <summary>An algorithm that picks the view an arrow moves the focus to.</summary>
        public interface ICustomFocusAlgorithm
        {
            View GetNextFocusableView(View current, View proposed, View.FocusDirection direction);
        }

        /// <summary>Raised before an arrow moves the focus; a handler answering a view sends the focus there.</summary>
        public event EventHandlerWithReturnType<object, PreFocusChangeEventArgs, View> PreFocusChange;

        /// <summary>Raised when the focus moves between focus groups; there are none here.</summary>
        public event EventHandler<FocusGroupChangedEventArgs> FocusGroupChanged;

        /// <summary>The view drawn over the focused one; kept.</summary>
        public View FocusIndicator { get; set; }

        private ICustomFocusAlgorithm customAlgorithm;

        /// <summary>The algorithm arrows move the focus by; null for the nearest view in the direction.</summary>
        public void SetCustomAlgorithm(ICustomFocusAlgorithm algorithm) => customAlgorithm = algorithm;

        public View GetCurrentFocusView() => current;

        /// <summary>Gives the focus to a focusable view on a window; false when it can't take it.</summary>
        public bool SetCurrentFocusView(View view)
        {
            if (view == null || !view.Focusable || view.OwnerWindow == null) return false;
            if (view == current) return true;
            ChangeFocus(view);
            return true;
        }

        public void ClearFocus()
        {
            if (current != null) ChangeFocus(null);
        }

        private void ChangeFocus(View next)
        {
            View previous = current;
            current = next;
            // As the toolkit's key focus manager: the old view's loss, the change, then the new view's gain, so a change
            // the new view makes when it gains the focus (a list handing it to its item) is told after this one.
            previous?.RaiseFocusLost();
            FocusChanged?.Invoke(this, new FocusChangedEventArgs { CurrentView = previous, NextView = next });
            next?.RaiseFocusGained();
        }

        /// <summary>
        /// An arrow key nothing consumed: the focus goes to the focused view's Left/Right/Up/DownFocusableView where it
        /// names one, else to the nearest focusable view shown on the focused one's layer in that direction (those in its
        /// row or column first, never one that holds it); the custom algorithm,
        /// then the PreFocusChange handlers, may pick another. Other keys do nothing.
        /// </summary>
        internal bool MoveFocus(string keyName)
        {
            if (current == null) return false;
            int dx = 0, dy = 0;
            View named;
            switch (keyName)
            {
                case "Left": dx = -1; named = current.LeftFocusableView; break;
                case "Right": dx = 1; named = current.RightFocusableView; break;
                case "Up": dy = -1; named = current.UpFocusableView; break;
                case "Down": dy = 1; named = current.DownFocusableView; break;
                default: return false;
            }
            View.FocusDirection direction = dx < 0 ? View.FocusDirection.Left : dx > 0 ? View.FocusDirection.Right : dy < 0 ? View.FocusDirection.Up : View.FocusDirection.Down;
            View proposed = named ?? Nearest(dx, dy);
            if (customAlgorithm != null) proposed = customAlgorithm.GetNextFocusableView(current, proposed, direction);
            if (PreFocusChange != null)
            {
                var args = new PreFocusChangeEventArgs { CurrentView = current, ProposedView = proposed, Direction = direction };
                foreach (EventHandlerWithReturnType<object, PreFocusChangeEventArgs, View> handler in PreFocusChange.GetInvocationList())
                {
                    View chosen = handler(this, args);
                    if (chosen != null) proposed = chosen;
                }
            }
            return proposed != null && SetCurrentFocusView(proposed);
        }

        /// <summary>The focusable view shown on the focused one's layer (a popup's layer keeps the focus) nearest to it in
        /// the direction (by the gap between their edges and the offset across; not one holding it), those in its row or
        /// column first; null when none.</summary>
        private View Nearest(int dx, int dy)
        {
            Window window = current.OwnerWindow;
            if (window == null) return null;
            (float x, float y) from = Center(current);
            Position fromCorner = current.WindowCorner();
            View best = null;
            bool bestInLine = false;
            float bestDistance = float.MaxValue;
            Container layer = current;
            while (layer is View held && held.ParentContainer != null) layer = held.ParentContainer;
            foreach (View view in FocusableViews((Layer)layer))
            {
                if (view == current || Holds(view, current)) continue;
                (float x, float y) to = Center(view);
                float ahead = dx != 0 ? (to.x - from.x) * dx : (to.y - from.y) * dy;
                if (ahead <= 0) continue;
                float aside = dx != 0 ? to.y - from.y : to.x - from.x;
                Position corner = view.WindowCorner();
                // Along the direction, the gap between the focused view's edge and the other's.
                float gap = dx > 0 ? corner.X - fromCorner.X - current.Size.Width : dx < 0 ? fromCorner.X - corner.X - view.Size.Width
                    : dy > 0 ? corner.Y - fromCorner.Y - current.Size.Height : fromCorner.Y - corner.Y - view.Size.Height;
                gap = Math.Max(0, gap);
                float distance = gap * gap + aside * aside;
                bool inLine = dx != 0
                    ? corner.Y < fromCorner.Y + current.Size.Height && fromCorner.Y < corner.Y + view.Size.Height
                    : corner.X < fromCorner.X + current.Size.Width && fromCorner.X < corner.X + view.Size.Width;
                if ((inLine && !bestInLine) || (inLine == bestInLine && distance < bestDistance))
                {
                    best = view;
                    bestInLine = inLine;
                    bestDistance = distance;
                }
            }
            return best;
        }

        private static bool Holds(View view, View descendant)
        {
            for (View parent = descendant.Parent; parent != null; parent = parent.Parent)
            {
                if (parent == view) return true;
            }
            return false;
        }

        private static (float, float) Center(View view)
        {
            Position corner = view.WindowCorner();
            Size size = view.Size;
            return (corner.X + size.Width / 2, corner.Y + size.Height / 2);
        }

        private static IEnumerable<View> FocusableViews(Layer layer)
        {
            var pending = new Stack<View>();
            if (layer.Visibility)
            {
                foreach (View child in layer.Children) pending.Push(child);
            }
            while (pending.Count > 0)
            {
                View view = pending.Pop();
                if (!view.Visibility) continue;
                if (view.Focusable) yield return view;
                foreach (View child in view.Children) pending.Push(child);
            }
        }
    }
}
