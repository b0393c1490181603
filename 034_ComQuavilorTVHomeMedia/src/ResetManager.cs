/*
 * Decides whether the app's cached data must be wiped, and performs the wipe. IsReset compares two
 * config counters with the pair saved in a flag file and reports a change. DoReset deletes files
 * in the data and shared trusted directories, clears some config values and, for a Smart Hub
 * reset, leaves marker files and a vconf value behind. Other services can send the
 * "no_delete_on_smarthub_reset" command to add file names that a Smart Hub reset keeps. The
 * command is registered in the constructor and unregistered in the finalizer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

using Tizen;
using Tizen.TV;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.BPI.Utill;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI.Scenario;

namespace Com.Quavilor.TV.Home.Media
{
    class ResetManager : Singleton<ResetManager>, IHandleService
    {
        static readonly string LOGTAG = "HOME_MEDIA";
        static readonly string RESET_FLAG = ".resetflag";
        static readonly string SH_RESET_FLAG = ".SHResetflag";

        static readonly string NO_RECENT_FLAG = "no_recent";
        static readonly string FN_SMARTHUB = "/home/owner/share/voltapps/firstscreen_data/FromSmarthubToFS.txt";
        static readonly string FN_SMARTHUB2 = "/home/owner/share/voltapps/firstscreen_data/makeYourSmartDataAssist.txt";

        //Data for resetting OOBE
        static readonly string SERVICE_CMD_NO_DELETE = "no_delete_on_smarthub_reset";
        /// <summary>
        /// Help text passed along with the command registration. Each value sent with the command
        /// is a cache file name, and its key is an index.
        /// </summary>
        static readonly string SERVICE_CMD_DOXYGEN = "Key:[index], Value:[name of cache file]";
        /// <summary>
        /// vconf key set to 1 after a Smart Hub reset.
        /// </summary>
        internal static readonly string SmartHubReset = "memory/eden/smarthub_reset_media";

        /// <summary>
        /// Handle returned by RegisterCommand, kept so the finalizer can unregister the command.
        /// </summary>
        object serviceCommand = null;
        /// <summary>
        /// File names spared by DeleteAllFiles during a Smart Hub reset. OnCommand fills it without
        /// duplicates, and it is held only in memory.
        /// </summary>
        List<string> noResetFiles = new List<string>();

        private ResetManager()
        {
            serviceCommand = ServiceManager.GetInstance().RegisterCommand(SERVICE_CMD_NO_DELETE, SERVICE_CMD_DOXYGEN, this);
        }

        ~ResetManager()
        {
            ServiceManager.GetInstance().UnregisterCommand(serviceCommand);
        }

        /// <summary>
        /// The flag file holds FR on its first line and SR on its second. For example, if the file
        /// holds 5 and 7 and config gives 5 and 8, the result is true and the file is rewritten
        /// with 5 and 8. A missing file, or one that cannot be parsed (for instance a missing line,
        /// which makes Parse throw), counts as a first launch: the file is saved and the result is
        /// false.
        /// </summary>
        internal bool IsReset()
        {
            bool shouldReset = false;
            int fr = 0;
            int sr = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_INT_FR_TIME_32, out fr);
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_INT_SR_TIME_32, out sr);

            string path = null;
            bool first_launch = false;
            if (File.Exists(DB.PATH_SHARED_TRUSTED + RESET_FLAG)) path = DB.PATH_SHARED_TRUSTED + RESET_FLAG;

            if (path != null)
            {
                using (StreamReader sr_file = new StreamReader(path))
                {
                    try
                    {
                        int cacheFR = Int32.Parse(sr_file.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        int cacheSR = Int32.Parse(sr_file.ReadLine(), NumberStyles.Any, CultureInfo.InvariantCulture);
                        InternalLog.Error(LOGTAG, "cacheFR: " + cacheFR + ", count: " + fr);
                        InternalLog.Error(LOGTAG, "cacheSR: " + cacheSR + ", count: " + sr);
                        shouldReset |= (cacheFR != fr || cacheSR != sr);
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error("Exception: {0}", e.Message);
                        first_launch = true;
                    }
                }
            }
            else
            {
                first_launch = true;
            }

            // The flag file is rewritten only when it changed, did not exist or could not be read, so the next start
            // compares against the new counters.
            if (shouldReset || first_launch)
            {
                SaveResetFlag(fr, sr);
            }

            return shouldReset;
        }

        /// <summary>
        /// The two directories are cleared first, then config values are reset. DeleteAllFiles does
        /// nothing during an OS upgrade, but the config and flag steps below still run.
        /// </summary>
        internal void DoReset(bool shReset = false)
        {
            InternalLog.Error(LOGTAG, "Delete cache files in " + DB.PATH_DATA + " because of starting OOBE.");

            // The data directory loses its .resetflag too.
            DeleteAllFiles(DB.PATH_DATA, shReset, true);
            // .resetflag is kept here because IsReset reads its saved counters from this
            // directory.
            DeleteAllFiles(DB.PATH_SHARED_TRUSTED, shReset);

            // The extra shared data directory is cleared only when this feature flag is true.
            bool eden_for_b2btv = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/ep.eden_for_b2btv.support");
            if (eden_for_b2btv)
            {
                String shared_data = "/home/owner/apps_rw/" + DB.PACKAGE_NAME + "/shared/data/";
                DeleteAllFiles(shared_data, shReset);
            }

            //Clear the last location data
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CONFIG_STR_HS_RECENT_7, "");
            FSConfigAdapter.GetInstance().SetConfigStr("db/eden/category/list", "none");

            // if previous mute value is 1, toggle the mute to off
            // if previous mute value is 0, no reset the mute value
            FSConfigAdapter.GetInstance().SetConfigInt("db/home/mute_autoplay_sound", 0);

            // The markers are created after the deletions above, because CreateSHResetFlag and
            // CreateNoRecentFlag write into the data directory that was just cleared.
            if (shReset)
            {
                CreateSHResetFlag();
                CreateNoRecentFlag();
                Vconf.SetInt(SmartHubReset, 1);
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CONFIG_STR_LAST_BOOTING_6, "reset");
            }
        }

        /// <summary>
        /// Creates an empty marker file in the data directory. An existing file is left alone, and
        /// errors are logged, not thrown.
        /// </summary>
        private void CreateSHResetFlag()
        {
            try
            {
                if (File.Exists(DB.PATH_DATA + SH_RESET_FLAG))
                {
                    return;
                }
                Stream stream = File.Open(DB.PATH_DATA + SH_RESET_FLAG, FileMode.Create);
                using (var reset = new BinaryWriter(stream))
                {

                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Same pattern as the Smart Hub flag, with a different name. It is internal, so it can
        /// also be called outside DoReset.
        /// </summary>
        internal void CreateNoRecentFlag()
        {
            try
            {
                if (File.Exists(DB.PATH_DATA + NO_RECENT_FLAG))
                {
                    FSLogger.Debug("{0} is exist.", NO_RECENT_FLAG);
                    return;
                }
                FileStream flagFile = File.Create(DB.PATH_DATA + NO_RECENT_FLAG);
                flagFile.Dispose();
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// FileMode.Create truncates any old content. Exceptions are not caught here or in IsReset,
        /// so a write failure reaches IsReset's caller.
        /// </summary>
        private void SaveResetFlag(int fr, int sr)
        {
            InternalLog.Error(LOGTAG, "Path: " + DB.PATH_SHARED_TRUSTED + RESET_FLAG + " FR: " + fr + " SR: " + sr);
            FileInfo fileInfo = new FileInfo(DB.PATH_SHARED_TRUSTED + RESET_FLAG);
            using (var fileStream = fileInfo.Open(FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(fileStream))
                {
                    writer.WriteLine(fr.ToString());
                    writer.WriteLine(sr.ToString());
                }
            }
        }

        /// <summary>
        /// Top-level files are kept in three cases: .resetflag unless deleteResetFlag is set, the
        /// two components cache files in every case, and names in noResetFiles on a Smart Hub
        /// reset. Every other file is deleted. The first exception ends the whole pass and is
        /// logged.
        /// </summary>
        private void DeleteAllFiles(string path, bool shReset, bool deleteResetFlag = false)
        {
            if (Singleton<OSUpgradeUtil>.GetInstance().IsOSUpgrade())
            {
                return;
            }
            try
            {
                FSLogger.Info("DeleteAllFiles {0} {1}", path, shReset ? "TRUE" : "FALSE");

                DirectoryInfo dir = new DirectoryInfo(path);
                List<string> resetServices = new List<string>()
                {
                    "components.cache.1",
                    "components.cache.2"
                };

                foreach (FileInfo fi in dir.GetFiles())
                {
                    if (RESET_FLAG.Equals(fi.Name) && !deleteResetFlag) continue;

                    if (resetServices.Contains(fi.Name))
                    {
                        continue;
                    }

                    // For example, a name in noResetFiles is deleted on a plain reset but kept
                    // when shReset is true.
                    if (!shReset || !noResetFiles.Contains(fi.Name))
                    {
                        InternalLog.Error(LOGTAG, "Delete: " + fi.Name);
                        fi.Delete();
                    }
                }


                // Subdirectories are removed recursively. Neither the exemption list nor the kept
                // names apply to them.
                foreach (DirectoryInfo di in dir.GetDirectories())
                {
                    InternalLog.Error(LOGTAG, "Delete: " + di.FullName);
                    di.Delete(true);
                }

                // The two Smart Hub files are removed on every call, whichever directory was
                // passed in.
                if (File.Exists(FN_SMARTHUB))
                {
                    File.Delete(FN_SMARTHUB);
                }

                if (File.Exists(FN_SMARTHUB2))
                {
                    File.Delete(FN_SMARTHUB2);
                }
            }
            catch (Exception e)
            {
                FSLogger.Info("Can't delete file or directory. {0}", e.Message);
            }
        }

        /// <summary>
        /// Only the values of the dictionary are used; keys are ignored. Other commands are
        /// ignored, and a repeated name is logged and skipped.
        /// </summary>
        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            FSLogger.Debug("{0} : {1}", command, values.Count);

            if (command == SERVICE_CMD_NO_DELETE)
            {
                foreach (var kv in values)
                {
                    string val = kv.Value;
                    if (noResetFiles.Contains(val))
                    {
                        FSLogger.Debug("[Skip] {0} is already added in noResetFiles", val);
                    }
                    else
                    {
                        noResetFiles.Add(val);
                        FSLogger.Debug("[Add] {0} is added in noResetFiles", val);
                    }
                }
            }
        }
    }
}
