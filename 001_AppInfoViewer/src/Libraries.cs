/*
 * Binds a native config lookup in a shared library through P/Invoke and defines a zero-based enum
 * of XF86 key names.
 */
using System.Runtime.InteropServices;

namespace AppInfoViewer
{
    internal static class Interop
    {
        internal static class Libraries
        {
            public const string WASDB = "/usr/lib/libwas_db_api.so";
        }

        internal static class WASDBAPI
        {
            /// <summary>
            /// Takes a key, hands back its value through the out parameter and returns the native
            /// int result.
            /// </summary>
            [DllImport(Interop.Libraries.WASDB, EntryPoint = "was_inner_config_db_api", CallingConvention = CallingConvention.Cdecl)]
            internal static extern int WASInnerGetConfigInfo(string strKey, out string strValue);
        }
    }

    public enum KeyName
    {
        /// <summary>
        /// Members count up from zero, so XF86AudioPause is 6.
        /// </summary>
        XF86Green = 0,
        XF86Red,
        XF86Yellow,
        XF86Blue,
        XF86AudioRecord,
        XF86FactoryMode,
        XF86AudioPause
    };
}
