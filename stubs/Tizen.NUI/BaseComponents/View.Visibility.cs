// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's visibility change (Show/Hide of the view itself,
// Self; of a parent, Parent, to each view below it).
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        public class VisibilityChangedEventArgs : EventArgs
        {
            public View View { get; set; }
            public bool Visibility { get; set; }
            public VisibilityChangeType Type { get; set; }
        }

        public event EventHandler<VisibilityChangedEventArgs> VisibilityChanged;

        private void RaiseVisibilityChanged(bool shown, VisibilityChangeType type)
        {
            VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs { View = this, Visibility = shown, Type = type });
            foreach (View child in Children) child.RaiseVisibilityChanged(shown, VisibilityChangeType.Parent);
        }
    }
}
