// Stand-in for the OS UI toolkit (Tizen.NUI): a view's style, visibility change and native handle release.
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        public class VisibilityChangedEventArgs : EventArgs
        {
            public bool Visibility { get; set; }
        }

        /// <summary>The style a view starts with (a plain one here).</summary>
        protected virtual ViewStyle CreateViewStyle()
        {
            return new ViewStyle();
        }

        /// <summary>Releases the native handle of the view (there is none here).</summary>
        protected virtual void ReleaseSwigCPtr(global::System.Runtime.InteropServices.HandleRef swigCPtr)
        {
        }
    }
}
