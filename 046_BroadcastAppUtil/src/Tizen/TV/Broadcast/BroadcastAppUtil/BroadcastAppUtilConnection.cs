/*
 * A thin marshalling layer between the managed broadcast utilities and the native
 * broadcastapp-util-core library. Each public method turns a TvMode into its antenna and service
 * mode integers, calls one native entry point, and returns a native handle or a managed value.
 * Handles created here belong to the caller, which in this code is CCNavigationModeInfo, and are
 * released through MemoryFree. Strings from native calls are copied into managed strings and then
 * released at once through CFreeCPtr. The class holds no state, so a new instance can be made for
 * each call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.BroadcastAppUtil.Library;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.BroadcastAppUtil
{
    internal class BroadcastAppUtilConnection
    {
        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CCNavigationModeInfo_e_ull_e")]
        extern static IntPtr CCNavigationModeInfo_e_ull_e(Category eModeIn, ulong nParamIn, SortMode eSortIn);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CCNavigationModeInfo_E_cptrptr_i_E")]
        extern static IntPtr CCNavigationModeInfo_E_cptrptr_i_E(Category eModeIn, string[] listParamIn, int len, SortMode eSortIn);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CSetCurrentCategory")]
        extern static bool CSetCurrentCategory(int antennaMode, int serviceMode, IntPtr curCategory);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CGetCurrentCategory")]
        extern static IntPtr CGetCurrentCategory(int antennaMode, int serviceMode);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CGetCategory")]
        extern static Category CGetCategory(IntPtr Navi);

        /// <summary>
        /// Releases navigation-info handles; strings from the native string getters are released
        /// with CFreeCPtr instead, and this class never mixes the two.
        /// </summary>
        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CMemoryFree")]
        extern static void CMemoryFree(IntPtr ptr);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CFreeCPtr")]
        extern static void CFreeCPtr(IntPtr ptr);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CGetChannelTypeString")]
        extern static IntPtr CGetChannelTypeString(int antennaMode, int serviceMode, int chType);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CGetGenreCategories")]
        extern static IntPtr CGetGenreCategories(int antennaMode, int serviceMode);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CGetVirtualChannelsGenre")]
        extern static IntPtr CGetVirtualChannelsGenre(int antennaMode, int serviceMode);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CGetGenreId")]
        extern static ulong CGetGenreId(IntPtr Navi);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CIsVirtualChannelGenre")]
        extern static bool CIsVirtualChannelGenre(IntPtr Navi);

        [DllImport(Library.Library.BroadcastappUtilLibFile, EntryPoint="CCNavigationModeInfo_e_ull_e_b")]
        extern static IntPtr CCNavigationModeInfo_e_ull_e_b(Category eModeIn, ulong nParamIn, SortMode eSortIn, bool isVirtChGenre);

        public BroadcastAppUtilConnection()
        {
        }

        public IntPtr CreateCCNavigationModeInfo(Category eModeIn, ulong nParamIn, SortMode eSortIn)
        {
            return CCNavigationModeInfo_e_ull_e(eModeIn, nParamIn, eSortIn);
        }
        public IntPtr CreateCCNavigationModeInfo(Category eModeIn, List<string> listParamIn, SortMode eSortIn)
        {
            // A null list throws NullReferenceException here. The array and its count are passed
            // separately, so the native side gets the length explicitly.
            string[] paramArray = listParamIn.ToArray();
            int count = listParamIn.Count;

            return CCNavigationModeInfo_E_cptrptr_i_E(eModeIn, paramArray, count, eSortIn);
        }
        public bool SetCurrentCategory(TvMode mode, CCNavigationModeInfo nav)
        {
            // Only the handle is passed, so nav keeps ownership and its finalizer stays
            // responsible for freeing it.
            return CSetCurrentCategory((int)mode.antennaMode, (int)mode.serviceMode, nav.getNative());
        }
        public bool GetCurrentCategory(TvMode mode, ref IntPtr ptr)
        {
            // The handle is written to ptr even when it is IntPtr.Zero; the return value only
            // reports whether it is non-zero.
            ptr = CGetCurrentCategory((int)mode.antennaMode, (int)mode.serviceMode);

            return (ptr != IntPtr.Zero);
        }
        public Category getCategory(IntPtr ptr)
        {
            return CGetCategory(ptr);
        }

        public void MemoryFree(IntPtr ptr)
        {
            CMemoryFree(ptr);
        }

        public string GetChannelTypeString(TvMode mode, int chType)
        {
            IntPtr ptr = CGetChannelTypeString((int)mode.antennaMode, (int)mode.serviceMode, chType);
            // The text is copied into a managed string before CFreeCPtr releases the native
            // buffer, so these two steps must stay in this order.
            string type = Marshal.PtrToStringAnsi(ptr);
            CFreeCPtr(ptr);
            return type;
        }

        public string GetGenreCategories(TvMode mode)
        {
            IntPtr ptr = CGetGenreCategories((int)mode.antennaMode, (int)mode.serviceMode);
            // Returns JSON array text that CCCategoryUtil parses into navigation entries, using
            // the same copy-then-free order as above.
            string genreList = Marshal.PtrToStringAnsi(ptr);
            CFreeCPtr(ptr);
            return genreList;
        }

        public string GetVirtualChannelsGenre(TvMode mode)
        {
            IntPtr ptr = CGetVirtualChannelsGenre((int)mode.antennaMode, (int)mode.serviceMode);
            string virtualGenre = Marshal.PtrToStringAnsi(ptr);
            CFreeCPtr(ptr);
            return virtualGenre;
        }

        /// <summary>
        /// Reads from a handle the caller still owns; nothing is freed here.
        /// </summary>
        public ulong GetGenreId(IntPtr ptr)
        {
            return CGetGenreId(ptr);
        }

        public bool IsVirtualChannelGenre(IntPtr ptr)
        {
            return CIsVirtualChannelGenre(ptr);
        }

        public IntPtr CreateCCNavigationModeInfo(Category eModeIn, ulong nParamIn, SortMode eSortIn, bool isVirtChGenre)
        {
            return CCNavigationModeInfo_e_ull_e_b(eModeIn, nParamIn, eSortIn, isVirtChGenre);
        }
    }
}
