/*
 * Registers two command names with the shared ServiceManager and routes each incoming command to a
 * view. Load must run before commands arrive, because it stores the handles that the finalizer
 * later unregisters. OnCommand compares the command name with InvariantCulture. The edit-source
 * command passes the whole value dictionary and the reply callback on to EditSourcePopupView,
 * while the USB command passes only the uiJson string. The classes below it are plain property
 * holders whose shape mirrors the edit-source description string.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// Coba Widget App implementation
    /// </summary>
    public class CobaSourceWidget : Singleton<CobaSourceWidget>, IHandleService
    {
        /// <summary>
        /// commands
        /// </summary>
        private static readonly string EDIT_SOURCE_POPUP_CMD = "launch_edit_source_popup";
        /// <summary>
        /// Description text sent with the registration; the concatenation yields "key: uiJson,
        /// value: {{editSourceInfo: {sourceId, ...}}, {fixedInfo: {...}} {deviceDataList}}".
        /// </summary>
        private static readonly string EDIT_SOURCE_POPUP_DOXYGEN = "key: uiJson, value: " + "{" + "{editSourceInfo: " + "{" + "sourceId, sourceNumber, mbrIndex, deviceType, sourceName, sourceData" + "}" + "}, " + "{fixedInfo: " + "{" + "popupTitle, deviceIcon, editName, ok, mixItems" + "}"+ "} " + "{deviceDataList}" + "}";
        
        private static readonly string USB_DETAIL_INFO_CMD = "launch_usb_detail_info";
        private static readonly string USB_DETAIL_INFO_DOXYGEN = "key: uiJson, value: {title, usb_icon, ok, device_type, name, picture_mode, space}";

        /// <summary>
        /// The command handle for EditSourcePopup
        /// </summary>
        private object commandEditSourcePopup = null;
        /// <summary>
        /// Handle returned by RegisterCommand in Load; it stays null until Load runs and is
        /// released only in the finalizer.
        /// </summary>
        private object commandUsbDetailInfo = null;

        /// <summary>
        /// Finalizer
        /// </summary>
        ~CobaSourceWidget()
        {
            FSLogger.DebugC();
            // Runs only when the garbage collector finalizes the instance; if Load never ran, both
            // handles passed here are still null.
            ServiceManager.GetInstance().UnregisterCommand(commandEditSourcePopup);
            ServiceManager.GetInstance().UnregisterCommand(commandUsbDetailInfo);
        }

        /// <summary>
        /// Load
        /// </summary>
        public void Load()
        {
            FSLogger.DebugC();
            // Calling Load again overwrites both stored handles, so the finalizer would unregister
            // only the latest pair.
            commandEditSourcePopup = ServiceManager.GetInstance().RegisterCommand(
                EDIT_SOURCE_POPUP_CMD,
                EDIT_SOURCE_POPUP_DOXYGEN,
                this);

            commandUsbDetailInfo = ServiceManager.GetInstance().RegisterCommand(
                USB_DETAIL_INFO_CMD,
                USB_DETAIL_INFO_DOXYGEN,
                this);
        }

        /// <summary>
        /// OnCommand
        /// </summary>
        public void OnCommand(string command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            FSLogger.InfoC("Command : %s1", command);

            // The comparison is exact apart from culture, so a command differing only in case
            // falls through to the unknown branch.
            if (string.Equals(command, EDIT_SOURCE_POPUP_CMD, StringComparison.InvariantCulture))
            {
                // Indexing the dictionary throws KeyNotFoundException when "uiJson" is absent, so
                // the view is never shown for such a request.
                FSLogger.InfoC("%s1", values["uiJson"]);
                EditSourcePopupView.Show(values, callback);
            }
            else if(string.Equals(command, USB_DETAIL_INFO_CMD, StringComparison.InvariantCulture))
            {
                FSLogger.InfoC("%s1", values["uiJson"]);
                // No callback is handed over here, so this command gets no reply from this method.
                USBDetailInfoView.Show(values["uiJson"]);
            }
            else
            {
                // Unknown commands are only logged; the reply callback is not invoked.
                FSLogger.ErrorC("Unknown Command:%s1", command);
            }
        }
    }
    
    /// <summary>
    /// [UserData for Information]
    /// </summary>
    class EditSourceUserData
    {
        public EditSourceInfo editSourceInfo { get; set; } = null;
        public FixedInfo fixedInfo { get; set; } = null;
        public List<DeviceData> deviceDataList { get; set; } = null;
    }

    /// <summary>
    /// edit source popup information
    /// </summary>
    class EditSourceInfo
    {
        public string sourceId { get; set; } = null;
        public string sourceNumber { get; set; } = null;
        public string mbrIndex { get; set; } = null;
        public string deviceType { get; set; } = null;
        public string sourceName { get; set; } = null;
        /// <summary>
        /// Not among the fields listed in the edit-source description string.
        /// </summary>
        public string ReplacedSourceName { get; set; } = null;
        public DeviceData sourceData { get; set; } = null;
    }

    /// <summary>
    /// Fixed Information
    /// </summary>
    class FixedInfo
    {
        public string popupTitle { get; set; } = null;
        public string deviceIcon { get; set; } = null;
        public string editName { get; set; } = null;
        public string ok { get; set; } = null;
        public string mixItems { get; set; } = null;
    }

    /// <summary>
    /// [Device Data]
    /// </summary>
    class DeviceData
    {
        public string enumType { get; set; } = null; 
        public string name { get; set; } = null;
        public string iconPath { get; set; } = null;
        /// <summary>
        /// Defaults to -1 rather than 0 when no value is assigned.
        /// </summary>
        public int index { get; set; } = -1;
    }

    /// <summary>
    /// Pairs one DeviceData with a selection flag; the data is set only by the constructor and read
    /// through GetDeviceData.
    /// </summary>
    class DeviceListItemData
    {
        private DeviceData data {get; set;} = null;

        public DeviceListItemData(DeviceData data)
        {
            this.data = data;
            // Every new item starts unselected, whatever data it wraps.
            this.Selected = false;
        }

        public DeviceData GetDeviceData()
        {
            return this.data;
        }

        public bool Selected { get; set; }
    }
}
