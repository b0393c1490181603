using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class Libc
    {
        /// <summary>
        /// freeing data is allocated from libc.so
        /// </summary>
        /// <param name="ptr"> Pointer to the memory to be deallocated.</param>
        [DllImport(Libraries.Libc, EntryPoint = "free", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int Free(IntPtr ptr); // int is realy void *ptr;
    }
}
