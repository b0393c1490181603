/*
 * Decides whether content resolution runs in this process or through the separate CoSS service,
 * then builds the matching resolver. An explicit Standalone or Service request is honoured and
 * Test is treated as Service. Auto, or any other value, is resolved by checking a marker file
 * first and then the device's DDR size setting. Standalone also initializes CoSS locally before
 * its resolver is created.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ContentSharing.Resolver;
using Tizen.TV.System.Config;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    internal static class ContentResolverFactory
    {
        private const string TAG = "[CoSS] ";

        /// <summary>
        /// Marker file for an already running service; only its existence is checked, never its
        /// contents.
        /// </summary>
        public static readonly string COSS_SERVICE_MODE_RUNNING_FLAG = "/home/owner/share/coss-service";

        public static IContentResolver CreateContentResolver(IContentResolverListener listener, UserConfigurationInfo userConfigurationInfo, RuntimeMode mode)
        {
            RuntimeMode coordinatedMode = mode;
            switch (mode)
            {
                case RuntimeMode.Test:             coordinatedMode = RuntimeMode.Service; break;
                case RuntimeMode.Standalone:
                case RuntimeMode.Service :         coordinatedMode = mode; break;
                case RuntimeMode.Auto:
                default:
                    // On the Auto path the marker file wins over the memory check, so an existing
                    // file forces Service mode whatever the DDR size is.
                    global::System.IO.FileInfo file = new global::System.IO.FileInfo(COSS_SERVICE_MODE_RUNNING_FLAG);
                    if (file.Exists)
                    {
                        FSLogger.Info(TAG + "Already running in Service Mode!");
                        coordinatedMode = RuntimeMode.Service;
                    }
                    else {
                        int ddr;
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.RSCS_SYSTEMINFO_INT_DDR_SIZE_GB, out ddr);
                        SystemInfoDdrE ddrE = (SystemInfoDdrE)ddr;
                        FSLogger.Info(TAG + $"DDR Memory Size : {ddrE}");
                        // Both sides are compared as unsigned values. A DDR enum value below
                        // D250MB selects Standalone; any value at or above it selects Service.
                        if((uint)ddrE < (uint)SystemInfoDdrE.D250MB) {
                            FSLogger.Info(TAG + "CoSS Service is not running on this model (DDR is less than 2.5G)");
                            coordinatedMode = RuntimeMode.Standalone;
                        } else {
                            coordinatedMode = RuntimeMode.Service;
                        }
                    }
                    break;
            }
            FSLogger.Info(TAG + $"RuntimeMode:[Original:{mode}|Coordinated:{coordinatedMode}]");

            switch (coordinatedMode)
            {
                case RuntimeMode.Standalone :
                    // Only the standalone path initializes CoSS in this process, and it does so
                    // before the resolver is constructed.
                    CoSS.Initialize();
                    return new ContentResolverStandalone(listener, userConfigurationInfo);
                case RuntimeMode.Service :
                    return new ContentResolverService(listener, userConfigurationInfo);
                default:
                    throw new ArgumentException(TAG + $"Invalid RuntimeMode:{mode}");
            }
        }
    }
}
