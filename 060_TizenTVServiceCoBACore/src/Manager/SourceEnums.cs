using System;
using System.Collections.Concurrent;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using BPIService = Tizen.TV.Service.CoBA.BPI.BPIService;

namespace Tizen.TV.Service.CoBA.Core
{
	namespace Manager
	{
		/// <summary>
		/// Bit flags. A source may carry several conditions at once, combined with | and tested
		/// with &amp;.
		/// </summary>
		[Flags]
		public enum SourceCondition
		{
			None = 0,
			BrandLogo = 1 << 0,
			Mbr = 1 << 1,
			Edited = 1 << 2,
			UltraHD = 1 << 3,
			MbrChanged = 1 << 4,
			HDBT = 1 << 5,
			/// <summary>
			/// Bits 0 to 6 are used, so the next new flag takes 1 &lt;&lt; 7.
			/// </summary>
			IsSourceNameReplaced = 1 << 6,
			// The source list's (009) other conditions.
			HDMI_CAM = 1 << 7,
			HDMI_HD_CONTENTS = 1 << 8,
			LIVETV = 1 << 9,
			ConnectedToPC = 1 << 10,
			MULTI_TUNE = 1 << 11,
			NoDevice = 1 << 12,
			Active = 1 << 13,
			Connected = 1 << 14,
			SubTitle = 1 << 15,
			Icon = 1 << 16,
			NoComputer = 1 << 17,
			NonLaptop = 1 << 18,
			PropertyBased = 1 << 7, // 008's
		}

		public enum SourcePowerState
		{
			Unknown = 0,
			On,
			Off,
			StandBy,
			NO_CAP,     // the source list's (009); no file gives its number
			S3_Resume, // 008's; no file gives its number
		}

		public enum SourceServiceType : int
		{
			Unknown = -1,
			TvService = 0,  // BPI_TV_SERVICE_TV,
			VcService,   // BPI_TV_SERVICE_VC,
			Rvu,	 // BPI_TV_SERVICE_RVU,
			Dlna,	 // BPI_TV_SERVICE_DLNA,
			Ptp,	 // BPI_TV_SERVICE_PTP,
			Usb,	 // BPI_TV_SERVICE_USB,
			Widi,    // BPI_TV_SERVICE_MIRRORING,
			AppSource,
			RemoteWorkspace, /* Remote Desktop */
			/// <summary>
			/// Values follow declaration order from 0, so inserting a member shifts every later
			/// value.
			/// </summary>
			UsbCam, /* USB CAM */
			HMT, /* head-mounted theater */
		}

		/// <summary>
		/// [Condition.Mbr] Category:  -1(Invalid), 0(None), 1(Cable Box), 2(Game Console), 3(PC), 4(Disc Player), 5(HomeTheater), 6(OTT)
		/// </summary>
		public enum SourceCategory
		{
			/// <summary>
			/// Numbering matches the summary above: Invalid -1, None 0, through OTT 6.
			/// </summary>
			Invalid = -1,
			None,
			CABLE_BOX,
			GAME_CONSOLE,
			PC,
			DISC_PLAYER,
			HOME_THEATER,
			OTT,
			// The source list's (009) kinds of source; no file gives their numbers.
			Unknown, DTV, ANALOG, MOBILE, URL, BROWSER, TUNER, HDMI, HDMIUniversal, USB, USB_DUAL_MODE, EXTERNAL, ExternalHub, Mirroring,
			HDMI_CEC, // 008's; no file gives the numbers of these three
			HDMI_ARC_eARC,
			HDMI_RSE,
		}

		public enum TVSourceType : int
		{
			NONE,
			RF,
			TVPlus,
		}

		/// <summary>
		/// [Condition.Mbr] SourceMbrActivityMode
		/// </summary>
		public enum SourceMbrActivityMode : int
		{
			/// <summary>
			/// None is -1, so STB starts at 0 and Max equals 10, the count of real modes.
			/// </summary>
			None = -1,
			STB,
			BD,
			HTSOut,
			HTSIn,
			STBHTS,
			BDHTS,
			OTT,
			OTTHTS,
			GAME,
			GAMEHTS,
			Max,
		}

		/// <summary>
		/// [Condition.Mbr]
		/// Active HDMI devices related to current displayed source.
		/// If there are multiple active devices, the device which was activated last would be set. If there is no active device, BPI_ML_IDX_RESET(-1) would be set.
		/// if ML_Activity_Index is -2, invalid index is set.
		/// </summary>
		public enum SourceMbrActivityIndex
		{
			Invalid = -2,
			Current = -1, // BPI_ML_IDX_CURRENT
			First = 0,    // BPI_ML_IDX_FIRST
			Second = 1,   // BPI_ML_IDX_SECOND
			Third = 2,    // BPI_ML_IDX_THIRD
			Fourth = 3,   // BPI_ML_IDX_FOURTH
			Fifth = 4,    // BPI_ML_IDX_FIFTH
			/// <summary>
			/// Max is 8 while named slots end at Fifth = 4, so indexes 5 to 7 are valid but
			/// unnamed.
			/// </summary>
			Max = 8,
			RfOneCoba, // 008's (the RF, TV key and TV Plus launches); no file gives its number
		}

		public enum SourceType
		{
			/// <summary>
			/// Values are explicit and non-contiguous, so never derive a source from its position
			/// or by arithmetic on a neighbour.
			/// </summary>
			Undefined = -1,
			TV = 0,
			AV1 = 1,
			AV2 = 2,
			AV3 = 3,
			COMP1 = 7,
			COMP2 = 8,
			COMP3 = 9,
			HDMI1 = 13,
			HDMI2 = 14,
			HDMI3 = 15,
			HDMI4 = 16,
			/// <summary>
			/// HDMI5 and later do not follow on from HDMI4 = 16; their values are 38, 39, 46 and
			/// 47.
			/// </summary>
			HDMI5 = 38,
			HDMI6 = 39,
			HDMI7 = 46,
			HDMI8 = 47,
			HDMIPBP = 40,
			PLAYBACK = 29,           // BPI_INPUT_SRC_PLAYBACK,
			DISPLAYPORT = 33,        // BPI_INPUT_SRC_DISPLAYPORT,
			OPS = 34,                // BPI_INPUT_SRC_OPS,
			USB_C = 41,              // BPI_INPUT_SRC_USBC,
			SDI1 = 42,               // BPI_INPUT_SRC_SDI1,
			SDI2 = 43,               // BPI_INPUT_SRC_SDI2,
			SDI3 = 44,               // BPI_INPUT_SRC_SDI3,
			SDI4 = 45,               // BPI_INPUT_SRC_SDI4,
			DVI1 = 20,               // BPI_INPUT_SRC_DVI1,
			DVI2 = 21,               // BPI_INPUT_SRC_DVI2,
			DVI3 = 22,               // BPI_INPUT_SRC_DVI3,
			USB = 53,                // BPI_INPUT_SRC_MEDIA,
			PTP = 55,                // BPI_INPUT_SRC_PTP,
			DLNA = 56,               // BPI_INPUT_SRC_DLNA,
			RVU = 57,                // BPI_INPUT_SRC_RVU,
			WIDI = 59,               // BPI_INPUT_SRC_NO_SUBINPUT_EXTERNAL,
			USBCAM = 67,             // BPI_INPUT_SRC_USBCAM,
			REMOTEWORKSPACE = 100000,// BPI_INPUT_SRC_REMOTE_DESKTOP
			OPTICAL,                 // no file gives its number
			HDMI_PC,                 // no file gives its number
			APP,                     // no file gives its number
			// The source list's (009) other inputs; no file gives their numbers.
			ATV, SOURCE_TYPE_PANORAMA, SOURCE_TYPE_AIR, ISDBT, DTMB, NAVIGATION_ONE_SEG, SOURCE_TYPE_TV_SELF_SCAN, ISDB_CS1, ISDB_CS2, CADTV,
			MEDIA_APP, STB, CABLE_STB, SATELLITE_STB, IP_TV, CUSTOM_IP, SOURCE_TYPE_USB, SOURCE_TYPE_USB1, SOURCE_TYPE_USB2,
			Dp1, Dp2, Dp3, Dp4, DpCon, Lan, HDMI1_DVI, HDMI1_PC, HDMI2_PC, WIDGIT_MULTIVIEW, WIDGIT_APPLET, EXTERNAL, UsbVideo,
		}

		/// <summary>
		/// A source's device type edit state as the source list gives it: 0 (not edited) in its list; no file gives
		/// the number of EDITED, taken as the next one.
		/// </summary>
		public enum DeviceTypeEdit
		{
			EDITED = 1,
		}

		/// <summary>
		/// [Condition.Mbr] deviceType
		/// </summary>
		public enum DeviceType
		{
			Undefined = 0,
			VCR,
			DVD,
			CableSTB,
			SatiSTB,
			PVRSTB,
			AVRCV,
			Game,
			Cam,
			PC,
			DVI,
			DVIPC,
			DVIDevices,
			TV,
			IPTV,
			BluRay,
			HDDVD,
			DigitalMediaAdapter,
			MagicInfo,
			DisplayPort,
			OPS,
			HDBT,
			DiscPlayer,
			/// <summary>
			/// STB jumps to 50, so STB, BDDVR, HTS, OTT and Other are 50 to 54.
			/// </summary>
			STB = 50,
			BDDVR,
			HTS,
			OTT,
			Other,
		}

		public enum SourceSettingMethod
		{
			None = 0,
			Manual,
			AutoDetection,
			LaunchSettingApp,
			Virtual,
			USB,
		}
	}
}
