/*
 * Turns adapter-level enum keys into system_info keys through three lookup tables, one per value
 * type, and reads the matching value from system_info. The constructor fills all three tables.
 * Each getter first checks its table. If the key has no entry, it logs the miss, leaves the out
 * value at a default (false, 0 or "") and returns false. Otherwise it reads through the
 * system_info call for that type, logs the result and returns true. The tables are only written
 * during construction, so every later call sees the same mappings.
 */
using System.Collections.Generic;
using Tizen.TV.System;
using Tizen.TV.System.Config;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// This is a wrapper for the TV.System.Config.system_info.
    /// </summary>
    internal sealed class SystemConfig
    {
        /// <summary>
        /// Maps bool-typed adapter keys to system_info keys; stays null until InitializeBoolKey
        /// fills it.
        /// </summary>
        Dictionary<FSConfigAdapter.BoolKey, SystemInfoKeye> systemBoolKey = null;
        Dictionary<FSConfigAdapter.IntKey, SystemInfoKeye> systemIntKey = null;
        Dictionary<FSConfigAdapter.StrKey, SystemInfoKeye> systemStrKey = null;

        /// <summary>
        /// The getters read the dictionaries without null checks, so all three must be built here
        /// before any lookup.
        /// </summary>
        public SystemConfig()
        {
            InitializeBoolKey();
            InitializeIntKey();
            InitializeStrKey();
        }

        /// <summary>
        /// Callers must check the return value, since a false value alone cannot tell an unmapped
        /// key from a real false. For example, HotelMenuDisplay is mapped, so it reads through
        /// GetBoolean and returns true, while an unmapped BoolKey returns false with value false.
        /// </summary>
        public bool GetConfigBool(FSConfigAdapter.BoolKey key, out bool value)
        {
            // The out parameter must be assigned on every path, including the early return for an
            // unmapped key.
            value = false;

            if (!systemBoolKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the systemBoolKey: %s1",
                s1: FSLogger.GetEnumName(key));
                return false;
            }

            // The ContainsKey check above guarantees this indexer cannot throw
            // KeyNotFoundException.
            value = system_info.GetBoolean(systemBoolKey[key]);

            FSLogger.DebugC("GetConfigBool key: %s1 / value: %s2",
                s1: FSLogger.GetEnumName(systemBoolKey[key]), s2: value ? "T" : "F");

            return true;
        }

        /// <summary>
        /// Same flow as GetConfigBool, but a value of 0 could be a real count of zero, so only the
        /// return value shows whether the key was mapped.
        /// </summary>
        public bool GetConfigInt(FSConfigAdapter.IntKey key, out int value)
        {
            value = 0;

            if (!systemIntKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the systemIntKey: %s1",
                s1: FSLogger.GetEnumName(key));
                return false;
            }

            value = system_info.GetInt(systemIntKey[key]);

            FSLogger.DebugC("GetConfigInt key: %s1 / value: %d1",
                s1: FSLogger.GetEnumName(systemIntKey[key]), d1: value);

            return true;
        }

        public bool GetConfigStr(FSConfigAdapter.StrKey key, out string value)
        {
            // On a miss the out value is an empty string, not null.
            value = "";

            if (!systemStrKey.ContainsKey(key))
            {
                FSLogger.DebugC("Can't find the systemStrKey: %s1",
                s1: FSLogger.GetEnumName(key));
                return false;
            }

            value = system_info.GetString(systemStrKey[key]);

            FSLogger.DebugC("GetConfigStr key: %s1 / value: %s2",
                s1: FSLogger.GetEnumName(systemStrKey[key]), s2: value);

            return true;
        }

        /// <summary>
        /// The null guard turns a repeat call into a no-op. Without it, a rebuild would discard the
        /// existing table and allocate a new one.
        /// </summary>
        private void InitializeBoolKey()
        {
            if (systemBoolKey != null)
            {
                return;
            }

            systemBoolKey = new Dictionary<FSConfigAdapter.BoolKey, SystemInfoKeye>();
            // Each adapter key may appear only once, because Dictionary.Add throws
            // ArgumentException on a duplicate and would fail the constructor.
            systemBoolKey.Add(FSConfigAdapter.BoolKey.HotelDataReset, SystemInfoKeye.HotelDataReset);
            systemBoolKey.Add(FSConfigAdapter.BoolKey.HotelMenuDisplay, SystemInfoKeye.HotelMenuDisplay);
            systemBoolKey.Add(FSConfigAdapter.BoolKey.AppsDownloadable, SystemInfoKeye.AppsDownloadable);
            systemBoolKey.Add(FSConfigAdapter.BoolKey.UsbEnable, SystemInfoKeye.UsbEnable);
            systemBoolKey.Add(FSConfigAdapter.BoolKey.HotelAmbientEditable, SystemInfoKeye.HotelAmbientEditable);
            systemBoolKey.Add(FSConfigAdapter.BoolKey.HotelGenreTVOnOff, SystemInfoKeye.HotelGenreTVOnOff);
            systemBoolKey.Add(FSConfigAdapter.BoolKey.HotelSecurityModeHdmiEnable, SystemInfoKeye.HotelSecurityModeHdmiEnable);
            systemBoolKey.Add(FSConfigAdapter.BoolKey.HotelPictureMenuLock, SystemInfoKeye.HotelPictureMenuLock);
        }

        /// <summary>
        /// An IntKey left out of this table makes GetConfigInt return false instead of querying
        /// system_info.
        /// </summary>
        private void InitializeIntKey()
        {
            if (systemIntKey != null)
            {
                return;
            }

            systemIntKey = new Dictionary<FSConfigAdapter.IntKey, SystemInfoKeye>();
            systemIntKey.Add(FSConfigAdapter.IntKey.InfoLinkServerType, SystemInfoKeye.InfoLinkServerType);
            systemIntKey.Add(FSConfigAdapter.IntKey.RegionKind, SystemInfoKeye.RegionKind);
            systemIntKey.Add(FSConfigAdapter.IntKey.NumberOfTuner, SystemInfoKeye.NumberOfTuner);
            systemIntKey.Add(FSConfigAdapter.IntKey.NumberOfDtv, SystemInfoKeye.NumberOfDtv);
            systemIntKey.Add(FSConfigAdapter.IntKey.NumberOfAtv, SystemInfoKeye.NumberOfAtv);
            systemIntKey.Add(FSConfigAdapter.IntKey.ErrorPopupOnOff, SystemInfoKeye.ErrorPopupOnOff);
            systemIntKey.Add(FSConfigAdapter.IntKey.RegionKindEnum, SystemInfoKeye.RegionKindEnum);
            systemIntKey.Add(FSConfigAdapter.IntKey.NumberOfDisplay, SystemInfoKeye.NumberOfDisplay);
            systemIntKey.Add(FSConfigAdapter.IntKey.PlatformSmartType, SystemInfoKeye.PlatformSmartType);
            systemIntKey.Add(FSConfigAdapter.IntKey.GameMode, SystemInfoKeye.GameMode);
            systemIntKey.Add(FSConfigAdapter.IntKey.DtvType, SystemInfoKeye.DtvType);
            systemIntKey.Add(FSConfigAdapter.IntKey.NumberOfHdmi, SystemInfoKeye.NumberOfHdmi);
            systemIntKey.Add(FSConfigAdapter.IntKey.HotelMode, SystemInfoKeye.HotelMode);
        }

        /// <summary>
        /// String keys follow the same once-only initialization as the bool and int tables.
        /// </summary>
        private void InitializeStrKey()
        {
            if (systemStrKey != null)
            {
                return;
            }

            systemStrKey = new Dictionary<FSConfigAdapter.StrKey, SystemInfoKeye>();
            systemStrKey.Add(FSConfigAdapter.StrKey.LocalSet, SystemInfoKeye.LocalSet);
            systemStrKey.Add(FSConfigAdapter.StrKey.SwVersion, SystemInfoKeye.SwVersion);
            systemStrKey.Add(FSConfigAdapter.StrKey.SwVersionModel, SystemInfoKeye.SwVersionModel);
            systemStrKey.Add(FSConfigAdapter.StrKey.BuildString, SystemInfoKeye.BuildString);
            systemStrKey.Add(FSConfigAdapter.StrKey.TizenVersion, SystemInfoKeye.TizenVersion);
        }
    }
}
