/*
 * Picks the icon resource for an input source and turns it into a Live TV resource path. Most
 * source kinds map to one fixed icon id. HDMI inputs also consult the micro-HDMI check and
 * IsOneHdmiPort, which reads the port count from config once and caches it in a static field.
 */
using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static class SourceResource
    {
        /// <summary>
        /// Cached answer of IsOneHdmiPort; null means the config has not yet been read
        /// successfully.
        /// </summary>
        private static bool? isOneHdmiPort = null;
        public static string GetSourceIconPath(Source sourceType)
        {
            // Every switch branch overwrites this, so the initial value only mirrors the fallback.
            var resId = "i_icon_device_m_hdmi";

            switch (sourceType)
            {
                case Source.Atv:
                case Source.AV1:
                case Source.AV2:
                    resId = "i_icon_device_m_av";
                break;

                case Source.COMPONENT1:
                case Source.COMPONENT2:
                case Source.COMPONENT3:
                    resId = "i_icon_device_m_component";
                break;

                case Source.Dvi:
                case Source.DVI2:
                case Source.DVI3:
                    resId = "i_icon_device_m_dvi";//dvi
                break;

                // Each HDMI case checks in this order: a micro-HDMI port gives the micro-HDMI
                // icon, a single-port set gives the plain HDMI icon, and otherwise the numbered
                // icon is used. The _PC and _DVI sources map to ports five to eight. For example,
                // HDMI2_PC on a set with two ports and no micro-HDMI yields i_icon_device_m_hdmi6.
                case Source.HDMI1:
                    resId = SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI1)?"i_icon_device_m_microhdmi":IsOneHdmiPort?"i_icon_device_m_hdmi":"i_icon_device_m_hdmi1";
                break;
                case Source.HDMI2:
                    resId = SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI2)?"i_icon_device_m_microhdmi":IsOneHdmiPort?"i_icon_device_m_hdmi":"i_icon_device_m_hdmi2";
                break;
                case Source.HDMI3:
                    resId = SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI3)?"i_icon_device_m_microhdmi":IsOneHdmiPort?"i_icon_device_m_hdmi":"i_icon_device_m_hdmi3";
                break;
                case Source.HDMI4:
                    resId = SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI4)?"i_icon_device_m_microhdmi":IsOneHdmiPort?"i_icon_device_m_hdmi":"i_icon_device_m_hdmi4";
                break;
                case Source.HDMI1_PC:
                    resId = SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI5)?"i_icon_device_m_microhdmi":IsOneHdmiPort?"i_icon_device_m_hdmi":"i_icon_device_m_hdmi5";
                break;
                case Source.HDMI2_PC:
                    resId = SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI6)?"i_icon_device_m_microhdmi":IsOneHdmiPort?"i_icon_device_m_hdmi":"i_icon_device_m_hdmi6";
                break;
                case Source.HDMI1_DVI:
                    resId = SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI7)?"i_icon_device_m_microhdmi":IsOneHdmiPort?"i_icon_device_m_hdmi":"i_icon_device_m_hdmi7";
                break;
                case Source.HDMI2_DVI:
                    resId = SourceTypeConverter.CheckReplacedWithMicroHdmi(SourceType.HDMI8)?"i_icon_device_m_microhdmi":IsOneHdmiPort?"i_icon_device_m_hdmi":"i_icon_device_m_hdmi8";
                break;

                case Source.DisplayPort:
                    resId = "i_icon_device_m_dpport";
                break;

                case Source.HDBASET:
                    resId = "i_icon_device_m_hdbt";
                break;

                case Source.USBC:
                    resId = "i_icon_device_m_usbc";
                break;

                // Any source not listed above, including unknown values, falls back to the plain
                // HDMI icon.
                default:
                    resId = "i_icon_device_m_hdmi";
                break;
            }

            return ResourceHelper.GetResourcePathLiveTV(resId, "PRINCIPLE");
        }

        public static bool IsOneHdmiPort
        {
            get
            {
                // The port count is read on first use only; after that the cached value is
                // returned.
                if (isOneHdmiPort == null)
                {
                    try
                    {
                        int numberOfHdmiAsInternal = 0;
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfHdmiPorts, out numberOfHdmiAsInternal);
                        FSLogger.DebugC("[NumberOfHdmi|%d1]", numberOfHdmiAsInternal);
                        // Example: a config value of 1 caches true, while 0 or 3 caches false.
                        isOneHdmiPort = numberOfHdmiAsInternal == 1;
                    }
                    catch (Exception ex)
                    {
                        FSLogger.ErrorC("Exception:[NumberOfHdmi] - %s1", ex.Message);
                        // On failure, false is returned without caching, so the next access reads
                        // the config again.
                        return false;
                    }
                }

                return (bool)isOneHdmiPort;
            }
        }
    }
}
