/*
 * The managed owner of one native navigation-mode handle, which records a category, its parameter
 * and a sort mode. Three constructors create the handle through the native library, and one adopts
 * an existing handle, such as the one GetCurrentCategory returns. Each constructor first runs a
 * privilege check, which throws if access is denied. The finalizer releases the handle with
 * MemoryFree, so the object must outlive any native use of getNative(). The accessors read values
 * back from the handle through a fresh connection each time.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.BroadcastAppUtil.Library;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.BroadcastAppUtil
{
    public class CCNavigationModeInfo
    {
        IntPtr m_PtrNative;

        Privilege privilege = new Privilege();

        public CCNavigationModeInfo(Category eModeIn, ulong nParamIn, SortMode eSortIn)
        {
            privilege.Check();
            BroadcastAppUtilConnection connection = new BroadcastAppUtilConnection();
            m_PtrNative = connection.CreateCCNavigationModeInfo(eModeIn, nParamIn, eSortIn);
        }

        public CCNavigationModeInfo(Category eModeIn, List<string> listParamIn, SortMode eSortIn)
        {
            privilege.Check();
            BroadcastAppUtilConnection connection = new BroadcastAppUtilConnection();
            m_PtrNative = connection.CreateCCNavigationModeInfo(eModeIn, listParamIn, eSortIn);
        }

        public CCNavigationModeInfo(Category eModeIn, ulong nParamIn, SortMode eSortIn, bool bIsVirtualChannelGenre)
        {
            privilege.Check();
            BroadcastAppUtilConnection connection = new BroadcastAppUtilConnection();
            m_PtrNative = connection.CreateCCNavigationModeInfo(eModeIn, nParamIn, eSortIn, bIsVirtualChannelGenre);
        }

        /// <summary>
        /// Takes ownership of ptr without copying it. The finalizer will free it, so the same
        /// handle must not be wrapped by two instances.
        /// </summary>
        public CCNavigationModeInfo(IntPtr ptr)
        {
            privilege.Check();
            m_PtrNative = ptr;
        }
        ~CCNavigationModeInfo()
        {
            BroadcastAppUtilConnection connection = new BroadcastAppUtilConnection();
            connection.MemoryFree(m_PtrNative);
        }

        public Category getCategory()
        {
            BroadcastAppUtilConnection connection = new BroadcastAppUtilConnection();
            return connection.getCategory(m_PtrNative);
        }

        public IntPtr getNative()
        {
            return m_PtrNative;
        }

        public ulong GetGenreId()
        {
            BroadcastAppUtilConnection connection = new BroadcastAppUtilConnection();
            return connection.GetGenreId(m_PtrNative);
        }

        public bool IsVirtualChannelGenre()
        {
            BroadcastAppUtilConnection connection = new BroadcastAppUtilConnection();
            return connection.IsVirtualChannelGenre(m_PtrNative);
        }
    }
}
