using System;
using System.Collections.Generic;
using Tizen;

namespace SmartView
{

    /// <summary>
    /// A class to handle device details
    /// </summary>

    public class Device
    {
         /// <summary>
         /// The single shared checker runs in every Device constructor call.
         /// </summary>
         static private PrivilegeUtil privTest = new PrivilegeUtil();
        private const string LogTag = "smartviewsdk-api";
        // key map
        private const string DUID_KEY = "duid";
        private const string MODEL_KEY = "model";
        private const string DESCRIPTION_KEY = "description";
        private const string NETWORK_TYPE_KEY = "networkType";
        private const string SSID_KEY = "ssid";
        private const string IP_KEY = "ip";
        private const string FIRMWARE_VERSION_KEY = "firmwareVersion";
        private const string NAme_KEY = "name";
        private const string ID_KEY = "id";
        private const string UDN_KEY = "udn";
        private const string RESOLUTION_KEY = "resolution";
        private const string COUNTRY_CODE_KEY = "countryCode";
        /// <summary>
        /// The platform is read from the upper-case key "OS", unlike the camel-case keys around it.
        /// </summary>
        private const string PLATFORM_KEY = "OS";
        private const string WIFIMAC_KEY = "wifiMac";

        /// <summary>
        /// Device unique ID.
        /// </summary>
        public string Duid { get; }
        /// <summary>
        /// Device model info.
        /// </summary>
        public string Model { get; }
        /// <summary>
        /// Device description.
        /// </summary>
        public string Description { get; }
        /// <summary>
        /// Device Network type.
        /// </summary>
        public string NetworkType { get; }
        /// <summary>
        /// Device connected SSID.
        /// This information only works with network type "Wi-Fi".
        /// </summary>
        public string Ssid { get; }
        /// <summary>
        /// Device IP address.
        /// </summary>
        public string Ip { get; }
        /// <summary>
        /// Device firmware version.
        /// </summary>
        public string FirmwareVersion { get; }
        /// <summary>
        /// Device name.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Device UID.
        /// </summary>
        public string Id { get; }
        /// <summary>
        /// Device UPnP UDN
        /// </summary>
        public string Udn { get; }
        /// <summary>
        /// Device resolution.
        /// </summary>
        public string Resolution { get; }
        /// <summary>
        /// Device country code.
        /// </summary>
        public string CountryCode { get; }
        /// <summary>
        /// Device platform.
        /// </summary>
        public string Platform { get; }
        /// <summary>
        /// Device WiFi Mac Address
        /// </summary>
        public string WifiMac { get; }
        /// <summary>
        /// Every one of the fourteen keys must be present with a non-null value. A missing key
        /// throws KeyNotFoundException, and a null value throws NullReferenceException from
        /// ToString.
        /// </summary>
        private Device(Dictionary<string, object> data)
        {
            try 
            {
                // The privilege check runs before any field is read, so a denied caller fails
                // before the data is touched.
                privTest.PrivilegeChecker();
                this.Duid = data[DUID_KEY].ToString();
                this.Model = data[MODEL_KEY].ToString();
                this.Description = data[DESCRIPTION_KEY].ToString();
                this.NetworkType = data[NETWORK_TYPE_KEY].ToString();
                this.Ssid = data[SSID_KEY].ToString();
                this.Ip = data[IP_KEY].ToString();
                this.FirmwareVersion = data[FIRMWARE_VERSION_KEY].ToString();
                this.Name = data[NAme_KEY].ToString();
                this.Id = data[ID_KEY].ToString();
                this.Udn = data[UDN_KEY].ToString();
                this.Resolution = data[RESOLUTION_KEY].ToString();
                this.CountryCode = data[COUNTRY_CODE_KEY].ToString();
                this.Platform = data[PLATFORM_KEY].ToString();
                this.WifiMac = data[WIFIMAC_KEY].ToString();
            }
            catch (MethodAccessException e)
            {
                Log.Fatal(LogTag, "MethodAccessException , Access Denied for Method");
                throw e;
            }

        }

        /// <summary>
        /// This is the only public way to build a Device. It applies the same privilege check and
        /// the same key requirements as the constructor.
        /// </summary>
        public static Device Create(Dictionary<string, object> data)
        {
            return new Device(data);
        }
        /// <summary>
        /// To string.
        /// Return Device details as a string.
        /// </summary>
        public override string ToString()
        {
            // The fields are joined with blank lines between them. Ssid is not included here,
            // although the constructor sets it.
            return Id + "\n\n" + Name + "\n\n" + Duid + "\n\n" + Model + "\n\n" + Ip + "\n\n" + Description
                + "\n\n" + NetworkType + "\n\n" + FirmwareVersion + "\n\n" + Udn + "\n\n" + Resolution
                + "\n\n" + CountryCode + "\n\n" + Platform + "\n\n" + WifiMac;
        }
    }
}
