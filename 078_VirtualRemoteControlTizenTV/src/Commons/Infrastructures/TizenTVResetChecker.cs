/*
 * Detects whether the TV has gone through a factory reset or a service reset since the app last
 * checked. It compares counters kept in the app's preferences with the reset counters read from
 * vconf. Each check stores the newer system count when it finds one, so a given reset is reported
 * only once. IsTVReset runs the factory check first, and because of the short-circuit ||, a
 * detected factory reset skips the service check, which then catches up on a later call.
 */
using VirtualRemoteControl.Core.Infrastructures;
using Tizen.Applications;
using Tizen.TV.System;

namespace VirtualRemoteControl.TizenTV.Commons.Infrastructures
{
    public class TizenTVResetChecker
    {
        private const string PreKeyLocalFactoryResetCount = "LocalFactoryResetCount";
        private const string PreKeyLocalServiceResetCount = "LocalServiceResetCount";
        private ILogger _logger;

        public TizenTVResetChecker(ILogger logger)
        {
            _logger = logger;
        }

        public bool IsTVReset()
        {
            _logger.TraceBegin();

            bool IsReset = false;

            if (IsFactoryReset() || IsServiceReset())
            {
                IsReset = true;
            }

            _logger.Info($"{IsReset}");
            _logger.TraceEnd();

            return IsReset;
        }

        private bool IsFactoryReset()
        {
            int localFactoryResetCount = GetLocalFactoryResetCount();
            bool needReset;

            int dbFactoryResetCount = GetDBFactoryResetCount();
            // Example: local 2 and vconf 3 store 3 and report a reset, and the next call sees 3
            // against 3 and reports none. A vconf count below the local one reports none and
            // leaves the local value as it is.
            if (localFactoryResetCount < dbFactoryResetCount)
            {
                Preference.Set(PreKeyLocalFactoryResetCount, dbFactoryResetCount);
                needReset = true;
            }
            else
            {
                needReset = false;
            }

            _logger.Info($"{needReset}");

            return needReset;
        }

        /// <summary>
        /// Creates the preference with 0 on first run, so on the first check any positive system
        /// count counts as a reset. If the preference calls throw, 0 is returned.
        /// </summary>
        private int GetLocalFactoryResetCount()
        {
            int localValue = 0;
            try
            {
                if (!Preference.Contains(PreKeyLocalFactoryResetCount))
                {
                    Preference.Set(PreKeyLocalFactoryResetCount, 0);
                }

                localValue = Preference.Get<int>(PreKeyLocalFactoryResetCount);
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex.Message??"");
            }

            return localValue;
        }

        private int GetDBFactoryResetCount()
        {
            int dbValue;
            Vconf.GetInt("db/factory/factory_reset_count", out dbValue);
            _logger.Info($"{dbValue}");

            return dbValue;
        }

        /// <summary>
        /// Same scheme as IsFactoryReset, applied to the service reset counters.
        /// </summary>
        private bool IsServiceReset()
        {
            int localServiceResetCount = GetLocalServiceResetCount();
            bool needReset;

            int dbServiceResetCount = GetDBServiceResetCount();
            if (localServiceResetCount < dbServiceResetCount)
            {
                Preference.Set(PreKeyLocalServiceResetCount, dbServiceResetCount);
                needReset = true;
            }
            else
            {
                needReset = false;
            }

            _logger.Info($"{needReset}");

            return needReset;
        }

        /// <summary>
        /// Same first-run default of 0 and same exception handling as GetLocalFactoryResetCount.
        /// </summary>
        private int GetLocalServiceResetCount()
        {
            int localValue = 0;
            try
            {
                if (!Preference.Contains(PreKeyLocalServiceResetCount))
                {
                    Preference.Set(PreKeyLocalServiceResetCount, 0);
                }

                localValue = Preference.Get<int>(PreKeyLocalServiceResetCount);
            }
            catch (System.Exception ex)
            {
                _logger.Error(ex.Message??"");
            }

            return localValue;
        }

        private int GetDBServiceResetCount()
        {
            int dbValue;
            Vconf.GetInt("db/factory/service_reset_count", out dbValue);
            _logger.Info($"{dbValue}");

            return dbValue;
        }
    }
}
