/*
 * Marks wizard start-up stages with empty flag files and polls for the existence of such files.
 * The wizard-ready and window-ready flags are each written twice: first under /tmp, then under
 * /run/user/5001. The PNP-after flag is written only under /tmp, and the loading-finish flag only
 * under /run/user/5001. Every Make method goes through MakeFile, which logs and swallows any
 * exception, so callers cannot tell whether a flag was written. WaitFlag blocks its calling thread
 * while it polls.
 */
using System;
using System.IO;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;

namespace Tizen.TV.Service.Wizard.Core.Utils
{
    internal class WizardFileUtil
    {
        /**
         * @brief Make the flag /tmp/.pnp_wizard_actual_ready and
         * /run/user/5001/.pnp_wizard_actual_ready that indicates whether Wizard
         * is ready to run
         */

        public static void MakeWizardActualReadyFlag()
        {
            string readyFlagPath = "/tmp/.pnp_wizard_actual_ready";
            FSLogger.Info($@"Make File {readyFlagPath}");
            MakeFile(readyFlagPath);

            readyFlagPath = "/run/user/5001/.pnp_wizard_actual_ready";
            FSLogger.Info($@"Make File {readyFlagPath}");
            MakeFile(readyFlagPath);
        }

        /// <summary>
        /// Returns File.Exists, so a null, empty or malformed path yields false rather than an
        /// exception; only a hit is logged.
        /// </summary>
        public static bool IsFileExist(string FilePath)
        {
            if (File.Exists(FilePath)) 
            {
                FSLogger.Info("File exit");
                return true; 
            }
            else return false;      
        }
        /**
         * @brief Make the flag /tmp/PNPAfterStart that indicates whether
         * pnp-setup-wizard-after.service has finished
         */
        public static void MakePNPAfterFlag()
        {
            string flagPath = "/tmp/PNPAfterStart";
            FSLogger.Info($@"Make File {flagPath}");
            MakeFile(flagPath);
        }

        /// <summary>
        /// Checks once, then polls at most 100 more times with a 100 ms sleep after each miss, so
        /// the worst case blocks for about 10 s. For example, a flag that appears after 250 ms is
        /// seen on the fourth check.
        /// </summary>
        public static bool WaitFlag(string path, uint timeout)
        {
            var isExist = IsFileExist(path);
            // Logged at error level whether or not the file is already there.
            FSLogger.Error($@"{path} flag creation value");
            if (isExist)
            {
                return true;
            }
            else
            {
                FSLogger.Error($@"start to wait {path} flag");
                var count = 0;
                while (count < 100)
                {
                    if (IsFileExist(path))
                    {
                        return true;
                    }
                    else
                    {
                        count++;
                        Thread.Sleep(100);
                        FSLogger.Info($@"Waiting for {path}...");
                    }
                }

                FSLogger.Error($@"failed to wait flag.");
            }

            return false;
        }

        /**
         * @brief Make the flag /tmp/.pnp_wizard_window_ready that indicates
         * whether Wizard window is created
         */
        public static void MakeUIReadyFlag()
        {
            string readyFlagPath = "/tmp/.pnp_wizard_window_ready";
            FSLogger.Info($@"Make File {readyFlagPath}");
            MakeFile(readyFlagPath);

            readyFlagPath = "/run/user/5001/.pnp_wizard_window_ready";
            FSLogger.Info($@"Make File {readyFlagPath}");
            MakeFile(readyFlagPath);
        }

        public static void MakeLoadingFinishFlag()
        {
            string readyFlagPath = "/run/user/5001/.wizard_loading_finish";
            FSLogger.Error($@"Make File {readyFlagPath}");
            MakeFile(readyFlagPath);
        }

        private static void MakeFile(string path)
        {
            FSLogger.Info($@"path :{path}");
            try
            {
                // File.Create creates or truncates the file and returns an open stream, which is
                // disposed at once so no handle stays open; only the file's existence matters.
                File.Create(path).Dispose();
                var flagFileInfo = new FileInfo(path);
                FSLogger.Info($@"file exist? :{flagFileInfo.Exists}");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private static readonly string keyNeedSetupWizard = "db/boot/need_setup_wizard";
        private static readonly string keyFirstBootAfterOTM = "db/boot/firstboot_after_otm";
    }
}
