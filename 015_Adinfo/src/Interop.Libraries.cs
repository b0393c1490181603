internal static partial class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// Absolute paths, so DllImport loads exactly these shared objects without a library
        /// search.
        /// </summary>
        public const string Adinfo = "/usr/lib/libadinfo.so";
        public const string Libc = "/usr/lib/libc.so.6";
        public const string Logger = "/usr/lib/libCLogger.so";
    }
}
