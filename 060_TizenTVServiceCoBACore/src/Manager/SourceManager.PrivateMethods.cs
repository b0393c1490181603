/*
 * Private helpers of the source manager that check HDMI sources against the configured port count,
 * apply a user's edit of a source's name and device type, read provider settings from
 * configuration, build source IDs and react to power changes. The edit path first checks the
 * source ID under sourceInfoLock and parses the edit result JSON. It then calls the source list
 * setters inside five-second timeout wrappers and records the edited device type back under the
 * same lock. On power on it refreshes the source list and current source and starts a flag thread;
 * on any other state it clears two readiness flags and hands a snapshot of the source dictionary
 * to the mounted-list cache.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    #region SourceManager
    public sealed partial class SourceManager : FSPowerManager.IListener
    {
        #region Private_Methods
        /// <summary>
        /// Returns true only for HDMI1 to HDMI8 whose port index lies between 1 and the configured
        /// HDMI connection count. For example, with numOfHdmi 3, a source the converter maps to
        /// index 3 passes, while index 4 fails.
        /// </summary>
        bool _IsValidHdmiSource(SourceType sourceType)
        {
            // The config call's return value is discarded and only the out value is used; a count
            // of zero rejects every source before the switch is reached.
            _ = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SystemInfoNumOfHdmiConnections, out int numOfHdmi);
            if (numOfHdmi == 0)
            {
                FSLogger.DebugC("The number of Hdmi is 0");
                return false;
            }

            bool isValid = false;

            switch (sourceType) // Only for HDMI except the PC
            {
                case Manager.SourceType.HDMI1:
                case Manager.SourceType.HDMI2:
                case Manager.SourceType.HDMI3:
                case Manager.SourceType.HDMI4:
                case Manager.SourceType.HDMI5:
                case Manager.SourceType.HDMI6:
                case Manager.SourceType.HDMI7:
                case Manager.SourceType.HDMI8:
                    int PortIndex = SourceTypeConverter.GetHdmiPortIndex(sourceType);
                    // The range is inclusive at both ends, so an index of 0 or below from the
                    // converter counts as invalid.
                    if (1 <= PortIndex && PortIndex <= numOfHdmi)
                    {
                        isValid = true;
                    }
                    break;
                // Any other source type stays invalid and is only logged.
                default:
                    FSLogger.DebugC("%s1 is not hdmi source!", sourceType);
                    break;
            }

            return isValid;
        }

        /// <summary>
        /// Applies the result of an edit to the platform source list. previousEditPayload holds the
        /// values before editing: sourceId, sourceNumber and mbrIndex are required, while
        /// deviceType, sourceTypeName and sourceName are optional. resultJson holds the new
        /// sourceName, deviceType and index. Returns false when the source ID is unknown or when
        /// any step inside the try throws.
        /// </summary>
        bool _SetEditInfoToSourceList(Dictionary<string, string> previousEditPayload, string resultJson)
        {
            if (previousEditPayload == null)
            {
                throw new NullReferenceException("previousEditPayload is null");
            }

            // A missing sourceId key throws KeyNotFoundException here, outside the try block, so
            // the exception reaches the caller just like the null check above.
            string sourceID = previousEditPayload["sourceId"].ToString();

            // This first existence check releases the lock before the slow source list calls, so
            // the entry is checked again at the end.
            lock (sourceInfoLock)
            {
                if (!previousSourceInfoList.ContainsKey(sourceID))
                {
                    FSLogger.ErrorC("SourceID:[%s1] does not exist!!!", sourceID);
                    return false;
                }
            }

            try
            {
                string sourceName = null;
                string deviceType = null;
                int index = 0;

                using (JsonMap json = new JsonMap())
                {
                    json.Parse(resultJson);
                    sourceName = json.GetValueStr(json.GetNode("sourceName"));
                    deviceType = json.GetValueStr(json.GetNode("deviceType"));
                    // A missing index node yields 0 through GetValueOrDefault, which later counts
                    // neither as -1 nor as greater than 0.
                    index = json.GetValueInt(json.GetNode("index")).GetValueOrDefault();
                }

                // sourceNumber and mbrIndex must be numeric strings; a format error is caught
                // below and the method returns false.
                int sourceType = Convert.ToInt32(previousEditPayload["sourceNumber"].ToString());
                int mbrActivityIndex = Convert.ToInt32(previousEditPayload["mbrIndex"].ToString());
                FSLogger.DebugC("EDIT INFO - SourceName[%s1] DeviceType[%s2] Index[%d1] SourceType[%d2] MbrActivityIndex[%d3]", index, sourceType, mbrActivityIndex, sourceName, deviceType);
                // processedDeviceType keeps the raw value, which may be null or empty, for the
                // original-source check and for the EditDeviceType stored at the end. deviceType
                // itself is replaced with the None category name so that the enum parse succeeds.
                string processedDeviceType = deviceType;
                if (String.IsNullOrEmpty(deviceType))
                {
                    deviceType = Manager.SourceCategory.None.ToString();
                }
                if (String.IsNullOrEmpty(sourceName))
                {
                    sourceName = "";
                }
                // The parse ignores case; a name outside SourceCategory throws ArgumentException,
                // which ends the method with false before any source list call.
                SourceCategory enumType = (SourceCategory)Enum.Parse(typeof(SourceCategory), deviceType, true);
                DeviceType deviceTypeID = ConvertSourceCategoryToDeviceType(enumType);

                string previousDeviceType;
                // A missing optional key throws KeyNotFoundException, which is caught here so the
                // fallback value is used instead.
                try
                {
                    previousDeviceType = previousEditPayload["deviceType"];
                }
                catch (Exception ex)
                {
                    FSLogger.DebugC("No previous deviceType!!! : %s1", ex.Message);
                    previousDeviceType = "none";
                }

                string previousSourceTypeName;
                try
                {
                    previousSourceTypeName = previousEditPayload["sourceTypeName"];
                }
                catch (Exception ex)
                {
                    FSLogger.DebugC("No previous sourceTypeName!!! : %s1", ex.Message);
                    previousSourceTypeName = "";
                }

                // sourceInfo is only dereferenced below when the first clause is false and index
                // is -1.
                GetSourceInfo(sourceID, out SourceInfo sourceInfo);

                // The edit name is cleared, and the selection is treated as the original source,
                // in two cases. The first is when no device type came back and the chosen name
                // equals the previous source type name; for example, no deviceType with sourceName
                // "HDMI 1" equal to sourceTypeName "HDMI 1". The second is when index is -1 and
                // the source has no detected name.
                if ((processedDeviceType == null && previousSourceTypeName == sourceName) || (index == -1 && String.IsNullOrEmpty(sourceInfo.DetectedName)))
                {
                    FSLogger.InfoC("Original Source was selected:[%s1] => Do NOT Set EditName", sourceName);
                    sourceName = "";
                }

                {
                    string previousSourceName;
                    try
                    {
                        previousSourceName = previousEditPayload["sourceName"];
                    }
                    catch (Exception ex)
                    {
                        FSLogger.DebugC("No previous sourceName!!! : %s1", ex.Message);
                        previousSourceName = "NONE";
                    }
                    // FSTimeoutCall.Run waits up to 5000 ms for the setter. On timeout it only
                    // logs an error, and the method goes on to the device type step.
                    if (!FSTimeoutCall.Run(o =>
                    {
                        FSLogger.DebugC("Set Source Edit Name - prev:[%s1]   new:[%s2]", previousSourceName, sourceName);
                        SourceList.SourceList.SetSourceEditName(sourceType, sourceName, mbrActivityIndex);
                    }, null, 5000))
                    {
                        FSLogger.ErrorC("Timeout - SourceList.SetSourceEditName");
                    }
                }

                FSLogger.DebugC("Set Source Device Type - prev:[%s1]   new:[%s2]", previousDeviceType, deviceType);
                // The device type is written only when a previous device type existed or a
                // positive index was chosen. For example, a previous value of "none" with index 0
                // or -1 skips the call.
                if (!previousDeviceType.Equals("none") || index > 0)
                {
                    if (!FSTimeoutCall.Run(o =>
                    {
                        FSLogger.DebugC("SetSourceDeviceType");
                        SourceList.SourceList.SetSourceDeviceType(sourceType, (int)deviceTypeID, mbrActivityIndex);
                    }, null, 5000))
                    {
                        FSLogger.ErrorC("Timeout - SourceList.SetSourceDeviceType");
                    }
                }

                // The entry is checked again because it may have been removed while the lock was
                // released during the source list calls. The raw processedDeviceType is stored
                // here, not the value replaced with None.
                lock (sourceInfoLock)
                {
                    if (previousSourceInfoList.ContainsKey(sourceID))
                    {
                        previousSourceInfoList[sourceID].EditDeviceType = processedDeviceType;
                    }
                    else
                    {
                        FSLogger.ErrorC("SourceID:[%s1] does not exist!!!", sourceID);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Reads the MSO contract string and returns true only when it is JSON whose strProSetting
        /// field is exactly "Yes". The value "No", an empty string, unparsable JSON or any other
        /// field value gives false.
        /// </summary>
        bool _HasProviderSetting()
        {
            _ = FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.productMsoContract, out string resultJson);
            FSLogger.InfoC("ontv support setting : %s1", resultJson);

            // These two plain values are rejected without any JSON parsing.
            if (resultJson == "No" || resultJson == "")
            {
                return false;
            }

            try
            {
                FSLogger.InfoC("ontv support ");
                string strProSetting = null;

                using (JsonMap json = new JsonMap())
                {
                    json.Parse(resultJson);
                    strProSetting = json.GetValueStr(json.GetNode("strProSetting")); // string or null
                }

                if (strProSetting != "Yes")
                {
                    return false;
                }
                FSLogger.InfoC("ontv support ");
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
                return false;
            }

            FSLogger.InfoC("ontv support setting end");
            return true;
        }


        /// <summary>
        /// Finds the provider's TV source from the mso config. The
        /// config.str_additional_info_with_json_format field is itself a JSON string, which is
        /// parsed a second time to read strTvSource. An unknown or missing strTvSource returns true
        /// with Undefined. An empty or unparsable config, a missing nested string or an empty
        /// strLineUpID returns false with Undefined.
        /// </summary>
        bool _GetProviderSourceType(out SourceType sourceType)
        {
            _ = FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.mso, out string msoConfigValue);
            if (msoConfigValue is null ||
                msoConfigValue.Length == 0)
            {
                FSLogger.ErrorC("mso config is unset!!!");
                sourceType = Manager.SourceType.Undefined;
                return false;
            }
            FSLogger.InfoC("mso config : %s1", msoConfigValue);

            try
            {
                JsonNode jsonNode = JsonNode.Parse(msoConfigValue);
                // If the config node is missing, indexing the null node throws
                // NullReferenceException, and the catch turns that into a false result.
                string strUnEditableAdditionalInfo = (string)jsonNode["config"]["str_additional_info_with_json_format"] ?? null;
                if (string.IsNullOrWhiteSpace(strUnEditableAdditionalInfo))
                {
                    throw new Exception("Invalid additionalInfoObj");
                }
                JsonNode additionalInfoJsonNode = JsonNode.Parse(strUnEditableAdditionalInfo);
                string strLineUpID = (string)additionalInfoJsonNode["strLineUpID"] ?? null;
                // strLineUpID only has to be present and non-empty; its value is not used further.
                if (string.IsNullOrEmpty(strLineUpID))
                {
                    throw new Exception("Invalid strLineUpID");
                }
                string strTvSource = (string)additionalInfoJsonNode["strTvSource"]; // string or null
                FSLogger.InfoC("Provider Source:[%s1]", strTvSource);

                // Matching is exact and case-sensitive, so "hdmi1" falls through to Undefined.
                switch (strTvSource)
                {
                    case "TV":
                        sourceType = Manager.SourceType.TV;
                        break;
                    case "HDMI1":
                        sourceType = Manager.SourceType.HDMI1;
                        break;
                    case "HDMI2":
                        sourceType = Manager.SourceType.HDMI2;
                        break;
                    case "HDMI3":
                        sourceType = Manager.SourceType.HDMI3;
                        break;
                    case "HDMI4":
                        sourceType = Manager.SourceType.HDMI4;
                        break;
                    case "HDMI5":
                        sourceType = Manager.SourceType.HDMI5;
                        break;
                    case "HDMI6":
                        sourceType = Manager.SourceType.HDMI6;
                        break;
                    case "HDMI7":
                        sourceType = Manager.SourceType.HDMI7;
                        break;
                    case "HDMI8":
                        sourceType = Manager.SourceType.HDMI8;
                        break;
                    // The generic AV and COMP names carry no port number and map to the first port
                    // of each kind.
                    case "AV":
                        sourceType = Manager.SourceType.AV1; // Mapping with AV1
                        break;
                    case "COMP":
                        sourceType = Manager.SourceType.COMP1; // Mapping with COMP1
                        break;
                    default:
                        sourceType = Manager.SourceType.Undefined;
                        break;
                }

                return true;
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                sourceType = Manager.SourceType.Undefined;
                return false;
            }
        }
        #endregion

        #region IListener
        void FSPowerManager.IListener.OnPowerChange(FSPowerManager.State current, FSPowerManager.State previous)
        {
            switch (current)
            {
                case FSPowerManager.State.On:
                    FSLogger.InfoC("Power State changed to ON");

                    _TryToUpdateSourceList(false);

                    _TryToUpdateCurrentSource();

                    // FlagSettingThread runs with Delay5Sec and Delay90Sec on a new thread, so the
                    // power callback returns without waiting on those delays.
                    new Thread(() => FlagSettingThread(Delay.Delay5Sec, Delay.Delay90Sec)).Start();
                    break;
                default:
                    // Any state other than On clears both readiness flags.
                    myContentsPreloadReady = false;
                    sourceUpdateReady = false;

                    Dictionary<string, SourceInfo> tmpDictionary = new Dictionary<string, SourceInfo>();
                    lock (sourceInfoLock)
                    {
                        // The copy is made under sourceInfoLock, and the lock is released before
                        // BuildCachedMountedList runs. The dictionary is a new one, but it holds
                        // the same SourceInfo objects as the shared list.
                        tmpDictionary = new Dictionary<string, SourceInfo>(previousSourceInfoList);
                    }
                    SourceListHelper.BuildCachedMountedList(tmpDictionary);
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Returns true whenever readyForUse is not Done, and also when powerManager is null. It
        /// returns false only when the manager is ready and the power manager reports a state other
        /// than On.
        /// </summary>
        bool IsPowerOn()
        {
            if (readyForUse != ReadyForUse.Done)
            {
                FSLogger.ErrorC("SourceManager State: [%s1] ==> Skip IsPowerOn()", readyForUse);
                return true;
            }
            else if (powerManager != null && powerManager.PowerState() != FSPowerManager.State.On)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a source ID from the type name. USB, PTP, DLNA, RVU and WIDI sources get a slash
        /// and the UniqueKey appended. AV, COMP and HDMI sources get a slash and the activity
        /// index, so HDMI2 with MbrActivityIndex 1 gives "HDMI2/1". All other types give the bare
        /// name.
        /// </summary>
        private string _GenerateSourceID(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                throw new NullReferenceException("sourceInfo is null");
            }
            try
            {
                string sourceID = sourceInfo.SourceType.ToString();
                switch (sourceInfo.SourceType)
                {
                    case Manager.SourceType.USB:
                    case Manager.SourceType.PTP:
                    case Manager.SourceType.DLNA:
                    case Manager.SourceType.RVU:
                    case Manager.SourceType.WIDI:
                    {
                        sourceID += "/" + sourceInfo.UniqueKey;
                        break;
                    }

                    case Manager.SourceType.AV1:
                    case Manager.SourceType.AV2:
                    case Manager.SourceType.AV3:
                    case Manager.SourceType.COMP1:
                    case Manager.SourceType.COMP2:
                    case Manager.SourceType.COMP3:
                    case Manager.SourceType.HDMI1:
                    case Manager.SourceType.HDMI2:
                    case Manager.SourceType.HDMI3:
                    case Manager.SourceType.HDMI4:
                    case Manager.SourceType.HDMI5:
                    case Manager.SourceType.HDMI6:
                    case Manager.SourceType.HDMI7:
                    case Manager.SourceType.HDMI8:
                    {
                        // A negative MbrActivityIndex adds no suffix, so every negative index of
                        // one type shares the bare type name, such as "HDMI2".
                        if (sourceInfo.MbrActivityIndex >= 0)
                        {
                            sourceID += "/" + Convert.ToInt32(sourceInfo.MbrActivityIndex);
                        }
                        break;
                    }
                }
                FSLogger.DebugC("SourceID : %s1", sourceID);
                return sourceID;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Error : %s1", e.Message);
                return null;
            }
        }

        /// <summary>
        /// Posts a high-priority event whose callback first notifies the provider's private
        /// listener of a current source change and then its public listener of a source info
        /// change. The notifications run when FSEventManager dispatches the callback.
        /// </summary>
        private void _TryToUpdateCurrentSource()
        {
            var currentTime = FSLogger.CurrentTime();
            FSLogger.DebugC("_TryToUpdateCurrentSource. %s1", currentTime.ToString());
            FSEventManager.Send(
                new FSEventManager.FunctionCallback<FSEventManager.Object>(_ => {
                    (SourceManager.GetInstance().provider as IPrivateListener).OnCurrentSourceChanged();
                    (SourceManager.GetInstance().provider as IListener).OnSourceInfoChanged();
                }),
                new FSEventManager.Object(null, Array.Empty<object>()),
                FSEventManager.Priority.High);
        }
    }
    #endregion

}
