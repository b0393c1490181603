/*
 * Reports the total and free size of the storage whose root is the internal content folder, found
 * by scanning every storage the platform lists. The free size keeps back a fixed 200 MiB reserve.
 */
using System.IO;
using Tizen.System;


namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>
    /// a class to get the storage information of your device.
    /// </summary>
    public static class SystemStorage
    {
        /// <summary>
        /// 200 * 1024 * 1024 = 209,715,200 bytes held back from the free space reported.
        /// </summary>
        private static readonly ulong bufferSize = 200 * 1024 * 1024;

        /// <summary>
        /// returns the available(remained) size of your device
        /// </summary>
        /// <returns></returns>
        public static ulong GetSystemAvailableSize()
        {
            ulong remain = 0;
            // Both paths pass through GetFullPath so that redundant separators or relative parts
            // do not stop a match. If no storage matches, the result stays 0; if several match,
            // the last one wins.
            string internalRoot = Path.GetFullPath(PlatformConfig.GetEnv("TZ_SYS_HOME") + "/owner/content");
            foreach (var temp in StorageManager.Storages)
            {
                DriveInfo drive = new DriveInfo(temp.RootDirectory);
                if (Path.GetFullPath(temp.RootDirectory) == internalRoot)
                {
                    ulong freespace = (ulong)drive.AvailableFreeSpace;
                    Log.Error(DEFINE.COMMON.LOG_TAG, "remain : "+ freespace.ToString()); 
                    // Example: 1,073,741,824 free bytes give 864,026,624. Free space at or below
                    // the reserve gives 0 instead of wrapping below zero.
                    if (freespace > bufferSize) // buffersize
                    {
                        remain = (ulong)(freespace - bufferSize);
                    }
                    else
                    {
                        Log.Error(DEFINE.COMMON.LOG_TAG, "avl < 0");
                        remain = 0;
                    }
                }
            }
            Log.Error(DEFINE.COMMON.LOG_TAG, "avl " + remain.ToString());
            return remain;
        }

        /// <summary>
        /// returns the total size of your device.
        /// </summary>
        /// <returns></returns>
        public static ulong GetSystemTotalSize()
        {
            ulong total = 0;
            string internalRoot = Path.GetFullPath(PlatformConfig.GetEnv("TZ_SYS_HOME") + "/owner/content");
            foreach (var temp in StorageManager.Storages)
            {
                DriveInfo drive = new DriveInfo(temp.RootDirectory);
                if (Path.GetFullPath(temp.RootDirectory) == internalRoot)
                {
                    // Total is the whole drive size, with no reserve taken off.
                    total = (ulong)drive.TotalSize;
                    Log.Error(DEFINE.COMMON.LOG_TAG, "total : " + total.ToString()); 
                }
            }
            Log.Error(DEFINE.COMMON.LOG_TAG, "total = "+ total.ToString());
            return total;
        }
    }
}
