/*
 * Queries platform services about devices attached to HDMI inputs: brand names of devices in a
 * set-top-box chain, per-port connection and detection state, CEC receiver topology, and whether a
 * source counts as a cable box. Platform calls that can block run through FSTimeoutCall with a
 * 5000 ms limit. Timeouts, exceptions and empty results become null, false or Unknown instead of
 * being thrown. Detection state is read from a comma-separated config string. The cable-box checks
 * use the fields stored in SourceInfo until readyForUse reaches Phase2, and recompute category and
 * MBR mode after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.System;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Hdmicec;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSAssertion;


namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class SourceManager : FSPowerManager.IListener
    {
        #region [STB] Brand Name for Activating Smart Hub from STB Mode

        /// <summary>
        /// Sets brandName to null when no activity info can be obtained. Otherwise it becomes a
        /// two-slot list: slot 0 holds the first device's brand and slot 1 the second's. Each slot
        /// is filled only when that device type is TV or AudioSystem and stays null otherwise. For
        /// example, a TV first device and some other second device give [brand, null].
        /// </summary>
        private void _GetBrandNameForSTB(SourceType sourceType, out List<string> brandName)
        {
            ActivityInfoUnit activityInfoUnit = null;
            try
            {
                // The lambda writes activityInfoUnit through the closure, and Run returns false
                // when the 5000 ms limit expires. On timeout the local is reset to null, so any
                // value the lambda assigned is discarded.
                bool ret = FSTimeoutCall.Run<object>(
                    (object o) => {
                        // Convert.ToInt32 passes the numeric value of the SourceType enum member
                        // to the platform call.
                        Mbr.GetActivityInfoBySourceForStb(Convert.ToInt32(sourceType), out activityInfoUnit);
                    },
                    null,
                    5000,
                    nameof(_GetBrandNameForSTB), _strFile
                );
                if (ret == false)
                {
                    FSLogger.ErrorC("Timeout - Mbr.GetActivityInfoBySourceForStb");
                    activityInfoUnit = null;
                }
            }
            catch (NullReferenceException nrex)
            {
                // A NullReferenceException from the Mbr call means "no info", so it is logged at
                // debug level rather than reported as an exception.
                FSLogger.DebugC("Mbr return null: %s1", nrex.Message);
                activityInfoUnit = null;
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex, nameof(_GetBrandNameForSTB), _strFile);
                activityInfoUnit = null;
            }

            if (activityInfoUnit == null)
            {
                FSLogger.InfoC("%s1 : No Brand Name", FSLogger.GetEnumName(sourceType));
                brandName = null;
                return;
            }

            // Both slots are created up front, so callers can always index 0 and 1 on a non-null
            // result even when neither brand qualifies.
            brandName = new List<string>() { null, null };

            if (activityInfoUnit?.firstDeviceType == MbrDeviceType.TV || activityInfoUnit?.firstDeviceType == MbrDeviceType.AudioSystem)
            {
                brandName[0] = activityInfoUnit.firstBrand.ToString();
                FSLogger.InfoC("1st Brand: %s1", brandName[0]);
            }


            if (activityInfoUnit?.secondDeviceType == MbrDeviceType.TV || activityInfoUnit?.secondDeviceType == MbrDeviceType.AudioSystem)
            {
                brandName[1] = activityInfoUnit.secondBrand.ToString();
                FSLogger.InfoC("2nd Brand: %s1", brandName[1]);
            }
        }

        #endregion
        #region Hdmi Detection State

        /// <summary>
        /// Maps HDMI1 through HDMI8 to their integer port config keys. Any other source returns
        /// false without reading config. Only a stored value of exactly 1 counts as connected.
        /// </summary>
        private bool _IsHdmiConnected(SourceType sourceType)
        {
            int hdmiConnected;
            switch (sourceType)
            {
                case Manager.SourceType.HDMI1:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VFSCONFIG_INT_PORT_HDMI1, out hdmiConnected);
                    break;

                case Manager.SourceType.HDMI2:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VFSCONFIG_INT_PORT_HDMI2, out hdmiConnected);
                    break;

                case Manager.SourceType.HDMI3:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VFSCONFIG_INT_PORT_HDMI3, out hdmiConnected);
                    break;

                case Manager.SourceType.HDMI4:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VFSCONFIG_INT_PORT_HDMI4, out hdmiConnected);
                    break;

                case Manager.SourceType.HDMI5:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VFSCONFIG_INT_PORT_HDMI5, out hdmiConnected);
                    break;

                case Manager.SourceType.HDMI6:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VFSCONFIG_INT_PORT_HDMI6, out hdmiConnected);
                    break;

                case Manager.SourceType.HDMI7:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VFSCONFIG_INT_PORT_HDMI7, out hdmiConnected);
                    break;

                case Manager.SourceType.HDMI8:
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VFSCONFIG_INT_PORT_HDMI8, out hdmiConnected);
                    break;

                default:
                    return false;
            }

            return hdmiConnected == 1;
        }

        #region [Unit Test]

        /// <summary>
        /// HDMI Detection State
        /// </summary>
        /// <param name="value">value[0] : detectionState, value[1] : deviceSetter</param>
        internal bool GetHdmiDetectionStateAndSetter(SourceType sourceType, out Tuple<string, string> value)
        {
            // value is assigned only after a successful split, so it stays null on every false
            // return that happens before or during parsing.
            value = null;

            // Each HDMI port has its own string config key, separate from the integer keys used by
            // _IsHdmiConnected.
            FSConfigAdapter.StrKey key;
            switch (sourceType)
            {
                case Manager.SourceType.HDMI1:
                    key = FSConfigAdapter.StrKey.VFSCONFIG_STR_PORT_HDMI1;
                    break;

                case Manager.SourceType.HDMI2:
                    key = FSConfigAdapter.StrKey.VFSCONFIG_STR_PORT_HDMI2;
                    break;

                case Manager.SourceType.HDMI3:
                    key = FSConfigAdapter.StrKey.VFSCONFIG_STR_PORT_HDMI3;
                    break;

                case Manager.SourceType.HDMI4:
                    key = FSConfigAdapter.StrKey.VFSCONFIG_STR_PORT_HDMI4;
                    break;

                case Manager.SourceType.HDMI5:
                    key = FSConfigAdapter.StrKey.VFSCONFIG_STR_PORT_HDMI5;
                    break;

                case Manager.SourceType.HDMI6:
                    key = FSConfigAdapter.StrKey.VFSCONFIG_STR_PORT_HDMI6;
                    break;

                case Manager.SourceType.HDMI7:
                    key = FSConfigAdapter.StrKey.VFSCONFIG_STR_PORT_HDMI7;
                    break;

                case Manager.SourceType.HDMI8:
                    key = FSConfigAdapter.StrKey.VFSCONFIG_STR_PORT_HDMI8;
                    break;

                default:
                    return false;
            }

            // A failed read and an empty string are treated alike: both are logged and return
            // false.
            if (!FSConfigAdapter.GetInstance().GetConfigStr(key, out string detection) ||
                string.IsNullOrEmpty(detection))
            {
                FSLogger.ErrorC("GetConfigStr error - key: %s1", FSLogger.GetEnumName(key));
                return false;
            }

            try
            {
                // Only the first two comma fields are used, so "a,b,c" gives ("a","b"). A string
                // with no comma, such as "detected", makes dt[1] throw IndexOutOfRangeException.
                // That exception is caught below, the method returns false, and value stays null.
                // "detected,CEC" gives ("detected","CEC") and returns true.
                string[] dt = detection.Split(',');
                string detectedState = dt?[0];
                string detectedBy = dt?[1];
                value = new Tuple<string, string>(detectedState, detectedBy);
                FSLogger.DebugC("%s1 Detection State : %s2, %s3"
                    , FSLogger.GetEnumName(sourceType), detectedState, detectedBy);
                return detectedState != null && detectedBy != null && value != null;
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex, nameof(GetHdmiDetectionStateAndSetter), _strFile);
            }

            return false;
        }

        /// <summary>
        /// Wrapper that keeps only the detection state (Item1) from GetHdmiDetectionStateAndSetter.
        /// detectionState stays null and the method returns false whenever the underlying read or
        /// parse fails.
        /// </summary>
        private bool _GetHdmiDetectionState(SourceType sourceType, out string detectionState)
        {
            detectionState = null;
            try
            {
#pragma warning disable CSIsNull009 // Use the != null check
                if (GetHdmiDetectionStateAndSetter(sourceType, out Tuple<string, string> value))
                {
                    detectionState = value?.Item1;
                    FSLogger.DebugC("%s1 Detection State : %s2", FSLogger.GetEnumName(sourceType), detectionState);
                    return detectionState != null;
                }
#pragma warning restore CSIsNull009 // Use the != null check
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex, nameof(_GetHdmiDetectionState), _strFile);
            }
            return false;
        }

        #endregion

        /// <summary>
        /// True only when the state string equals "detected" exactly, using C# ordinal,
        /// case-sensitive string equality. False when the state cannot be read.
        /// </summary>
        private bool _IsHdmiDetected(SourceType sourceType)
        {
            return GetHdmiDetectionState(sourceType, out string detectionState) ?
                detectionState == "detected" :
                false;
        }
        #endregion

        #region Hdmi Cec Connection State

        /// <summary>
        /// Asks HDMI-CEC about the receiver on the port for sourceType and converts the integer
        /// result to ReceiverConnectionState. A timeout feeds -1 into that conversion and still
        /// returns true. Only an exception returns false, with the state set to Unknown.
        /// </summary>
        private bool _GetReceiverConnectionState(SourceType sourceType, out ReceiverConnectionState connectionState)
        {
            try
            {
                // The CEC API takes a port index, not a SourceType, so the source is converted
                // first.
                int hdmiPort = SourceTypeConverter.GetHdmiPortIndex(sourceType);
                int result = -1;

                bool ret = FSTimeoutCall.Run<object>(
                    (object o) => {
                        result = HdmiCec.CecIsOnlyReceiverConnected(hdmiPort);
                    },
                    null,
                    5000,
                    nameof(_GetReceiverConnectionState), _strFile
                );
                if (ret == false)
                {
                    FSLogger.ErrorC("Timeout - HdmiCec.CecIsOnlyReceiverConnected");
                    result = -1;
                }
                // Enum.ToObject accepts integers that match no defined member, so an unexpected
                // platform value passes through unchanged.
                connectionState = (ReceiverConnectionState)Enum.ToObject(typeof(ReceiverConnectionState), result);
                FSLogger.ErrorC("Receiver Connection State : SourceType [%s1], [%s2]", FSLogger.GetEnumName(sourceType), FSLogger.GetEnumName(connectionState));

                // Compares by the enums' underlying numbers. Every value numerically above HTS1st
                // is narrowed to one of two states by the second-depth check.
                if (connectionState > ReceiverConnectionState.HTS1st)
                {
                    // This call runs directly, without the timeout wrapper. Any exception it
                    // throws is caught below.
                    int secondDepth = HdmiCec.CecCheckIsSecondDepthAvailable();
                    FSLogger.ErrorC("CecCheckIsSecondDepthAvailable : %d1", secondDepth);
                    // A return of 1 means Detected2nd. Any other value, including errors, falls
                    // back to Receiver.
                    if (secondDepth == 1)
                    {
                        connectionState = ReceiverConnectionState.Detected2nd;
                    }
                    else
                    {
                        connectionState = ReceiverConnectionState.Receiver;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The out parameter must be assigned on this path too, so it is set to Unknown
                // before logging.
                connectionState = ReceiverConnectionState.Unknown;
                FSLogger.Exception(ex, nameof(_GetReceiverConnectionState), _strFile);
            }
            return false;
        }

        #endregion

        #region Identify CableBox or not

        /// <summary>
        /// Check LiveTV CABLE_BOX or not
        /// </summary>
        private bool _IsCableBox(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                FSLogger.ErrorC("SourceInfo is NULL");
                return false;
            }

            // Before Phase2, _SourceCategory and _MbrActivityMode are not called, and the decision
            // rests on the values already stored in sourceInfo.
            if (readyForUse < ReadyForUse.Phase2)
            {
                FSLogger.ErrorC("%s1 ===> use previous data [%s2|%s3|%s4]"
                    , FSLogger.GetEnumName(readyForUse)
                    , FSLogger.GetEnumName(sourceInfo.SourceCategory)
                    , FSLogger.GetEnumName(sourceInfo.MbrActivityIndex)
                    , FSLogger.GetEnumName(sourceInfo.MbrActivityMode)
                    );

                // A source is a cable box if its stored category is CABLE_BOX. A HOME_THEATER
                // source also counts when its MBR activity index is non-negative and its stored
                // mode is STBHTS.
                return
                    sourceInfo.SourceCategory == Manager.SourceCategory.CABLE_BOX
                    ||
                    (sourceInfo.SourceCategory == Manager.SourceCategory.HOME_THEATER
                    && sourceInfo.MbrActivityIndex >= 0
                    && sourceInfo.MbrActivityMode == SourceMbrActivityMode.STBHTS);
            }

            try
            {
                // After Phase2 the category is recomputed rather than taken from
                // sourceInfo.SourceCategory. Both values are logged when they differ from
                // CABLE_BOX.
                SourceCategory srcCategory = _SourceCategory(sourceInfo);
                if (srcCategory == Manager.SourceCategory.CABLE_BOX)
                {
                    return true;
                }

                FSLogger.ErrorC("Invalid Source: [%s1] [ORG:%s2]", FSLogger.GetEnumName(srcCategory), FSLogger.GetEnumName(sourceInfo.SourceCategory));

                // Applies the same home-theater exception as the early path, but with the MBR
                // activity mode recomputed by _MbrActivityMode.
                if (srcCategory == Manager.SourceCategory.HOME_THEATER
                     && sourceInfo.MbrActivityIndex >= 0)
                {
                    SourceMbrActivityMode mode = _MbrActivityMode(sourceInfo);
                    if (mode == SourceMbrActivityMode.STBHTS)
                    {
                        FSLogger.ErrorC("  But, MBR Activity Mode is [%s1]", FSLogger.GetEnumName(mode));
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex, nameof(_IsCableBox), _strFile);
                return false;
            }
        }

        /// <summary>
        /// Unlike _IsCableBox, this method has no readyForUse shortcut and always recomputes the
        /// category. A non-cable-box category goes through the same HOME_THEATER/STBHTS exception.
        /// A CABLE_BOX category passes only if MbrManager reports MBR as available for the source,
        /// or if the source matches the provider source type. For example, if HDMI2 is CABLE_BOX
        /// with MBR unavailable and the provider source is HDMI2, the result is true.
        /// </summary>
        private bool _IsLiveTVCableBox(SourceInfo sourceInfo)
        {
            if (sourceInfo == null)
            {
                FSLogger.ErrorC("SourceInfo is NULL");
                return false;
            }

            try
            {
                SourceCategory srcCategory = _SourceCategory(sourceInfo);
                if (srcCategory != Manager.SourceCategory.CABLE_BOX)
                {
                    FSLogger.ErrorC("Invalid Source: [%s1] [ORG:%s2]", FSLogger.GetEnumName(srcCategory), FSLogger.GetEnumName(sourceInfo.SourceCategory));

                    if (srcCategory == Manager.SourceCategory.HOME_THEATER
                         && sourceInfo.MbrActivityIndex >= 0)
                    {
                        SourceMbrActivityMode mode = _MbrActivityMode(sourceInfo);
                        if (mode == SourceMbrActivityMode.STBHTS)
                        {
                            FSLogger.ErrorC("  But, MBR Activity Mode is [%s1]", FSLogger.GetEnumName(mode));
                            return true;
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("Cannot get SourceCategory: %s1", ex.Message);
                return false;
            }

            // MBR availability is checked first. The provider comparison runs only when MBR is
            // unavailable for this source type.
            if (Singleton<MbrManager>.GetInstance().IsAvailable(sourceInfo.SourceType))
            {
                FSLogger.ErrorC("MBR Available [%s1][SC:%s2]", FSLogger.GetEnumName(sourceInfo.SourceType), FSLogger.GetEnumName(sourceInfo.SourceCategory));
                return true;
            }

            else
            {
                // The decision uses only the out value, compared directly with the source's own
                // SourceType.
                _GetProviderSourceType(out SourceType sourceTypeMso);
                {
                    if (sourceInfo.SourceType == sourceTypeMso)
                    {
                        FSLogger.ErrorC("MSO Provider Available [%s1][SC:%s2]", FSLogger.GetEnumName(sourceInfo.SourceType), FSLogger.GetEnumName(sourceInfo.SourceCategory));

                        return true;
                    }

                    else
                    {
                        FSLogger.ErrorC("Non-MBR or Non-MSO [%s1][SC:%s2]", FSLogger.GetEnumName(sourceInfo.SourceType), FSLogger.GetEnumName(sourceInfo.SourceCategory));
                        return false;
                    }
                }
            }
        }

        #endregion
    }
}
