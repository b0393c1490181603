/*
 * Declares three native functions from a shared system library for reading, setting and checking
 * input sources; each call returns an int from the native side.
 */
using Tizen.TV.System.Source.EPSystemAPIEnum;
using System.Runtime.InteropServices;

using static Interop.Libraries;

internal static class Interop
{
    internal static class Libraries
    {
        public const string EPSYSTEMAPI_SO = "/usr/lib/libep-system-api.so";
    }

    internal static class SourceAPIs
    {
        /// <summary>
        /// nSource is passed by reference so the native call can write the current source back into
        /// the caller's variable.
        /// </summary>
        [DllImport(EPSYSTEMAPI_SO, EntryPoint = "ep_source_get_source")]
        internal extern static int ep_source_get_source(ref int nSource, int nProfileType, int nCallerType);

        [DllImport(EPSYSTEMAPI_SO, EntryPoint = "ep_source_set_source")]
        internal extern static int ep_source_set_source(int nSource, int nProfileType, int nBannerType, int nCallerType, string strServiceId);

        [DllImport(EPSYSTEMAPI_SO, EntryPoint = "ep_source_check_source_existed")]
        internal extern static int ep_source_check_source_existed(int nSource);

    }
}
