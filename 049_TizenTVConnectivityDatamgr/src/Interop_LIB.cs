/*
 * Declares the native entry points of the connectivity data manager library and the Cdecl callback
 * shape it invokes on key changes.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Connectivity.Datamgr
{
    internal static class Interop_LIB
    {
        internal static class CDatamgr
        {
            /// <summary>
            /// Uses the Cdecl calling convention so the native library can call the delegate
            /// directly; the node is passed by reference and is laid out as the DataNode struct.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void key_callback(ref DataNode node, IntPtr user_data);

            private const string Library_bms = "libcapi-vd-connectivity-data-mgr-tv.so.0.0.1";
            [DllImport(Library_bms, EntryPoint = "conn_data_mgr_notify_key_changed", CallingConvention = CallingConvention.Cdecl)]
            public static extern void setKeyStatusChangedCallback(string in_key, key_callback cb, IntPtr user_data);
            [DllImport(Library_bms, EntryPoint = "conn_data_mgr_ignore_key_changed", CallingConvention = CallingConvention.Cdecl)]
            public static extern void unsetKeyStatusChangedCallback(string in_key, key_callback cb);

            /// <summary>
            /// The setters return an int status, which callers treat as success only when it is 0.
            /// </summary>
            [DllImport(Library_bms, EntryPoint = "conn_data_mgr_set_bool", CallingConvention = CallingConvention.Cdecl)]
            public static extern int setBool(string in_key, bool val);
            [DllImport(Library_bms, EntryPoint = "conn_data_mgr_set_int", CallingConvention = CallingConvention.Cdecl)]
            public static extern int setInt(string in_key, int val);
            [DllImport(Library_bms, EntryPoint = "conn_data_mgr_set_str", CallingConvention = CallingConvention.Cdecl)]
            public static extern int setString(string in_key, string val, int len );
            /// <summary>
            /// These getters write a 4-byte int through the supplied pointer, so the caller owns
            /// and frees the buffer.
            /// </summary>
            [DllImport(Library_bms, EntryPoint = "conn_data_mgr_get_bool", CallingConvention = CallingConvention.Cdecl)]
            public static extern int getBool(string in_key, IntPtr val);
            [DllImport(Library_bms, EntryPoint = "conn_data_mgr_get_int", CallingConvention = CallingConvention.Cdecl)]
            public static extern int getInt(string in_key, IntPtr val);
            [DllImport(Library_bms, EntryPoint = "conn_data_mgr_get_str", CallingConvention = CallingConvention.Cdecl)]
            public static extern string getString(string in_key);
        }
    }
}
