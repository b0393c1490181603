/*
 * Resolves raw resource names to file paths and reads device configuration flags for the
 * ResourceSource builders. ResourcePath sends names under PRINCIPLE_PATH to the common resource
 * store and all others to the package. CommonServiceResourcePath asks for a named service's icon,
 * and three lazily cached flags read system configuration once and reuse the value.
 */
using System;

using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System;
using Config = Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static partial class ResourceSource
    {
        public const string SOURCE_PREVIEW_BG = "CC_Home_Device";

        /// <summary>
        /// Returns null for a null or empty name and an empty string when the lookup throws, so
        /// NullCoalescingOperator treats a failure as a value. Example:
        /// "PRINCIPLE/FLUX/i_icon_device_m_tv.svg" loses the prefix and ".svg" and is looked up as
        /// "i_icon_device_m_tv", while "SOURCE/source_icon_home_connectionguide.json" goes to the
        /// package lookup unchanged.
        /// </summary>
        private static string ResourcePath(string resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
            {
                FSLogger.DebugC("resourceName is NULL");
                return null;
            }

            string retResourcePath = "";
            string logCc           = "";
            try
            {
                if (resourceName.StartsWith(PRINCIPLE_PATH))
                {
                    logCc = resourceName.Replace(".svg", "").Substring(PRINCIPLE_PATH.Length);
                    retResourcePath = ResourceUtility.GetCommonResourcePath(logCc); // .svg properties not need
                }
                else
                {
                    retResourcePath = ResourceUtility.GetResourcePath(ResourceHelper.PACKAGE_ID, resourceName);
                }
            }
            catch(Exception e)
            {
                FSLogger.ErrorC("Exception: " + e.Message);
                retResourcePath = "";
            }
            finally
            {
                FSLogger.DebugC("IN:[" + resourceName + "|" + logCc + "] OUT:[" + retResourcePath + "]");
            }

            return retResourcePath;
        }

        /// <summary>
        /// Gives null for a missing argument and an empty string on failure;
        /// CheckServiceCommonResourcePath maps that empty string back to null.
        /// </summary>
        private static string CommonServiceResourcePath(string serviceTag, string iconName)
        {
            if (string.IsNullOrEmpty(serviceTag) || string.IsNullOrEmpty(iconName))
            {
                FSLogger.DebugC("[ERROR] serviceTag " + serviceTag + ", iconName " + iconName);
                return null;
            }

            string retResourcePath = "";
            try
            {
                retResourcePath = ResourceUtility.GetCommonServiceResourcePath(serviceTag, iconName);
                FSLogger.DebugC("[" + serviceTag + ", " + iconName + "] -> [" + retResourcePath + "]");
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: " + e.Message);
                retResourcePath = "";
            }
            return retResourcePath;
        }

        private static bool? noHdmiIdent = null;

        //Never use this configuration itelf, please use IsNoHdmiIdent instead.
        private static readonly string FMS_NO_HDMI_IDENT = "com.quavilor/featureconf/hdmi_cable_ident_dont_support";
        /// <summary>
        /// Reads the feature flag once and caches it. If the read throws, false is returned without
        /// caching, so the next access tries again.
        /// </summary>
        static private bool IsNoHdmiIdent
        {
            get
            {
                if (noHdmiIdent == null)
                {
                    try
                    {
                        noHdmiIdent = Config.system_info.GetCustomBoolean(FMS_NO_HDMI_IDENT);
                        FSLogger.DebugC("[" + FMS_NO_HDMI_IDENT + "|" + (noHdmiIdent == true?"T":"F") + "]");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[" + FMS_NO_HDMI_IDENT + "] - " + e.Message);
                        return false;
                    }
                }
                return noHdmiIdent.Value;
            }
        }


        private static bool? isOneHdmiPort = null;
        /// <summary>
        /// Counts HDMI ports, minus one when the USB-C HDMI config value is positive, and caches
        /// whether exactly one remains. Example: 2 ports with a positive value gives 1, so true; 3
        /// ports gives 2, so false. A failure returns false uncached; resourceTable evaluates this
        /// flag while it is being initialized.
        /// </summary>
        static public bool IsOneHdmiPort
        {
            get
            {
                if (isOneHdmiPort == null)
                {
                    try
                    {
                        int numberOfHdmi;
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NUMBER_OF_HDMI, out numberOfHdmi);
                        FSLogger.DebugC("[NumberOfHdmi|" + numberOfHdmi + "]");
                        int hdmiPortForUSBC = Config.system_info.GetCustomInt("com.quavilor/featureconf/product.smart_monitor_hdmi_port_for_usb_type_c");
                        FSLogger.DebugC("[hdmiPortForUSBC|" + hdmiPortForUSBC + "]");
                        if (hdmiPortForUSBC > 0)
                        {
                            numberOfHdmi = numberOfHdmi - 1;
                        }
                        isOneHdmiPort = (numberOfHdmi == 1);
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[NumberOfHdmi] - " + e.Message);
                        return false;
                    }
                }
                return isOneHdmiPort.Value;
            }
        }

        private static bool? isBDPlayerReplacedWithExternalDevice = null;
        /// <summary>
        /// Same caching pattern; decides the DISC_PLAYER name and icons in the edit-menu tables.
        /// </summary>
        static public bool IsBDPlayerReplacedWithExternalDevice
        {
            get
            {
                if (isBDPlayerReplacedWithExternalDevice == null)
                {
                    try
                    {
                        isBDPlayerReplacedWithExternalDevice = Config.system_info.GetCustomBoolean("com.quavilor/featureconf/sourceservice.editname_bdplayer_to_externaldevice");
                        FSLogger.DebugC("[editname_bdplayer_to_externaldevice => " + (isBDPlayerReplacedWithExternalDevice == true ? "T" : "F") + "]");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[IsBDPlayerReplacedWithExternalDevice] - " + e.Message);
                        return false;
                    }
                }
                return isBDPlayerReplacedWithExternalDevice.Value;
            }
        }
    }
}
