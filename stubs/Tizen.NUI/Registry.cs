// Stand-in for the OS UI toolkit (Tizen.NUI): finds the managed handle that wraps a native object.
namespace Tizen.NUI
{
    internal static class Registry
    {
        /// <summary>The managed handle recorded for the native object of the given handle (null when none).</summary>
        public static BaseHandle GetManagedBaseHandleFromNativePtr(BaseHandle handle) =>
            handle is BaseComponents.View view ? NativeStore.Owner(view.SwigCPtr.Handle) : null;
    }
}
