/*
 * Keeps layout policy records (side values, table sizes and table item placement) as managed
 * objects reached through IntPtr values made from GCHandles. Each New allocates a handle that
 * keeps its record alive until the matching Destroy frees it, so every New must be paired with one
 * Destroy or the record is never collected. For a zero handle, or a handle to another record kind,
 * getters return 0 and setters do nothing, because Get casts with as.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The layout policy values handed around by pointer (margins, paddings, table layout and table item info): each
    /// "New" gives a handle to a new record, its getters and setters read and write it, "Destroy" frees it.
    /// </summary>
    /// <remarks>No file here names the native layout policy library behind these calls, so the records are kept in
    /// managed memory and the pointers are handles to them.</remarks>
    internal static class WrapNativePolicyManager
    {
        /// <summary>
        /// Margins and paddings share this record. SetAllPadding writes one value to All and to all
        /// four sides, but the single-side setters leave All alone. After SetAllPadding(p, 3) and
        /// then SetLeftPadding(p, 5), GetAllPadding reads 3 and GetLeftPadding reads 5.
        /// </summary>
        private sealed class Sides
        {
            internal int Left;
            internal int Right;
            internal int Top;
            internal int Bottom;
            internal int All;
        }

        private sealed class TableInfo
        {
            internal int ColumnCount;
            internal int RowCount;
        }

        /// <summary>
        /// Spans start at 1, so a new item covers one cell; indices start at 0.
        /// </summary>
        private sealed class TableItemInfo
        {
            internal int ColumnIndex;
            internal int RowIndex;
            internal int ColumnSpan = 1;
            internal int RowSpan = 1;
        }

        /// <summary>Readies the manager before the first layout (nothing to load for managed records).</summary>
        internal static void Preload()
        {
        }

        internal static IntPtr NewMargin() => New(new Sides());

        internal static void DestroyMargin(IntPtr ptr) => Destroy(ptr);

        internal static int GetLeftMargin(IntPtr ptr) => Get<Sides>(ptr)?.Left ?? 0;

        internal static void SetLeftMargin(IntPtr ptr, int value) => With<Sides>(ptr, s => s.Left = value);

        internal static int GetRightMargin(IntPtr ptr) => Get<Sides>(ptr)?.Right ?? 0;

        internal static void SetRightMargin(IntPtr ptr, int value) => With<Sides>(ptr, s => s.Right = value);

        internal static int GetTopMargin(IntPtr ptr) => Get<Sides>(ptr)?.Top ?? 0;

        internal static void SetTopMargin(IntPtr ptr, int value) => With<Sides>(ptr, s => s.Top = value);

        internal static int GetBottomMargin(IntPtr ptr) => Get<Sides>(ptr)?.Bottom ?? 0;

        internal static void SetBottomMargin(IntPtr ptr, int value) => With<Sides>(ptr, s => s.Bottom = value);

        internal static IntPtr NewPadding() => New(new Sides());

        internal static void DestroyPadding(IntPtr ptr) => Destroy(ptr);

        internal static int GetLeftPadding(IntPtr ptr) => Get<Sides>(ptr)?.Left ?? 0;

        internal static void SetLeftPadding(IntPtr ptr, int value) => With<Sides>(ptr, s => s.Left = value);

        internal static int GetRightPadding(IntPtr ptr) => Get<Sides>(ptr)?.Right ?? 0;

        internal static void SetRightPadding(IntPtr ptr, int value) => With<Sides>(ptr, s => s.Right = value);

        internal static int GetTopPadding(IntPtr ptr) => Get<Sides>(ptr)?.Top ?? 0;

        internal static void SetTopPadding(IntPtr ptr, int value) => With<Sides>(ptr, s => s.Top = value);

        internal static int GetBottomPadding(IntPtr ptr) => Get<Sides>(ptr)?.Bottom ?? 0;

        internal static void SetBottomPadding(IntPtr ptr, int value) => With<Sides>(ptr, s => s.Bottom = value);

        /// <summary>The padding last given to all four sides at once.</summary>
        internal static int GetAllPadding(IntPtr ptr) => Get<Sides>(ptr)?.All ?? 0;

        /// <summary>Gives all four sides one padding.</summary>
        internal static void SetAllPadding(IntPtr ptr, int value) => With<Sides>(ptr, s => s.All = s.Left = s.Right = s.Top = s.Bottom = value);

        internal static IntPtr NewTableLayoutInfo() => New(new TableInfo());

        internal static void DestroyTableLayoutInfo(IntPtr ptr) => Destroy(ptr);

        internal static int GetColumnCount(IntPtr ptr) => Get<TableInfo>(ptr)?.ColumnCount ?? 0;

        internal static void SetColumnCount(IntPtr ptr, int value) => With<TableInfo>(ptr, t => t.ColumnCount = value);

        internal static int GetRowCount(IntPtr ptr) => Get<TableInfo>(ptr)?.RowCount ?? 0;

        internal static void SetRowCount(IntPtr ptr, int value) => With<TableInfo>(ptr, t => t.RowCount = value);

        internal static IntPtr NewTableLayoutItemInfo() => New(new TableItemInfo());

        internal static void DestroyTableLayoutItemInfo(IntPtr ptr) => Destroy(ptr);

        internal static int GetColumnIndex(IntPtr ptr) => Get<TableItemInfo>(ptr)?.ColumnIndex ?? 0;

        internal static void SetColumnIndex(IntPtr ptr, int value) => With<TableItemInfo>(ptr, t => t.ColumnIndex = value);

        internal static int GetRowIndex(IntPtr ptr) => Get<TableItemInfo>(ptr)?.RowIndex ?? 0;

        internal static void SetRowIndex(IntPtr ptr, int value) => With<TableItemInfo>(ptr, t => t.RowIndex = value);

        /// <summary>
        /// A zero or wrong-kind handle reads 0 here, not the record's starting span of 1.
        /// </summary>
        internal static int GetColumnSpan(IntPtr ptr) => Get<TableItemInfo>(ptr)?.ColumnSpan ?? 0;

        internal static void SetColumnSpan(IntPtr ptr, int value) => With<TableItemInfo>(ptr, t => t.ColumnSpan = value);

        internal static int GetRowSpan(IntPtr ptr) => Get<TableItemInfo>(ptr)?.RowSpan ?? 0;

        internal static void SetRowSpan(IntPtr ptr, int value) => With<TableItemInfo>(ptr, t => t.RowSpan = value);

        /// <summary>
        /// The returned pointer is the handle itself, not the record's address. It has meaning only
        /// to GCHandle.FromIntPtr, which is how Get and Destroy use it.
        /// </summary>
        private static IntPtr New(object record)
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(record));
        }

        /// <summary>
        /// Zero is ignored. Otherwise the handle is rebuilt from the pointer and freed if it is
        /// still allocated, after which the record can be collected.
        /// </summary>
        private static void Destroy(IntPtr ptr)
        {
            if (ptr != IntPtr.Zero)
            {
                GCHandle handle = GCHandle.FromIntPtr(ptr);
                if (handle.IsAllocated)
                {
                    handle.Free();
                }
            }
        }

        /// <summary>
        /// Resolves the handle to its record. as T yields null when the record is of another class,
        /// for example a TableInfo handle passed to GetLeftMargin, and the getters turn that null
        /// into 0.
        /// </summary>
        private static T Get<T>(IntPtr ptr) where T : class
        {
            return ptr == IntPtr.Zero ? null : GCHandle.FromIntPtr(ptr).Target as T;
        }

        /// <summary>
        /// Runs the change only when the handle resolves to a T, so a zero or mismatched handle
        /// turns a setter into a no-op.
        /// </summary>
        private static void With<T>(IntPtr ptr, Action<T> change) where T : class
        {
            T record = Get<T>(ptr);
            if (record != null)
            {
                change(record);
            }
        }
    }
}
