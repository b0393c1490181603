using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The layout policy structures the layouts hand over by pointer (margins, paddings, table layout and table item
    /// information): each a block of ints (margin and padding: left, right, top, bottom; table: columns, rows; table
    /// item: column, row, column span, row span) in unmanaged memory, zeroed when made, freed when destroyed.
    /// </summary>
    internal static class WrapNativePolicyManager
    {
        /// <summary>Nothing to load: the structures are allocated in the process's memory.</summary>
        internal static void Preload()
        {
        }

        private static IntPtr New(int count)
        {
            IntPtr ptr = Marshal.AllocHGlobal(count * sizeof(int));
            for (int i = 0; i < count; i++)
            {
                Marshal.WriteInt32(ptr, i * sizeof(int), 0);
            }
            return ptr;
        }

        private static void Destroy(IntPtr ptr)
        {
            if (ptr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        private static int Get(IntPtr ptr, int index)
        {
            return Marshal.ReadInt32(ptr, index * sizeof(int));
        }

        private static void Set(IntPtr ptr, int index, int value)
        {
            Marshal.WriteInt32(ptr, index * sizeof(int), value);
        }

        internal static IntPtr NewMargin() => New(4);

        internal static void DestroyMargin(IntPtr ptr) => Destroy(ptr);

        internal static int GetLeftMargin(IntPtr ptr) => Get(ptr, 0);

        internal static void SetLeftMargin(IntPtr ptr, int value) => Set(ptr, 0, value);

        internal static int GetRightMargin(IntPtr ptr) => Get(ptr, 1);

        internal static void SetRightMargin(IntPtr ptr, int value) => Set(ptr, 1, value);

        internal static int GetTopMargin(IntPtr ptr) => Get(ptr, 2);

        internal static void SetTopMargin(IntPtr ptr, int value) => Set(ptr, 2, value);

        internal static int GetBottomMargin(IntPtr ptr) => Get(ptr, 3);

        internal static void SetBottomMargin(IntPtr ptr, int value) => Set(ptr, 3, value);

        internal static IntPtr NewPadding() => New(4);

        internal static void DestroyPadding(IntPtr ptr) => Destroy(ptr);

        internal static int GetLeftPadding(IntPtr ptr) => Get(ptr, 0);

        internal static void SetLeftPadding(IntPtr ptr, int value) => Set(ptr, 0, value);

        internal static int GetRightPadding(IntPtr ptr) => Get(ptr, 1);

        internal static void SetRightPadding(IntPtr ptr, int value) => Set(ptr, 1, value);

        internal static int GetTopPadding(IntPtr ptr) => Get(ptr, 2);

        internal static void SetTopPadding(IntPtr ptr, int value) => Set(ptr, 2, value);

        internal static int GetBottomPadding(IntPtr ptr) => Get(ptr, 3);

        internal static void SetBottomPadding(IntPtr ptr, int value) => Set(ptr, 3, value);

        /// <summary>The padding on every side: the left one (all four are set together).</summary>
        internal static int GetAllPadding(IntPtr ptr) => Get(ptr, 0);

        internal static void SetAllPadding(IntPtr ptr, int value)
        {
            for (int i = 0; i < 4; i++)
            {
                Set(ptr, i, value);
            }
        }

        internal static IntPtr NewTableLayoutInfo() => New(2);

        internal static void DestroyTableLayoutInfo(IntPtr ptr) => Destroy(ptr);

        internal static int GetColumnCount(IntPtr ptr) => Get(ptr, 0);

        internal static void SetColumnCount(IntPtr ptr, int value) => Set(ptr, 0, value);

        internal static int GetRowCount(IntPtr ptr) => Get(ptr, 1);

        internal static void SetRowCount(IntPtr ptr, int value) => Set(ptr, 1, value);

        internal static IntPtr NewTableLayoutItemInfo() => New(4);

        internal static void DestroyTableLayoutItemInfo(IntPtr ptr) => Destroy(ptr);

        internal static int GetColumnIndex(IntPtr ptr) => Get(ptr, 0);

        internal static void SetColumnIndex(IntPtr ptr, int value) => Set(ptr, 0, value);

        internal static int GetRowIndex(IntPtr ptr) => Get(ptr, 1);

        internal static void SetRowIndex(IntPtr ptr, int value) => Set(ptr, 1, value);

        internal static int GetColumnSpan(IntPtr ptr) => Get(ptr, 2);

        internal static void SetColumnSpan(IntPtr ptr, int value) => Set(ptr, 2, value);

        internal static int GetRowSpan(IntPtr ptr) => Get(ptr, 3);

        internal static void SetRowSpan(IntPtr ptr, int value) => Set(ptr, 3, value);
    }
}
