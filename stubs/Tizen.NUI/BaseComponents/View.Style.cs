// Stand-in for the OS UI toolkit (Tizen.NUI): a view's style, visibility change and native object release.
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        /// <summary>The style a view starts with (a plain one here).</summary>
        protected virtual ViewStyle CreateViewStyle()
        {
            return new ViewStyle();
        }

        /// <summary>Releases the native object of the view.</summary>
        protected virtual void ReleaseSwigCPtr(global::System.Runtime.InteropServices.HandleRef swigCPtr)
        {
            NativeStore.Delete(swigCPtr);
        }
    }
}
