using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
	/// <summary>
	/// One input source as the source list gives it (type, names, icons, unique key, connection and power state,
	/// MBR activity, setting method, edit state), what the core works out for it (category, conditions, icon kept
	/// per edited name, the source it replaced) and, for a USB device, its data.
	/// </summary>
	public class SourceInfo
	{
		public SourceType SourceType { get; set; }
		public SourceCategory SourceCategory { get; set; }
		public SourceCondition Conditions { get; set; }
		public string EditName { get; set; }
		public string DetectedName { get; set; }
		public string EditDeviceType { get; set; }
		public int DeviceTypeEditState { get; set; }
		public string IconPath { get; set; }
		public string OrgIconPath { get; set; }
		public Dictionary<string, string> EditIconPath { get; set; } = new Dictionary<string, string>();
		public string LauncherFocusedIconPath { get; set; }
		public string LauncherUnfocusedIconPath { get; set; }
		public string UniqueKey { get; set; }
		public bool ConnectionState { get; set; }
		public SourcePowerState PowerState { get; set; }
		public SourceMbrActivityIndex MbrActivityIndex { get; set; }
		public SourceMbrActivityMode MbrActivityMode { get; set; }
		public SourceSettingMethod SettingMethod { get; set; }
		public string ExtraPreSourceID { get; set; }
		public string UsbCalledApp { get; set; }
		public string UsbDeviceType { get; set; }
		public string UsbDeviceName { get; set; }
		public string UsbVendorName { get; set; }
		public string UsbVolumeName { get; set; }
		public string UsbDevicePath { get; set; }
		public bool mounted { get; set; }

		/// <summary>A USB device's folder exists (the source list, 009, shows an original USB tile connected so).</summary>
		public bool IsExistPath => !string.IsNullOrEmpty(UsbDevicePath) && global::System.IO.Directory.Exists(UsbDevicePath);

		/// <summary>A USB device's folder exists and is mounted.</summary>
		public bool IsAccessiblePath => IsExistPath && mounted;

		/// <summary>
		/// MBR activity indexes without an active device: NoMbrActivity is the reset index (-1, Current); no file gives
		/// the tuner display partition's, placed past the known ones.
		/// </summary>
		public static class MbrActivity
		{
			public const SourceMbrActivityIndex NoMbrActivity = SourceMbrActivityIndex.Current;
			public const SourceMbrActivityIndex TunerDisplayPartition = SourceMbrActivityIndex.Max + 2;
		}
	}
}
