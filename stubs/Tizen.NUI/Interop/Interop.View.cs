// Stand-in for the OS UI toolkit (Tizen.NUI): the native calls of the View layer: the resource state of a visual (ready once
// an image is set; nothing is loaded), the resource-ready signal and a visual's property updates.
using System;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    internal static partial class Interop
    {
        internal static partial class View
        {
            /// <summary>0 while the visual has no image, 1 (ready) once one is set.</summary>
            public static int GetVisualResourceStatus(HandleRef view, int visualIndex) => NativeStore.Get(view, visualIndex) != null ? 1 : 0;

            public static IntPtr ResourceReadySignal(HandleRef view) => NativeSignal.Of(view, "ResourceReady");

            /// <summary>Keeps the vector under the property key in the visual's map.</summary>
            public static void InternalUpdateVisualPropertyVector4(HandleRef view, int visualIndex, int visualPropertyIndex, HandleRef vector)
            {
                var map = NativeStore.Get(view, visualIndex) as PropertyMap ?? new PropertyMap();
                map.Add(visualPropertyIndex, new PropertyValue(NativeStore.ReadVector4(vector)));
                NativeStore.Set(view, visualIndex, map);
            }
        }
    }
}
