/*
 * Defines the View Information item for USB sources. When selected, it asks the owning component
 * through Handler for the USB detail data, turns it into JSON via ResourceSource, and passes the
 * JSON to the "launch_usb_detail_info" service. If that service is not ready, it only logs the
 * error.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class ViewInformationMenuItem : SourceMenuItemBase
    {
        
        /// <summary>
        /// A null Handler makes UpdateViewInformation throw on Invoke.
        /// </summary>
        public DelegateGetDetailInformation Handler { get; set; }

        public ViewInformationMenuItem(DelegateGetDetailInformation handler)
        {
            ID = "ViewInformation";
            VoiceType = VoiceMenuType.SourcesTile;
            Handler = handler;
            SourceMenuType = SourceMenuCreator.MenuItemType.ViewInformation;
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            // The JSON is built before the service check, so Handler runs even when the service is
            // not ready.
            string uiJson = UpdateViewInformation();
            Dictionary<string, string> payload = new Dictionary<string, string>();
            payload.Add("uiJson", uiJson);

            if(Singleton<ServiceManager>.GetInstance().IsServiceReady("launch_usb_detail_info"))
            {
                Singleton<ServiceManager>.GetInstance().InvokeService("launch_usb_detail_info", payload, null);
            }
            else
            {
                FSLogger.ErrorC("launch_usb_detail_info service is not ready");
            }
        }

        public string UpdateViewInformation()
        {
            Handler.Invoke(out ResourceSource.UsbDetailInfo detailInfo);
            string usbDetailInfoJson = ResourceSource.UsbDetailInfoResource(detailInfo);
            FSLogger.InfoC("USB Detail Info : %s1", usbDetailInfoJson);
            return usbDetailInfoJson;
        }

        public override void Update()
        {
            Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.ViewInformation);
        }
    }
}
