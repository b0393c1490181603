using System;
using System.IO;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ContentSharing.Common
{
    /// <summary>
    /// Folder helpers of the cache: make a folder, empty one.
    /// </summary>
    internal static class SimpleDirectoryIO
    {
        [Flags]
        public enum FileType
        {
            File = 0x1,
            Directory = 0x2,
            All = File | Directory,
        }

        public static void Create(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Deletes what the folder holds of the given kinds; a missing folder or a file that can't be deleted is
        /// logged and skipped.
        /// </summary>
        public static void TryToDeleteAllFiles(string path, FileType type)
        {
            if (!Directory.Exists(path))
            {
                FSLogger.Info($"[CoSS] No directory: {path}");
                return;
            }
            try
            {
                if ((type & FileType.File) != 0)
                {
                    foreach (var file in Directory.GetFiles(path))
                    {
                        File.Delete(file);
                    }
                }
                if ((type & FileType.Directory) != 0)
                {
                    foreach (var dir in Directory.GetDirectories(path))
                    {
                        Directory.Delete(dir, true);
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Error($"[CoSS] Cannot delete in {path}: {ex.Message}");
            }
        }
    }
}
