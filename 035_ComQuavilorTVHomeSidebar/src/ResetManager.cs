/*
 * Detects whether the device went through a factory or service reset since the last run and wipes
 * the sidebar's stored state. IsReset compares the two reset counters from FSConfigAdapter with
 * copies saved in a .resetflag file under DB.PATH_SHARED_TRUSTED, and rewrites that file on a
 * change or on first run. DoReset clears three vconf keys and deletes files and subdirectories in
 * DB.PATH_DATA and DB.PATH_SHARED_TRUSTED. Senders of the no_delete_on_smarthub_reset service
 * command can name files to keep, and these are held in noResetFiles until a later DoReset
 * consults them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Tizen;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;

namespace Com.Quavilor.TV.Home.Sidebar
{
    internal class ResetManager : Singleton<ResetManager>, IHandleService
    {
        private static readonly string RESET_FLAG = ".resetflag";
        private static readonly string SERVICE_CMD_NO_DELETE = "no_delete_on_smarthub_reset";
        /// <summary>
        /// Help text passed with the command registration; it describes the expected values layout,
        /// with keys as indexes and values as cache file names.
        /// </summary>
        private static readonly string SERVICE_CMD_DOXYGEN = "Key:[index], Value:[name of cache file]";
        private static readonly string LOGTAG = "HOME_SIDEBAR";
        /// <summary>
        /// Bare file names, not paths, that DeleteAllFiles skips in both directories. The list is
        /// filled only by OnCommand and never cleared, so entries last for the life of this
        /// singleton.
        /// </summary>
        private List<string> noResetFiles = new List<string>();
        /// <summary>
        /// Handle returned by RegisterCommand, kept so the finalizer can unregister the same
        /// command.
        /// </summary>
        private object serviceCommand = null;

        ~ResetManager()
        {
            Singleton<ServiceManager>.GetInstance().UnregisterCommand(serviceCommand);
        }

        private ResetManager()
        {
            serviceCommand = Singleton<ServiceManager>.GetInstance().RegisterCommand(SERVICE_CMD_NO_DELETE, SERVICE_CMD_DOXYGEN, this);
        }

        /// <summary>
        /// Returns true only when a saved flag file exists and either counter differs from its
        /// saved value. The first run has no flag file, so it returns false but still writes the
        /// file. Example: the file holds 3 and 1 and the current counts are 4 and 1, so the result
        /// is true and the file is rewritten to 4 and 1.
        /// </summary>
        internal bool IsReset()
        {
            bool isReset = false;
            int factoryReset = 0;
            int serviceReset = 0;

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SYSTEM_RESET_COUNT, out factoryReset);
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SERVICE_RESET_COUNT, out serviceReset);

            string resetFile = null;
            bool First = false;

            if (File.Exists(DB.PATH_SHARED_TRUSTED + RESET_FLAG))
            {
                resetFile = DB.PATH_SHARED_TRUSTED + RESET_FLAG;
            }

            if (resetFile != null)
            {
                using (StreamReader openFile = new StreamReader(resetFile))
                {
                    try
                    {
                        // Reads two lines in the order SaveResetFlag writes them: factory count
                        // first, then service count. A missing or non-numeric line throws, is
                        // caught below, and leaves isReset false.
                        int cacheFactory = int.Parse(openFile.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        int cacheService = int.Parse(openFile.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);

                        Log.Error(LOGTAG, "cacheFR: " + cacheFactory + " count: " + factoryReset);
                        Log.Error(LOGTAG, "cacheSR: " + cacheService + " count: " + serviceReset);

                        isReset = !(cacheFactory == factoryReset) || !(cacheService == serviceReset);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception: %s1", 9999999, 9999999, 9999999, 9999999, 9999999, e.Message, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "IsReset", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Common/ResetManager.cs", 66);
                    }
                }
            }
            else
            {
                First = true;
            }


            // Saving the current counts here means a detected reset is reported once, because the
            // next call compares against the new values and returns false.
            if (isReset || First)
            {
                SaveResetFlag(factoryReset, serviceReset);
            }

            return isReset;
        }

        private void SaveResetFlag(int factoryReset, int serviceReset)
        {
            Log.Error(LOGTAG, "Path: " + DB.PATH_SHARED_TRUSTED + RESET_FLAG + " FR: " + factoryReset + " SR: " + serviceReset);
            FileInfo ResetFileInfo = new FileInfo(DB.PATH_SHARED_TRUSTED + RESET_FLAG);

            // FileMode.Create truncates any existing flag file, so it always holds exactly the two
            // latest counts.
            using (FileStream fs = ResetFileInfo.Open(FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    writer.WriteLine(factoryReset);
                    writer.WriteLine(serviceReset);
                }
            }
        }

        /// <summary>
        /// Sets the quick-setting list and category vconf keys to "none" and the eden_onfocus key
        /// to empty, then deletes stored files. The flag file in DB.PATH_SHARED_TRUSTED survives
        /// because that call leaves deleteResetFlag false, so IsReset keeps comparing against the
        /// saved counts.
        /// </summary>
        internal void DoReset(bool shReset = false)
        {
            Vconf.SetString("db/quicksetting/list", "none");
            Vconf.SetString(CategoryListManager.CATEGORY_VCONF, "none");
            Vconf.SetString("memory/boot/dyboost/eden_onfocus", "");

            DeleteAllFiles(DB.PATH_DATA, true);
            DeleteAllFiles(DB.PATH_SHARED_TRUSTED);
        }

        /// <summary>
        /// Deletes the top-level files in path except the two components.cache files, the names in
        /// noResetFiles, and .resetflag unless deleteResetFlag is true. Every subdirectory is
        /// deleted recursively with no exceptions. The first failure is logged and ends the pass,
        /// so the remaining entries stay in place.
        /// </summary>
        private void DeleteAllFiles(string path, bool deleteResetFlag = false)
        {
            try
            {
                FSLogger.InfoC("DeleteAllFiles", 9999999, 9999999, 9999999, 9999999, 9999999, null, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "DeleteAllFiles", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Common/ResetManager.cs", 117);
                DirectoryInfo directoryInfo = new DirectoryInfo(path);

                List<string> deleteWhiteList = new List<string> { "components.cache.1", "components.cache.2" };
                foreach (FileInfo file in directoryInfo.GetFiles())
                {
                    // && binds tighter than ||, so this skips .resetflag only when deleteResetFlag
                    // is false, and skips the whitelisted cache files in every case.
                    if (RESET_FLAG.Equals(file.Name) && !deleteResetFlag
                        || deleteWhiteList.Contains(file.Name))
                    {
                        continue;
                    }

                    if (noResetFiles.Contains(file.Name))
                    {
                        continue;
                    }

                    Log.Error(LOGTAG, "Delete: " + file.Name);
                    file.Delete();
                }

                foreach (DirectoryInfo subDirectory in directoryInfo.GetDirectories())
                {
                    Log.Error(LOGTAG, "Delete: " + subDirectory.FullName);
                    subDirectory.Delete(true);
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't delete file or directory. %s1", 9999999, 9999999, 9999999, 9999999, 9999999, e.Message, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "DeleteAllFiles", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Common/ResetManager.cs", 149);
            }
        }

        /// <summary>
        /// Acts only on no_delete_on_smarthub_reset. Dictionary keys are ignored, and each value is
        /// added to noResetFiles once, with repeats logged and skipped. Values must match file
        /// names exactly, since DeleteAllFiles compares them against file.Name.
        /// </summary>
        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            FSLogger.DebugC("%s1 : %d1", values.Count, 9999999, 9999999, 9999999, 9999999, command, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "OnCommand", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Common/ResetManager.cs", 155);

            if (command == SERVICE_CMD_NO_DELETE)
            {
                foreach (KeyValuePair<string, string> data in values)
                {
                    string cacheFile = data.Value;
                    if (noResetFiles.Contains(cacheFile))
                    {
                        FSLogger.DebugC("[Skip] %s1 is already added in noResetFiles", 9999999, 9999999, 9999999, 9999999, 9999999, cacheFile, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "OnCommand", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Common/ResetManager.cs", 163);
                    }
                    else
                    {
                        noResetFiles.Add(cacheFile);
                        FSLogger.DebugC("[Add] %s1 is added in noResetFiles", 9999999, 9999999, 9999999, 9999999, 9999999, cacheFile, null, null, null, null, 9999999, 9999999, 9999999, 9999999, 9999999, "OnCommand", "/home/abuild/rpmbuild/BUILD/com.quavilor.tv.home.sidebar-1.0.3/HomeSidebar/Common/ResetManager.cs", 168);
                    }
                }
            }
        }
    }
}
