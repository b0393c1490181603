/*
 * Builds a list of attached USB storage devices by reading the platform source list, keeping only
 * entries of USB source type, fetching each one's USB data and reading its size and free space
 * through DriveInfo. The public constructor reuses that list to pick one device by mount path,
 * while IsValidMountPath asks the USB device manager directly instead. A static flag remembers
 * once the source service has reported ready, so later GetUSBs calls skip that check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.TV.System.Manager;
using Tizen.TV.Service.SourceList;
using System.IO;

namespace Tizen.TV.Service.CoBA.Common {
    public sealed partial class USBInfo {
        public string Name { get; private set; } = null;
        public string MountPath { get; private set; } = null;
        public Int64 TotalSize { get; private set; } = 0;
        public Int64 TotalFreeSize { get; private set; } = 0;

        /// <summary>
        /// Looks the device up by scanning a fresh GetUSBs result for an exact, case-sensitive
        /// match on mount path. When GetUSBs fails it returns an empty or partial list, so a
        /// temporary source-service problem also surfaces here as the ArgumentException.
        /// </summary>
        public USBInfo(string mountPath)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            foreach (var usb in GetUSBs())
            {
                if (usb.MountPath == mountPath)
                {
                    Name = usb.Name;
                    MountPath = usb.MountPath;
                    TotalSize = usb.TotalSize;
                    TotalFreeSize = usb.TotalFreeSize;
                    break;
                }
            }

            // A matching entry whose detected name is null also ends in the exception, because
            // Name stays null after the copy.
            if (Name == null || MountPath == null)
            {
                throw new ArgumentException("cannot find " + mountPath);
            }
        }

        /// <summary>
        /// Used only by GetUSBs, which fills the properties through their private setters in an
        /// object initializer.
        /// </summary>
        private USBInfo()
        {
        }

        public static List<USBInfo> GetUSBs()
        {
            FSPrivilegeUtil.PrivilegeChecker();

            using (var time = new CheckTime(nameof(USBInfo)+"."+nameof(GetUSBs), nameof(GetUSBs), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 103))
            {
                List<USBInfo> usbList = new List<USBInfo>();

                // Every failure below, including the not-ready case, is caught and logged, and the
                // devices added so far are still returned.
                try
                {
                    if (!IsSourceServiceReady())
                    {
                        throw new Exception("Source Serivce is not ready yet!!!");
                    }

                    List<SourceItem> sourceList = null;
                    // The lambda writes into the captured local, so sourceList stays null if the
                    // call never assigns it; 5000 is the timeout value handed to FSTimeoutCall.
                    FSTimeoutCall.Run<object>(o =>
                    {
                        SourceList.SourceList.GetSourceList(out sourceList);
                    }, null, 5000, nameof(GetUSBs), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 115);

                    if (sourceList == null)
                    {
                        throw new InvalidOperationException("GetSourceList returns NULL");
                    }

                    using(var enumerator = sourceList.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            SourceItem item = enumerator.Current;

                            // The enum is converted to its integer value because sourceType is
                            // compared as an int.
                            if (item.sourceType != Convert.ToInt32(SourceType.USB))
                            {
                                continue;
                            }

                            USBData usbData = null;
                            FSTimeoutCall.Run<object>(new FSTimeoutCall.FunctionCall<object>((object o) =>
                            {
                                SourceList.SourceList.GetUsbData(item.uniqueKey, out usbData);
                            }), null, 5000, nameof(GetUSBs), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 133);

                            // Items with no USB data are skipped rather than treated as an error,
                            // so the result can have fewer entries than there are USB sources.
                            if (usbData == null)
                            {
                                continue;
                            }

                            Int64 usbSize = 0;
                            Int64 usbFreeSize = 0;
                            // DriveInfo is opened on the device path, which also becomes
                            // MountPath. If it throws for one item, the outer catch stops the loop
                            // and later USB items are dropped from the result.
                            DriveInfo info = new DriveInfo(usbData.devicePath);
                            usbSize = info.TotalSize;
                            usbFreeSize = info.TotalFreeSpace;

                            usbList.Add(new USBInfo()
                            {
                                Name = item.detectedName,
                                MountPath = usbData.devicePath,
                                TotalSize = usbSize,
                                TotalFreeSize = usbFreeSize
                            });
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e, nameof(GetUSBs), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 163);
                }

                return usbList;
            }
        }

        /// <summary>
        /// Check of if it's valid mount path or not.
        /// 
        /// If it can get the USB Data, this returns True.
        /// </summary>
        /// <param name="mountPath">CloudUSB::USBInfo.MountPath </param>
        /// <returns></returns>
        public static bool IsValidMountPath(string mountPath)
        {
            FSPrivilegeUtil.PrivilegeChecker();

            // Both locals are set inside the lambda, so valid stays false if the call throws, the
            // device list is null, or no entry's mount path matches exactly.
            List<UsbDeviceData> usbDeviceDataList = null;
            bool valid = false;
            try
            {
                FSTimeoutCall.Run<object>(o =>
                {
                    usbDeviceDataList = UsbDevice.GetDeviceList(UsbClassE.UsbClassMstorage);
                    valid = usbDeviceDataList?.Any(usb => usb.GetMountPath() == mountPath) ?? false;
                }, null, 5000, nameof(IsValidMountPath), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 182);
            }
            catch (Exception e)
            {
                FSLogger.Error(e, nameof(IsValidMountPath), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 190);
            }

            FSLogger.InfoC("MountPath: [%s1|%s2]", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, mountPath, valid ? "T" : "F", null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(IsValidMountPath), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 193);
            return valid;
        }

        private static bool sourceServiceReady = false;
        /// <summary>
        /// Only a ready result is cached. A not-ready answer is not stored, so each later call asks
        /// ServiceReadyChecker again, passing 0 as its second argument.
        /// </summary>
        private static bool IsSourceServiceReady()
        {
            if(sourceServiceReady == true)
            {
                return true;
            }

            if (ServiceReadyChecker.WaitServiceReady("/run/user/5001/source_service_ready", 0))
            {
                FSLogger.InfoC("Ready to use SourceList", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(IsSourceServiceReady), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 209);
                sourceServiceReady = true;
                return true;
            }
            else
            {
                FSLogger.InfoC("SourceList is not ready yet!!!", 9999999, 9999999L, 9999999L, 9999999L, 9999999L, null, null, null, null, null, 9999999.0, 9999999.0, 9999999.0, 9999999.0, 9999999.0, nameof(IsSourceServiceReady), "/home/abuild/rpmbuild/BUILD/csapi-tv-service-coba-1.5.0/Tizen.TV.Service.CoBA.Common/Tizen.TV.Service.CoBA.Common/Util/USBInfo.cs", 214);
                return false;
            }
        }
    } 
}
