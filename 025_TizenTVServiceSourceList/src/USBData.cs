/*
 * Holds one USB device's description. Its properties have only getters, so values are set only
 * through one of the two constructors.
 */
using System;
using System.ComponentModel;

namespace Tizen.TV.Service.SourceList
{
    /// <summary>
    /// A class that contains USB device information.
    /// </summary>
    public class USBData
    {
        /// <summary>
        /// Hidden from editors and marked obsolete. Objects built with it keep volumeName null,
        /// while USBDataConverter always uses the six-argument constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("USBData constructor without volumename is deprecated, please use new constructor instead.")]
        public USBData(string calledApp, string deviceType, string deviceName, string vendorName, string devicePath)
        {
            this.calledApp = calledApp;
            this.deviceType = deviceType;
            this.deviceName = deviceName;
            this.vendorName = vendorName;
            this.devicePath = devicePath;
        }
        public USBData(string calledApp, string deviceType, string deviceName, string vendorName, string volumeName, string devicePath)
        {
            this.calledApp = calledApp;
            this.deviceType = deviceType;
            this.deviceName = deviceName;
            this.vendorName = vendorName;
            this.volumeName = volumeName;
            this.devicePath = devicePath;
        }
        public string calledApp { get; }
        public string deviceType { get; }
        public string deviceName { get; }
        public string vendorName { get; }
        public string volumeName { get; }
        public string devicePath { get; }
    }
}
