/*
 * Mirrors the native node passed to change callbacks and reads its key name, type tag and typed
 * value. Each typed getter throws if the node's type tag does not match, so a value is never read
 * through the wrong member of the overlapping union.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Connectivity.Datamgr
{
    /* Define the data structure */

    [StructLayout(LayoutKind.Sequential)]
    internal struct DataNode
    {
        /// <summary>
        /// The native layout: the key name pointer, the type, then the value union at the next
        /// 8-byte boundary (offset 8 with 4-byte pointers, 16 with 8-byte pointers).
        /// </summary>
        public IntPtr keyname;

        public DataType type;

        public DataValue value;
    }

    /// <summary>
    /// All four members share offset 0, so the union is as large as its widest member, the 8-byte
    /// double, and writing one member overwrites the others.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct DataValue
    {
        [FieldOffset(0)]
        public int intValue;

        [FieldOffset(0)]
        public int boolValue;

        [FieldOffset(0)]
        public double dblValue;

        [FieldOffset(0)]
        public IntPtr strValue;
    }

    /// <summary>
    /// These numeric values must match the type tags written by the native library, because a
    /// node's tag is compared against them directly.
    /// </summary>
    internal enum DataType
    {
        None = 0
        ,String = 40
        ,Int = 41
        ,Double = 42
        ,Bool = 43
        ,Dir =44
    }

    internal static class DataNodeHelper
    {
        internal static string KeynodeGetName(DataNode keynode)
        {
            // Converts a NUL-terminated ANSI string from the node's pointer into a managed copy.
            return Marshal.PtrToStringAnsi(keynode.keyname);
        }

        internal static DataType KeynodeGetType(DataNode keynode)
        {
            return keynode.type;
        }

        internal static int KeynodeGetInt(DataNode keynode)
        {
            if (keynode.type != DataType.Int)
            {
                throw new global::System.Exception("Data type is not Int");
            }

            return keynode.value.intValue;
        }

        internal static string KeynodeGetStr(DataNode keynode)
        {
            if (keynode.type != DataType.String)
            {
                throw new global::System.Exception("Data type is not String");
            }
            // The string is copied out of native memory, so the result remains usable after the
            // callback returns.
            return Marshal.PtrToStringAnsi(keynode.value.strValue);
        }

        internal static double KeynodeGetDbl(DataNode keynode)
        {
            if (keynode.type != DataType.Double)
            {
                throw new global::System.Exception("Data type is not Double");
            }
            return keynode.value.dblValue;
        }

        internal static int KeynodeGetBool(DataNode keynode)
        {
            if (keynode.type != DataType.Bool)
            {
                throw new global::System.Exception("Data type is not Bool");
            }

            return keynode.value.boolValue;
        }
    }
}
