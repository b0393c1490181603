/*
 * Picks how to switch the TV to the input described by a SourceInfo and then runs that switch.
 * ChangeSource maps the source type to a SourceChangeStrategy subclass, calls its ChangeSource
 * with the optional resource tuple and title prefix, and logs completion. For STB, IPTV and HDMI
 * inputs it uses the wizard instead of the TV viewer only when several checks pass: the port's
 * adaptive-EDID bit, MBR support, connection state, HDMI detection state, multiview and device
 * configuration. USB inputs go through SourceChangeViaSourcelist, which calls the source-list
 * service under a 5000 time limit, or launches the camera app when that service is not ready.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.Applications.Exceptions;
using Tizen.TV.Service.CoBA.Common;
// using Tizen.TV.Service.CoBA.Core.Event.EventArgs; (no file declares this namespace; nothing in it is used here)
// using Tizen.TV.Service.CoBA.Core.Event.EventHandler; (no file declares this namespace; nothing in it is used here)
// using Tizen.TV.Service.CoBA.Core.Event.Mapper; (no file declares this namespace; nothing in it is used here)
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI.API.Configuration;
using Tizen.TV.Service.CoBA.BPI.API.Source;
using Tizen.TV.Service.SourceList;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Stateless dispatcher; every call builds a fresh strategy object, so nothing is shared
    /// between calls.
    /// </summary>
    internal static class SourceChangeContext
    {
        /// <summary>
        /// resourceInfo and prefixTitle are not read here; they are handed unchanged to the chosen
        /// strategy.
        /// </summary>
        public static void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo = null, string prefixTitle = null)
        {
            SourceChangeStrategy sourceChangeStrategy = null;
            switch (sourceInfo.SourceType)
            {
                case SourceType.ATV:
                case SourceType.TV:
                case SourceType.SOURCE_TYPE_PANORAMA:
                case SourceType.SOURCE_TYPE_AIR:
                case SourceType.ISDBT:
                case SourceType.DTMB:
                case SourceType.NAVIGATION_ONE_SEG:
                case SourceType.SOURCE_TYPE_TV_SELF_SCAN:
                case SourceType.ISDB_CS1:
                case SourceType.ISDB_CS2:
                case SourceType.CADTV:
                // MEDIA_APP is grouped with the tuner types and always goes to the TV viewer.
                case SourceType.MEDIA_APP:
                    {
                        sourceChangeStrategy = new SourceChangeViaTVViewer();
                        break;
                    }
                case SourceType.STB:
                case SourceType.CABLE_STB:
                case SourceType.SATELLITE_STB:
                case SourceType.IP_TV:
                case SourceType.HDMI1:
                case SourceType.HDMI4:
                case SourceType.HDMI2:
                case SourceType.HDMI3:
                    {
                        // The && chain short-circuits, so MBR support and the HDMI connection are
                        // only queried for ports without the adaptive-EDID bit; any false result
                        // falls through to the TV viewer.
                        if (IsAdaptiveEDID(sourceInfo.SourceType) == false &&
                            SourceManager.GetInstance().IsMbrSupported() &&
                            SourceManager.GetInstance().IsHdmiConnected(sourceInfo.SourceType))
                        {
                            SourceManager.GetInstance().GetHdmiDetectionState(sourceInfo.SourceType, out string result);
                            // Only the exact strings "unknown" and "not_detected" can lead to the
                            // wizard; a detected device, multiview being on, or
                            // IsAutoDetectSupport returning false all pick the TV viewer.
                            if ((result == "unknown" || result == "not_detected") &&
                                CompSourceMultiviewCommon.IsMultiViewOn == false &&
                                IsAutoDetectSupport())
                            {
                                sourceChangeStrategy = new SourceChangeViaWizard();
                            }
                            else
                            {
                                sourceChangeStrategy = new SourceChangeViaTVViewer();
                            }
                        }
                        else
                        {
                            sourceChangeStrategy = new SourceChangeViaTVViewer();
                        }
                        break;
                    }
                case SourceType.APP:
                    {
                        sourceChangeStrategy = new SourceChangeViaAppControl();
                        break;
                    }
                case SourceType.SOURCE_TYPE_USB:
                case SourceType.SOURCE_TYPE_USB1:
                case SourceType.SOURCE_TYPE_USB2:
                case SourceType.USB:
                case SourceType.USBCAM:
                    {
                        sourceChangeStrategy = new SourceChangeViaSourcelist();
                        break;
                    }
                // Any type not listed, such as an unlisted HDMI index, throws before a strategy
                // runs, so the caller must catch it.
                default:
                    throw new Exception("Invalid Source Type");
            }
            // The DONE log is reached only when the strategy returns without throwing.
            sourceChangeStrategy.ChangeSource(sourceInfo, resourceInfo, prefixTitle);
            sourceChangeStrategy = null;
            FSLogger.InfoC("ChangeSource - DONE");
        }

        /// <summary>
        /// vconf key read as an integer bit mask of HDMI ports.
        /// </summary>
        private static readonly string HDMI_ADAPTIVE_EDID = "db/cec/hdmi-cable/replace_notification";
        private static bool IsAdaptiveEDID(SourceType sourceType)
        {
            bool result = false;
            try
            {
                // Any exception here, for example from the port conversion, is caught below and
                // yields false.
                int port = SourceTypeConverter.GetHdmiPortIndex(sourceType);
                // The vconf key holds one bit per HDMI port, bit 0 being port 1. Port 3 gives 1 <<
                // 2 = 4, so this port is adaptive when bit 4 is set in the stored value.
                int port_value = (1 << (port - 1));

                // A non-zero return from GetInt means the read failed; the throw is caught below,
                // so the port counts as not adaptive and the MBR checks go on.
                if (TV.System.Vconf.GetInt(HDMI_ADAPTIVE_EDID, out int edid_value) == 0)
                {
                    result = ((port_value & edid_value) != 0);
                    FSLogger.InfoC($"Current|EDID:[{port_value}|{edid_value}] => Adaptive EDID Port:[{(result ? "T" : "F")}]");
                }
                else
                    throw new Exception($"Cannot get {HDMI_ADAPTIVE_EDID}");
            }
            catch (Exception ex)
            {
                FSLogger.InfoC($"Exception: {ex.Message}");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Reads each configuration value, logs it, and combines them into one yes/no for using the
        /// HDMI auto-detection wizard.
        /// </summary>
        private static bool IsAutoDetectSupport()
        {
            // Only a menu string starting with "OFF" turns detection off; a null string leaves it
            // on.
            bool autodetection = true;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CONFIG_STR_MENU_AUTOMATIC_INPUT, out string menu);
            if (menu?.StartsWith("OFF") == true)
                autodetection = false;
            FSLogger.ErrorC($"  HDMI Auto Detection Menu : {(autodetection ? "T" : "F")}");

            bool smartcontrol = false;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CONFIG_BOOL_BEZEL_SUPPORT_SMART_CONTROL, out smartcontrol);
            FSLogger.ErrorC($"  Quavilor Smart Control : {(smartcontrol ? "T" : "F")}");

            bool irblaster = true;
            // The callee must assign an out argument, so the value the call leaves decides, not
            // the initializer.
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CONFIG_BOOL_PERI_IR_BLASTER, out irblaster);
            FSLogger.ErrorC($"  IR Blaster : {(irblaster ? "T" : "F")}");

            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CONFIG_BOOL_IR_BLASTING_FOR_CX_CORE, out bool irblasting);
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CONFIG_BOOL_IR_ONE_REMOTE_FOR_CX_CORE, out bool sonata);
            // Cx core support counts as present when either IR blasting or the one-remote option
            // is set.
            bool cxcore = (irblasting || sonata);
            FSLogger.ErrorC($"  Support Cx Core : [{(cxcore ? "T" : "F")}] <= [IrBlasting:{(irblasting ? "T" : "F")}|IrOneRemote:{(sonata ? "T" : "F")}]");

            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CONFIG_BOOL_MENU_HOTPLUG_AUTO_DETECT, out bool husky);
            FSLogger.ErrorC($"  Support Hotplug Auto Detect : {(husky ? "T" : "F")}");

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_INT_AUTODETECT_WIZARD, out int wizard);
            FSLogger.InfoC($"  Auto Detection Wizard Support : {wizard}");

            bool production = false;
            // Production mode is detected only by whether this file exists.
            FileInfo file_mode = new FileInfo("/tmp/FACTORY_PRODCUTION");
            production = file_mode.Exists;
            FSLogger.ErrorC($"  Production Mode : {(production ? "T" : "F")}");

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_INT_TV_TO_MOBILE, out int tv2mobile);
            FSLogger.ErrorC($"  TV to Mobile : {tv2mobile}");

            bool result = false;
            // All of these must hold for true: menu not OFF, hotplug auto detect on, wizard
            // setting exactly 1, no production file, and TV-to-mobile setting 0.
            if (autodetection)
                if (husky &&
                    wizard == 1 &&
                    production == false &&
                    tv2mobile == 0)
                    result = true;
            // Veto applied last: lacking smart control or the IR blaster forces false unless cx
            // core is on. Example: smartcontrol true, irblaster false, cxcore false gives false
            // even if every check above passed; with cxcore true the earlier result stands.
            if ((smartcontrol == false || irblaster == false) &&
                cxcore == false)
                result = false;

            FSLogger.ErrorC($"Result : {(result ? "T" : "F")}");
            return result;
        }
    }

    /// <summary>
    /// Common contract for the switch methods chosen by SourceChangeContext.ChangeSource.
    /// </summary>
    internal abstract class SourceChangeStrategy
    {
        public abstract void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo, string prefixtitle);
    }

    /// <summary>
    /// Used for the USB and USB camera source types.
    /// </summary>
    internal class SourceChangeViaSourcelist : SourceChangeStrategy
    {
        public SourceChangeViaSourcelist()
        {
        }

        public override void ChangeSource(SourceInfo sourceInfo, Tuple<string, string> resourceInfo, string prefixtitle)
        {
            FSLogger.InfoC("ChangeSource - SourceChangeViaSourcelist");
            FSLogger.InfoC($"  Source Type:[{FSLogger.GetEnumName(sourceInfo.SourceType)}], UniqueKey:[{sourceInfo.UniqueKey}]");

            // When the source service is not ready no switch is attempted: a USB camera opens the
            // camera app directly, other types show the try-again popup.
            if (SourceManager.GetInstance().IsSourceServiceReady() == false)
            {
                FSLogger.InfoC("SourceService is not ready");

                if (sourceInfo.SourceType == SourceType.USBCAM)
                {
                    LaunchCameraLauncher();
                }
                else
                {
                    Globals.ShowUpdatingTryAgainMessageBySysPopup();
                }
                return;
            }

            // A null or empty UniqueKey throws "Invalid Request" to the caller, including for
            // USBCAM even though its switch below does not use the key.
            if (sourceInfo.UniqueKey?.Length > 0)
            {
                try
                {
                    // The lambda ignores its object argument; a false return is treated as a
                    // timeout of the 5000 limit and turned into an exception.
                    bool is_success = FSTimeoutCall.Run<object>((object o) =>
                    {
                        switch (sourceInfo.SourceType)
                        {
                            case SourceType.USB:
                            case SourceType.SOURCE_TYPE_USB:
                                // Only USB and SOURCE_TYPE_USB move multiview focus to the
                                // contents app before switching; USB1 and USB2 do not.
                                CompSourceMultiviewCommon.RequestToSetFocusedVSID("com.quavilor.tv.mycontents");
                                break;
                        }

                        if (sourceInfo.SourceType == SourceType.USBCAM)
                        {
                            // The camera switch is by type alone; every other type is switched
                            // with its unique key.
                            Tizen.TV.Service.SourceList.SourceList.ChangeSource(Convert.ToInt32(sourceInfo.SourceType));
                        }
                        else
                        {
                            Tizen.TV.Service.SourceList.SourceList.ChangeSourceWithUniqueKey(Convert.ToInt32(sourceInfo.SourceType), sourceInfo.UniqueKey);
                        }
                    }, null, 5000);
                    if (is_success == false)
                    {
                        throw new InvalidOperationException("Timeout - SourceChangeViaSourcelist");
                    }
                }
                catch (Exception e)
                {
                    // Timeouts and service errors end here and are only logged, so the caller sees
                    // a normal return.
                    FSLogger.ErrorC($"Cannot change to [{FSLogger.GetEnumName(sourceInfo.SourceType)}][{sourceInfo.UniqueKey}] : {e.Message}");
                }
            }
            else
            {
                throw new Exception("Invalid Request");
            }
        }

        /// <summary>
        /// Sends a launch request for the camera app; launch errors are logged and not rethrown.
        /// </summary>
        private void LaunchCameraLauncher()
        {
            try
            {
                FSLogger.InfoC("Launch camera launcher");
                AppControl usbCamLauncherAppControl = new AppControl { ApplicationId = "com.quavilor.tv.camera-launcher" };
                // Extra data passed to the camera app: home-return enabled, the caller name, and
                // the camera start type.
                usbCamLauncherAppControl.ExtraData.Add("__K_EX_ENABLE_HOME_RETURN", "true");
                usbCamLauncherAppControl.ExtraData.Add("__caller", "usbcam-sourceprovider");
                usbCamLauncherAppControl.ExtraData.Add("__start_type", "START_TYPE_SOURCE_CAM");
                AppControl.SendLaunchRequest(usbCamLauncherAppControl);
            }
            catch (LaunchRejectedException e)
            {
                FSLogger.InfoC("AppControl LaunchRejectedException!: " + e.Message);
            }
            catch (TimeoutException e)
            {
                FSLogger.InfoC("AppControl TimeoutException: " + e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Error(e.Message);
            }
        }
    }
}
