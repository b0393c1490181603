// Stand-in for the OS UI toolkit (Tizen.NUI): finds the managed handle that wraps a native object.
namespace Tizen.NUI
{
    internal static class Registry
    {
        /// <summary>The managed handle of the native object of the given handle: the view itself while it has its native object
        /// (each native object here has one managed view), null otherwise.</summary>
        public static BaseHandle GetManagedBaseHandleFromNativePtr(BaseHandle handle) =>
            handle is BaseComponents.View view && view.HasBody() ? view : null;
    }
}
