// Stand-in for the OS UI toolkit (Tizen.NUI): the native calls of the Actor layer, reading and writing the native object's properties.
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    internal static partial class Interop
    {
        internal static partial class Actor
        {
            public static void InternalSetPropertyInt(HandleRef actor, int index, int value) => NativeStore.Set(actor, index, value);
            public static void InternalSetPropertyFloat(HandleRef actor, int index, float value) => NativeStore.Set(actor, index, value);
            public static void InternalSetPropertyBool(HandleRef actor, int index, bool value) => NativeStore.Set(actor, index, value);
            public static void InternalSetPropertyString(HandleRef actor, int index, string value) => NativeStore.Set(actor, index, value);

            public static int InternalGetPropertyInt(HandleRef actor, int index) => new PropertyValue(NativeStore.Get(actor, index)).Get(out int value) ? value : 0;
            public static float InternalGetPropertyFloat(HandleRef actor, int index) => new PropertyValue(NativeStore.Get(actor, index)).Get(out float value) ? value : 0;
            public static bool InternalGetPropertyBool(HandleRef actor, int index) => NativeStore.Get(actor, index) is bool value && value;
            public static string InternalGetPropertyString(HandleRef actor, int index) => NativeStore.Get(actor, index)?.ToString() ?? "";

            /// <summary>Keeps the four values of the vector or colour the handle wraps.</summary>
            public static void InternalSetPropertyVector4(HandleRef actor, int index, HandleRef vector) => NativeStore.Set(actor, index, NativeStore.ReadVector4(vector));

            /// <summary>Writes the kept four values into the vector or colour the output handle wraps (left as it is when none was set).</summary>
            public static void InternalRetrievingPropertyVector4(HandleRef actor, int index, HandleRef output) => NativeStore.WriteVector4(NativeStore.Get(actor, index) as Vector4, output);
        }
    }
}
