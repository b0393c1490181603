// Stand-in for the OS UI toolkit (Tizen.NUI): the native calls of the ImageView layer: a new native image view (its url kept,
// nothing loaded), its property indices and the reload action (numbers of this stand-in's own).
using System;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    internal static partial class Interop
    {
        internal static partial class ImageView
        {
            public static IntPtr ImageView_New__SWIG_0() => NativeStore.Create();

            /// <summary>A new native image view showing the url (kept as its image map's url).</summary>
            public static IntPtr New(string url)
            {
                IntPtr ptr = NativeStore.Create();
                var map = new PropertyMap();
                map.Add(NDalic.ImageVisualUrl, new PropertyValue(url));
                NativeStore.Set(new HandleRef(null, ptr), ImageGet(), map);
                return ptr;
            }

            public static void DeleteImageView(HandleRef imageView) => NativeStore.Delete(imageView);

            public static int ImageGet() => 2001;
            public static int PreMultipliedAlphaGet() => 2002;
            public static int PixelAreaGet() => 2003;
            public static int PlaceHolderImageGet() => 2004;
            public static int TransitionEffectGet() => 2005;

            public static int ImageVisualActionReloadGet() => 1;
        }
    }
}
