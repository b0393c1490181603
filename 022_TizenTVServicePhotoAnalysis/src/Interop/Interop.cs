/*
 * Declares the P/Invoke bindings that let the managed service call native image libraries under
 * /usr/lib: photo analysis and auto layout, cartoon transfer, color transfer and style transfer.
 * Each nested static class groups the extern functions of one library. The public wrapper classes
 * in the service namespace call these functions only after a privilege check. Structs passed by
 * ref travel as pointers, so the native side fills output structs in place. Arrays and strings are
 * marshaled fresh on every call, and this file keeps no state of its own.
 */
using System.Runtime.InteropServices;


namespace Tizen.TV.Service.PhotoAnalysis.Interop
{
    /// <summary>
    /// This class only contains the nested binding classes: its instance constructor does nothing,
    /// and every nested class is static.
    /// </summary>
    internal class Interop
    {
        public Interop()
        {
        }

        /// <summary>
        /// AutoLayout_Run reads the InputImageList through a pointer and writes its answer into
        /// out_result. Both structs embed fixed arrays of 15 entries, so their arrays must be
        /// allocated at that length before the call. is_shuffle crosses as a 32-bit int, not a
        /// bool.
        /// </summary>
        public static class AutoLayoutApi
        {
            /// <summary>
            /// <para>Function to Run for the Auto Layout.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/liblib-photo-analysis.so", EntryPoint = "AutoLayout_Run", CallingConvention = CallingConvention.Cdecl)]
            public static extern void Run(ref InputImageList in_imageList, int is_shuffle, ref ResultLayout out_result);
        }

        public static class CartoonTransferApi
        {
            /// <summary>
            /// Strings are marshaled as null-terminated byte strings, and the int result is
            /// returned unchanged to the CartoonTransfer wrapper. These entries set no
            /// CallingConvention, so the runtime's default for the platform applies.
            /// </summary>
            [DllImport("/usr/lib/libcartoon_transfer.so", EntryPoint = "CartoonTransferRun")]
            public static extern int CartoonTransferRun([MarshalAs(UnmanagedType.LPStr)]string imgSrcPath, [MarshalAs(UnmanagedType.LPStr)]string imgCartoonPath, CartoonTransferType cartoonType, int faceSize,
                                                  [MarshalAs(UnmanagedType.LPStr)]string cartoonParamPath, [MarshalAs(UnmanagedType.LPStr)]string cartoonBinPath, [MarshalAs(UnmanagedType.LPStr)]string segParamPath, [MarshalAs(UnmanagedType.LPStr)]string segBinPath);
            /// <summary>
            /// Unlike CartoonTransferRun, this function takes the paths, sizes and face size packed
            /// into one ImageInfo passed by pointer. Any fields the native code writes are visible
            /// to the caller after return.
            /// </summary>
            [DllImport("/usr/lib/libcartoon_transfer.so", EntryPoint = "CartoonTransferRun2")]
            public static extern int CartoonTransferRun2(ref ImageInfo imageInfo, CartoonTransferType cartoonType, [MarshalAs(UnmanagedType.LPStr)]string cartoonParamPath, [MarshalAs(UnmanagedType.LPStr)]string cartoonBinPath, [MarshalAs(UnmanagedType.LPStr)]string segParamPath, [MarshalAs(UnmanagedType.LPStr)]string segBinPath);
            [DllImport("/usr/lib/libcartoon_transfer.so", EntryPoint = "CartoonTransferStop")]
            public static extern void CartoonTransferStop();
            [DllImport("/usr/lib/libcartoon_transfer.so", EntryPoint = "CartoonTransferClearCache")]
            public static extern void CartoonTransferClearCache();

        }
        public static class ObjectSegmentApi
        {
            [DllImport("/usr/lib/libcartoon_transfer.so", EntryPoint = "CartoonTransferRun", CallingConvention = CallingConvention.Cdecl)]
            public static extern void InitSegment([MarshalAs(UnmanagedType.LPStr)]string imgSrcPath, [MarshalAs(UnmanagedType.LPStr)]string imgCartoonPath, CartoonTransferType cartoonType, int faceSize,
                                                  [MarshalAs(UnmanagedType.LPStr)]string cartoonParamPath, [MarshalAs(UnmanagedType.LPStr)]string cartoonBinPath, [MarshalAs(UnmanagedType.LPStr)]string segParamPath, [MarshalAs(UnmanagedType.LPStr)]string segBinPath);
            [DllImport("/usr/lib/libcartoon_transfer.so", EntryPoint = "CartoonTransferStop", CallingConvention = CallingConvention.Cdecl)]
            public static extern void RunSegment();
            [DllImport("/usr/lib/libcartoon_transfer.so", EntryPoint = "CartoonTransferClearCache", CallingConvention = CallingConvention.Cdecl)]
            public static extern void DeInitSegment();

        }

        /// <summary>
        /// String parameters here have no MarshalAs, so the runtime's default string marshaling
        /// applies. generateOutput passes outputPath as an array of string pointers with no length
        /// argument. setInputImage is the only function in this group that returns a status.
        /// </summary>
        public static class ColorTransferApi
        {
            /// <summary>
            /// <para>Load Model For Color Transfer.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libcolor_transfer.so", EntryPoint = "loadModel", CallingConvention = CallingConvention.Cdecl)]
            public static extern void loadModel(string bin, string proto);
            /// <summary>
            /// <para>Generate Output For Color Transfer.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libcolor_transfer.so", EntryPoint = "generateOutput", CallingConvention = CallingConvention.Cdecl)]
            public static extern void generateOutput(string inputPath, string[] outputPath);
            /// <summary>
            /// <para>Color init.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libcolor_transfer.so", EntryPoint = "color_init", CallingConvention = CallingConvention.Cdecl)]
            public static extern void color_init();
            /// <summary>
            /// <para>Color Finish.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libcolor_transfer.so", EntryPoint = "color_finish", CallingConvention = CallingConvention.Cdecl)]
            public static extern void color_finish();
            /// <summary>
            /// <para>Set Input Image.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libcolor_transfer.so", EntryPoint = "setInputImage", CallingConvention = CallingConvention.Cdecl)]
            public static extern int setInputImage(string inputPath);
            /// <summary>
            /// <para>Finish Input Image.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libcolor_transfer.so", EntryPoint = "finishInputImage", CallingConvention = CallingConvention.Cdecl)]
            public static extern void finishInputImage();
            /// <summary>
            /// <para>Generate Output Image according to the bin file.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libcolor_transfer.so", EntryPoint = "getSpecificOutput", CallingConvention = CallingConvention.Cdecl)]
            public static extern void getSpecificOutput(string bin, string outputPath);
            /// <summary>
            /// <para>Stop Transfer.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libcolor_transfer.so", EntryPoint = "stopTransfer", CallingConvention = CallingConvention.Cdecl)]
            public static extern void stopTransfer();
        }
        /// <summary>
        /// Run passes the image paths as an array of string pointers and in_photoTemplate as a
        /// contiguous array of four-int PhotoRect structs. Neither array carries its length, so cnt
        /// and the array sizes must match what the native code reads. crop_list is filled in place.
        /// </summary>
        public static class PhotoAnalysisApi
        {
            /// <summary>
            /// <para>Function to Init of Photo Analysis.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/liblib-photo-analysis.so", EntryPoint = "PhotoAnalysis_Init", CallingConvention = CallingConvention.Cdecl)]
            public static extern void Init();

            /// <summary>
            /// <para>Function to Run for the Photo Analysis.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/liblib-photo-analysis.so", EntryPoint = "PhotoAnalysis_Run", CallingConvention = CallingConvention.Cdecl)]
            public static extern void Run(string[] in_imageList, PhotoRect[] in_photoTemplate, ref TypeResultInfo crop_list, int cnt);
        }

        /// <summary>
        /// style_transfer_run takes the style as a plain int, so a STYLE_TYPE value must be cast
        /// before the call. Its int result passes through StyleTransfer unchanged.
        /// </summary>
        public static class StyleTransferApi
        {
            /// <summary>
            /// <para>Function to Run the Style Transfer Analysis.</para>
            /// <returns> - </returns>
            /// </summary>
            [DllImport("/usr/lib/libstyle_transfer.so", EntryPoint = "style_transfer_run", CallingConvention = CallingConvention.Cdecl)]
            public static extern int style_transfer_run(string input, string output, string modelPath, int style);

            /// <summary>
            /// Members are numbered from 0 in declaration order, so STYLE_03 is 0 and
            /// STYLE_WOMAN_WITH_HAT is 5.
            /// </summary>
            public enum STYLE_TYPE
            {
                STYLE_03,
                STYLE_GOTHIC,
                STYLE_LINE,
                STYLE_SUMMER,
                STYLE_THE_SIESTA,
                STYLE_WOMAN_WITH_HAT,
                /// <summary>
                /// STYLE_MAX is 6, one past the last style, which equals the count of styles
                /// declared before it.
                /// </summary>
                STYLE_MAX,
            }
        }
    }
}
