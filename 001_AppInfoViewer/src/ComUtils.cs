/*
 * Static helpers that read device state: locale, model, DUID, InfoLink, platform versions, the
 * authentication token, network state, AOT optimization status, and package metadata. Most getters
 * read one system setting, vconf key or system-info key and log the value before returning it. The
 * AOT status works from marker files: GetAOTStatus chooses a state from which files exist, and
 * GetAOTSTatusMessage turns that state into display text, appending the last line of the status
 * file while optimization is in progress.
 */
using System;
using System.Text;
using Tizen;
using Tizen.TV.System.Information;
using Tizen.TV.System;
using Tizen.Applications;
using Tizen.TV.System.Config;
using Tizen.Network.Connection;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using System.Globalization;

namespace AppInfoViewer
{
    class ComUtils
    {
        private readonly static string METADATA_AOT = "http://tizen.org/metadata/prefer_dotnet_aot";
        private readonly static string METADATA_ANDRPOID = "http://quavilor.com/tv/metadata/application/android";

        private readonly static string FILE_AOT_CHECK = "/opt/usr/home/owner/share/need_to_reaot.txt";
        private readonly static string FILE_AOT_CHECK_BAK = "/opt/usr/home/owner/share/need_to_reaot.txt.bak";
        private readonly static string FILE_AOT_CHECK_CANDIDATE = "/opt/usr/home/owner/share/need_to_reaot.txt.candidate";
        public readonly static string FILE_AOT_STATUS = "/tmp/reaot_status.txt";
        /// <summary>
        /// Indexed by the AOTStatus value, so its order must match the enum: completed, in
        /// progress, error.
        /// </summary>
        public readonly static string[] AOTStatusString = { "Optimization(AOT) is completed!!!", "Optimization(AOT) is in progress", "Please reboot TV to restart optimization(AOT)" };

        public enum AOTStatus
        {
            AOT_STATUS_COMPLETED,
            AOT_STATUS_IN_PROGRESS,
            AOT_STATUS_ERROR,
            /// <summary>
            /// AOT_STATUS_MAX is an upper-bound sentinel for range checks, not a real state.
            /// </summary>
            AOT_STATUS_MAX
        }

        /// <summary>
        /// Checks the token's expiry before reading the token and throws InvalidATokenException on
        /// each failure: an unparsable expiry, an expired token, or a null token.
        /// </summary>
        public static string GetAToken()
        {
            SystemSettings.GetValueString(SystemSettingsKey.SystemInfoATokenExpired, out string tokenExpired);
            if (!long.TryParse(tokenExpired, NumberStyles.Number, CultureInfo.InvariantCulture, out long aTokenExpired))
            {
                throw new InvalidATokenException("Failed to get aToken expired time");
            }

            long currentTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Expiry is compared in Unix seconds, and a token whose expiry equals the current
            // second already counts as expired. For example, expiry 1000 with now 1000 throws.
            if (currentTime >= aTokenExpired)
            {
                throw new InvalidATokenException($"AToken is expired!!! expired time: {aTokenExpired}, current time: {currentTime}");
            }

            SystemSettings.GetValueString(SystemSettingsKey.TizenInfoATSToken, out string aToken);
            if (aToken == null)
            {
                throw new InvalidATokenException("AToken is null");
            }

            Log.Info(ComDef.LOGTAG, "AToken is obtained");
            return aToken;
        }

        public static string GetCountryCode()
        {
            SystemSettings.GetValueString(SystemSettingsKey.LocaleCountry, out string country);
            Log.Info(ComDef.LOGTAG, country);
            return country;
        }

        public static string GetLanguageCode()
        {
            SystemSettings.GetValueString(SystemSettingsKey.LocaleLanguage, out string language);
            if (language == null)
            {
                // default value
                return "";
            }
            Log.Info(ComDef.LOGTAG, language);

            // Drops the encoding suffix: "en_US.UTF-8" becomes "en_US", and a value without a dot
            // is returned whole.
            return ((string)(language.Split(".").GetValue(0)));
        }

        public static string GetInfoLink()
        {
            SystemSettings.GetValueString(SystemSettingsKey.SystemInfoInfoLink, out string infolink);
            Log.Info(ComDef.LOGTAG, infolink);
            return infolink;
        }

        public static string GetModelID()
        {
            SystemSettings.GetValueString(SystemSettingsKey.SystemInfoModelID, out string modelId);
            Log.Info(ComDef.LOGTAG, modelId);
            return modelId;
        }

        public static string GetDUID()
        {
            SystemSettings.GetValueString(SystemSettingsKey.TizenInfoDuid, out string duid);
            Log.Info(ComDef.LOGTAG, duid);
            return duid;
        }

        public static string GetSwVersion()
        {
            string swVersion = system_info.GetString(SystemInfoKeye.TizenVersion);
            Log.Info(ComDef.LOGTAG, swVersion);
            return swVersion;
        }

        public static string GetFwVersion()
        {
            string fwVersion = Vconf.GetString(ComDef.VCONF_TIZEN_API_VERSION);
            Log.Info(ComDef.LOGTAG, fwVersion);
            return fwVersion;
        }

        public static string GetTargetGroupTag()
        {
            string targetGroupTag = Vconf.GetString("rtc/db/comss/targetgrouptag/store");
            Log.Info(ComDef.LOGTAG, "Target Group Tag: " + targetGroupTag);
            return targetGroupTag;
        }

        public static string GetManufacturer()
        {
            string manufacturer = system_info.GetCustomString("com.quavilor/featureconf/product.manufacturer");
            Log.Info(ComDef.LOGTAG, "Vendor Code: " + manufacturer);
            return manufacturer;
        }

        public static bool GetNetworkConnection()
        {
            // Returns true when either test passes. A connection whose type is not Disconnected
            // counts as connected even if its state is not Connected.
            if (ConnectionManager.CurrentConnection.Type != ConnectionType.Disconnected ||
                ConnectionManager.CurrentConnection.State == ConnectionState.Connected)
            {
                // Network is connected
                return true;
            }
            else
            {
                // Network is disconnected
                return false;
            }
        }

        public static AOTStatus GetAOTStatus()
        {
            // The marker files are checked in order: check file, then backup, then candidate. Any
            // one of them means optimization is still pending. It is reported as in progress when
            // the status file exists and as an error when it does not. Only when no marker exists
            // is the result Completed, whether or not a status file is present.
            bool isStatus = File.Exists(FILE_AOT_STATUS);

            if (File.Exists(FILE_AOT_CHECK))
            {
                if (isStatus == false)
                    return AOTStatus.AOT_STATUS_ERROR;
                else
                    return AOTStatus.AOT_STATUS_IN_PROGRESS;
            }
            else if (File.Exists(FILE_AOT_CHECK_BAK))
            {
                if (isStatus == false)
                    return AOTStatus.AOT_STATUS_ERROR;
                else
                    return AOTStatus.AOT_STATUS_IN_PROGRESS;
            }
            else if (File.Exists(FILE_AOT_CHECK_CANDIDATE))
            {
                if (isStatus == false)
                    return AOTStatus.AOT_STATUS_ERROR;
                else
                    return AOTStatus.AOT_STATUS_IN_PROGRESS;
            }
            else
            {
                return AOTStatus.AOT_STATUS_COMPLETED;
            }
        }

        public static string GetAOTSTatusMessage(AOTStatus status)
        {
            // Values outside the real states, including AOT_STATUS_MAX, return null instead of
            // indexing past the message array.
            if (status < AOTStatus.AOT_STATUS_COMPLETED || status >= AOTStatus.AOT_STATUS_MAX)
            {
                Log.Info(ComDef.LOGTAG, "status parameter is invalid");
                return null;
            }
            string additionalMessage = null;
            if (status == AOTStatus.AOT_STATUS_IN_PROGRESS)
            {
                Log.Info(ComDef.LOGTAG, "get current progress from file");
                StreamReader sr = new StreamReader(FILE_AOT_STATUS);
                string line = null;
                // Reads to the end and keeps only the last line. An empty file leaves line null,
                // so no suffix is added.
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();
                }
                sr.Close();
                additionalMessage = line?.Insert(0, " : ");
            }
            // For example, in progress with the last line "45%" gives "Optimization(AOT) is in
            // progress : 45%".
            return AOTStatusString[(int)status] + additionalMessage;
        }

        public static AOTTypes GetAOTType(String packageId)
        {
            Package package = null;
            try
            {
                package = PackageManager.GetPackage(packageId);
                // An unknown package, whether reported as null or through ArgumentException, is
                // treated as not AOT-compiled.
                if (package == null)
                    return AOTTypes.None;
            }
            catch (ArgumentException e)
            {
                Log.Info(ComDef.LOGTAG, e.Message);
                return AOTTypes.None;
            }

            foreach (ApplicationInfo appInfo in package.GetApplications())
            {
                // The first application without metadata ends the search with None, even if a
                // later application in the package has the AOT key.
                if (appInfo == null || appInfo.Metadata == null)
                    return AOTTypes.None;

                // The first application that has the AOT key decides the result. "true" gives
                // Full, "dynamic" gives Dynamic, and any other value gives None without checking
                // the remaining applications.
                if (appInfo.Metadata.ContainsKey(METADATA_AOT))
                {
                    if (appInfo.Metadata.TryGetValue(METADATA_AOT, out string aot))
                    {
                        if (aot.Equals("true"))
                        {
                            // Full AOT
                            return AOTTypes.Full;
                        }
                        else if (aot.Equals("dynamic"))
                        {
                            // Only resources are optimized.
                            return AOTTypes.Dynamic;
                        }
                    }

                    return AOTTypes.None;
                }
            }
            return AOTTypes.None;
        }

        public static bool IsAOTProduct()
        {
            // Returns the platform's custom boolean feature value for the key shown.
            return system_info.GetCustomBoolean("com.quavilor/featureconf/android_on_tizen.support");
        }

        public static bool IsAndroidApp(String packageId)
        {
            Package package = null;
            try
            {
                package = PackageManager.GetPackage(packageId);
                if (package == null)
                    return false;
            }
            catch (ArgumentException e)
            {
                Log.Info(ComDef.LOGTAG, e.Message);
                return false;
            }

            // Only the presence of the metadata key is checked, not its value. As in GetAOTType,
            // an application without metadata stops the search with false.
            foreach (ApplicationInfo appInfo in package.GetApplications())
            {
                if (appInfo == null || appInfo.Metadata == null)
                    return false;

                if (appInfo.Metadata.ContainsKey(METADATA_ANDRPOID))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
