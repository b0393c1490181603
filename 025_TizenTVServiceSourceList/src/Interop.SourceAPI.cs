/*
 * Declares, for P/Invoke, the native source list functions that the SourceList class calls.
 * Strings cross as C strings, and sources are passed as integer types. Names and device types also
 * take an activity index.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.Service.SourceList;

namespace Interop
{
    /// <summary>
    /// The native source list behind <see cref="Tizen.TV.Service.SourceList.SourceList"/>.
    /// No file gives the library's name; this is the name the build gives its stand-in.
    /// </summary>
    internal static class SourceAPI
    {
        private const string Lib = "libsourcelist.so";

        [DllImport(Lib)]
        internal static extern string get_source_list();

        [DllImport(Lib)]
        internal static extern string get_usb_data(string uniqueKey);

        [DllImport(Lib)]
        internal static extern bool connect_source(int sourceType);

        [DllImport(Lib)]
        internal static extern bool connect_source_with_uniquekey(int sourceType, string uniqueKey);

        [DllImport(Lib)]
        internal static extern bool set_edit_name(int sourceType, string editName, int mbrActivityIndex);

        [DllImport(Lib)]
        internal static extern string get_edit_name(int sourceType, int mbrActivityIndex);

        [DllImport(Lib)]
        internal static extern bool set_device_type(int sourceType, int deviceType, int mbrActivityIndex);

        [DllImport(Lib)]
        internal static extern int get_device_type(int sourceType, int mbrActivityIndex);

        [DllImport(Lib)]
        internal static extern string get_source_osd_text(int sourceType);

        [DllImport(Lib)]
        internal static extern bool set_source_detetedname_and_devicetype(int sourceType, string detectedName, uint detectedDeviceType, int mbrActivityIndex);

        /// <summary>
        /// The native side keeps only a pointer to the delegate, so the managed delegate must stay
        /// referenced until unregister_sourcelist_changed_callback is called with the same
        /// userData.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void register_sourcelist_changed_callback(SourceListChanged callback, IntPtr userData);

        [DllImport(Lib)]
        internal static extern void unregister_sourcelist_changed_callback(IntPtr userData);
    }
}
