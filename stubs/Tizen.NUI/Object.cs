// Stand-in for the OS UI toolkit (Tizen.NUI): reads and writes a native object's properties by index (see NativeStore).
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    internal static class Object
    {
        /// <summary>The value kept under the index (an empty value when none was set).</summary>
        public static PropertyValue GetProperty(HandleRef handle, int index) => new PropertyValue(NativeStore.Get(handle, index));

        public static void SetProperty(HandleRef handle, int index, PropertyValue value) => NativeStore.Set(handle, index, value?.Value);

        public static void InternalSetPropertyString(HandleRef handle, int index, string value) => Interop.Actor.InternalSetPropertyString(handle, index, value);
        public static string InternalGetPropertyString(HandleRef handle, int index) => Interop.Actor.InternalGetPropertyString(handle, index);
        public static void InternalSetPropertyBool(HandleRef handle, int index, bool value) => Interop.Actor.InternalSetPropertyBool(handle, index, value);
        public static bool InternalGetPropertyBool(HandleRef handle, int index) => Interop.Actor.InternalGetPropertyBool(handle, index);
    }
}
