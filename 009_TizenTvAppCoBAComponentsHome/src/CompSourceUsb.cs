/*
 * Represents a USB storage source on the home screen. Instances come from CreateSourceInstance
 * with their source info, and one CompSourceUsbElement renders the tile. The menu delegates fill a
 * detail view with the device name, total size, used size and picture mode, and build the payload
 * for a format request on the device path. IsDuplicated decides which instances count as
 * duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public delegate void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo);
    public delegate void DelegateGetPayloadForHddFormat(out Dictionary<string, string> payload);
    public class CompSourceUsb : CompSourceBase
    {
        public static readonly string CLASS_ID = "s/source.layer.usb";

        public CompSourceUsb(Component parent, string instanceId, SourceInfo sourceInfo)
            : base(parent, CLASS_ID, instanceId, sourceInfo)
        {
            Elements = new Element[] { new CompSourceUsbElement(this) };
            CurrentElement = Elements[0];
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return CreateSourceInstance(typeof(CompSourceUsb), parent, instanceId);
        }

        public override bool IsUsb()
        {
            return true;
        }

        /// <summary>
        /// Copies always count as duplicates. An original counts as one when its instance ID
        /// contains the device path followed by a dot; for example, path "/mnt/usb1" makes any ID
        /// containing "/mnt/usb1." a duplicate. Otherwise the base rule decides.
        /// </summary>
        public override bool IsDuplicated()
        {
            if (IsOriginalComponent())
            {
                string mountFilterPath = SourceInfo!.UsbDevicePath + ".";
                if (InstanceID.Contains(mountFilterPath))
                {
                    FSLogger.ErrorC("InstaceID : " + InstanceID + " is mount path");
                    return true;
                }
                return base.IsDuplicated();
            }
            else
            {
                return true;
            }
        }

        public override void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            FSLogger.InfoC("DelegateGetDetailInformation() called!!!");
            ResourceSource.UsbDetailInfo _viewInfo = new ResourceSource.UsbDetailInfo();

            // Both sizes stay 0 when USBInfo throws, so the view then shows zero total and zero
            // used.
            long totalSize = 0;
            long totalFreeSize = 0;
            try
            {
                var usbInfo = new USBInfo(SourceInfo!.UsbDevicePath);

                totalSize = usbInfo.TotalSize;
                totalFreeSize = usbInfo.TotalFreeSize;
            }
            catch (Exception e)
            {
                FSLogger.InfoC("Exception: " + e.Message);
            }

            Picture.GetCurrentPictureMode(out string pictureMode);

            _viewInfo.Name = SourceInfo!.UsbDeviceName;
            _viewInfo.TotalSize = Globals.SizeToString(totalSize);
            // Used size is total minus free; for example, 1000 total and 400 free give 600 before
            // formatting.
            _viewInfo.UsedSize = Globals.SizeToString(totalSize - totalFreeSize);
            _viewInfo.PictureMode = pictureMode;

            viewInfo = _viewInfo;
        }

        public override void DelegateGetPayloadForHddFormat(out Dictionary<string, string> payload)
        {
            // The payload is created before the try, so if reading the device path throws, the
            // caller still gets the keys added up to that point.
            payload = new Dictionary<string, string>();
            try
            {
                payload.Add("cmd", "source_format");
                payload.Add("called_app", Tizen.TV.Service.CoBA.Common.DB.PACKAGE_NAME);
                payload.Add("uri", SourceInfo!.UsbDevicePath);

                foreach (var item in payload)
                {
                    FSLogger.Error("   " + item.Key + "/" + item.Value);
                }
            }
            catch (Exception e)
            {
                FSLogger.InfoC("Exception: " + e.Message);
            }

        }
    }
}
