/*
 * Declares the value types and enum that are copied field by field into and out of the native
 * photo analysis and cartoon transfer libraries. Fixed-size inline arrays and strings keep every
 * struct at a constant size.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Tizen.TV.Service.PhotoAnalysis
{
    public struct ImagePath
    {
        /// <summary>
        /// ByValTStr embeds a 256-character buffer that includes the terminator, so at most 255
        /// characters survive and longer paths are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Str;
    }
    [Description("@So : liblib-photo-analysis.so@Function : get_size_of_inputImageList")]
    public struct InputImageList
    {
        public int Cnt;
        /// <summary>
        /// ByValArray marshaling expects 15 elements; an array shorter than that throws, so
        /// allocate new ImagePath[15] even when Cnt is smaller.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public ImagePath[] Path;
        public int ScreenWidth;
        public int ScreenHeight;
    };

    [Description("@So : liblib-photo-analysis.so@Function : get_size_of_PhotoRect")]
    public struct PhotoRect
    {
        public int Sx;
        public int Sy;
        public int Width;
        public int Height;
    };

    public struct ImagePos
    {
        public float StartX;
        public float StartY;
        public float EndX;
        public float EndY;
    };

    [Description("@So : liblib-photo-analysis.so@Function : get_size_of_ResultLayout")]
    public struct ResultLayout
    {
        public int Cnt;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public ImagePath[] Path;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public ImagePos[] Pos;
    }

    [Description("@So : liblib-photo-analysis.so@Function : get_size_of_typeResultInfo")]
    public struct TypeResultInfo
    {
        /// <summary>
        /// The five arrays are parallel: index i of Order, Sx, Sy, Width and Height together
        /// describe one entry, with room for 8 entries.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Order;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Sx;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Sy;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Width;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] Height;
    };

    /// <summary>
    /// The position and size fields are ints, and the two paths use the same 256-character inline
    /// buffers as ImagePath.
    /// </summary>
    [Description("@So : libcartoon_transfer.so@Function : get_size_of_ImageInfor")]
    public struct ImageInfo
    {
        public int size_w;
        public int size_h;
        public int img_x;
        public int img_y;
        public int img_w;
        public int img_h;
        public int face_size;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string input_path;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string output_path;
        /// <summary>
        /// Formats every field on one line for logging, for example
        /// "in:a.jpg,out:b.jpg,w:1920,h:1080,img_x:0,...".
        /// </summary>
        public override string ToString()
        {
            return String.Format("in:{0},out:{1},w:{2},h:{3},img_x:{4},img_y:{5},img_w:{6},img_h:{7},face_size:{8}", input_path, output_path, size_w, size_h, img_x, img_y, img_w, img_h, face_size);
        }
    };

    /// <summary>
    /// Values are 0, 1 and 2 in declaration order and cross to native code as 32-bit ints.
    /// </summary>
    public enum CartoonTransferType
    {
        CARTOON_TRANSFER_ALL,
        CARTOON_TRANSFER_HUMAN,
        CARTOON_TRANSFER_BACKGROUND
    };
}
