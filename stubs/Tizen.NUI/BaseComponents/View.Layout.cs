// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's layout specification and direction (kept; nothing lays
// views out here, so the direction never changes by itself).
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The width asked of the layout: pixels or a LayoutParamPolicies value (kept).</summary>
        public int WidthSpecification { get; set; }

        /// <summary>The height asked of the layout: pixels or a LayoutParamPolicies value (kept).</summary>
        public int HeightSpecification { get; set; }

        public class LayoutDirectionChangedEventArgs : EventArgs
        {
        }

        /// <summary>Raised when the view's layout direction changes (never here).</summary>
        public event EventHandler<LayoutDirectionChangedEventArgs> LayoutDirectionChanged;
    }
}
