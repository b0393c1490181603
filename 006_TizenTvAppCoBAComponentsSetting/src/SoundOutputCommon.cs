/*
 * Gathers the sound-output helpers for the settings screens: cached feature flags read from system
 * info, launching of speaker-related apps, switching and reading the current output route, and
 * filling SoundOutputElementData entries for receiver, Bluetooth, USB, multi-room and external
 * speakers. Each Get...Data method fills the caller's struct by ref and returns whether that
 * output should be listed; a false return can leave the struct partly written or untouched. The
 * push-direct popup passes its id to its button callback through the static directPopupId, so the
 * popup must be shown before that button fires. A static flag keeps only one ACM readiness polling
 * loop running at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Tizen.TV.Accessory.Usbsound;
using Tizen.TV.Multimedia;
using Tizen.TV.Network.BluetoothDevice;
using Tizen.TV.Network.Speaker;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.System;
using Tizen.TV.System.Config;
using Tizen.TV.System.Hdmicec;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed class SoundOutputCommon
	{
		/// <summary>
		/// Flag to check if bluetooth support.
		/// </summary>
		private static bool? flagSupportBt = null;

		/// <summary>
		/// A flag to check if the device supports bluetooth or not.
		/// </summary>
		public static bool FlagSupportBt {
			get
			{
				try
				{
					// The value is read once and cached; if GetCustomBoolean throws, the field
					// stays null, so the next call tries the read again.
					if (flagSupportBt == null)
					{
						flagSupportBt = system_info.GetCustomBoolean("com.quavilor/featureconf/bluetooth.support");
						FSLogger.DebugC("flagSupportBt? : " + ((bool)flagSupportBt ? "T" : "F"));
					}
					return (bool)flagSupportBt;
				}
				catch (Exception e)
				{
					FSLogger.Exception(e);
				}
				// Reached only after an exception, so a failed read reports Bluetooth as
				// supported.
				return true;
			}
		}

		/// <summary>
		/// launch network speaker
		/// </summary>
		public static void LaunchNetworkSpeaker()
		{
			Dictionary<string, string> launchData = new Dictionary<string, string>();
			launchData.Add("window", "eden");
			launchData.Add("__K_EX_FORCE_BOOST", "enable");
			// Adds the return parameters to the same dictionary through ref before the launch, so
			// the launched app receives them along with the window and boost entries.
			CompSettingCommon.AddLaunchReturnParam(ref launchData);
			AppLauncher.LaunchApp("org.tizen.NetworkSpeaker", launchData);
		}

		/// <summary>
		/// launch Qsymphony setup
		/// </summary>
		public static void LaunchQSymphonySetup()
		{
			Dictionary<string, string> launchData = new Dictionary<string, string>();
			launchData.Add("__K_EX_FORCE_BOOST", "enable");
			CompSettingCommon.AddLaunchReturnParam(ref launchData);
			AppLauncher.LaunchApp("com.quavilor.tv.qsymphony", launchData);
		}

		/// <summary>
		/// check if re-enter from speaker list
		/// </summary>
		/// <returns>
		/// true: re-enter from speaker list.
		/// false: others.
		/// </returns>
		public static bool CheckReturnFromSpeakerList()
		{
			// Returns true only when the caller is the Bluetooth audio list app and no app control
			// data came with it; a non-empty payload other than "{}" counts as a fresh launch, not
			// a return.
			String callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
			FSLogger.DebugC("CallerAppId: " + callerAppId);
			if (callerAppId != "org.tizen.btaudiolist")
			{
				return false;
			}
			else
			{
				String appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
				FSLogger.DebugC("AppControlData: " + appControlData);
				if (appControlData != null && appControlData != "" && appControlData != "{}")
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		internal static void ChangeSpeaker(SoundTvOutputRoute speakerSelection)
		{
			// The current output is read here but not used by the branches below.
			SoundOutputElementCommon.SoundOutput currentSoundOutput = SoundOutput();
			FSLogger.InfoC("speakerSelection: " + FSLogger.GetEnumName(speakerSelection));

			// ARC first turns the CEC receiver on and then routes audio, so the receiver is on
			// when sound starts going to it.
			if (speakerSelection == SoundTvOutputRoute.HdmiArc)
			{
				/*
				 * External Speaker(HDMI)
				 * 1. CECEnable(True)
				 * 2. Make sound(Not Mute) through Receiver/External_Speaker(HDMI)
				 */
				HdmiCec.CecSetReceiverOn();
				Audio.SoundManagerSetSpeakerSelection(speakerSelection);
			}
			else if (speakerSelection == SoundTvOutputRoute.Bluetooth)
			{
				/* Bluetooth Audio
				 * 1. Connect to lastly connected BT speaker
				 */
				BluetoothAudio audio = new BluetoothAudio();
				// For Bluetooth the route is not set here; only a reconnect to the last connected
				// speakers is started.
				audio.ConnectLastBluetoothSpeakers(false);
			}
			else
			{
				Audio.SoundManagerSetSpeakerSelection(speakerSelection);
				// Only the built-in speaker route also clears the master mute; other routes keep
				// the current mute state.
				if (speakerSelection == SoundTvOutputRoute.Speaker)
				{
					FSLogger.DebugC("SoundManagerSetMasterMute as false");
					Audio.SoundManagerSetMasterMute(false);
				}
			}
		}

		public static SoundOutputElementCommon.SoundOutput SoundOutput()
		{
			SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.Unknown;
			Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
			FSLogger.DebugC("speakerSelection: " + FSLogger.GetEnumName(speakerSelection));
			// BluetoothUdu and Headset routes are both reported as Bluetooth, so callers see a
			// single Bluetooth entry for them.
			if (speakerSelection == SoundTvOutputRoute.BluetoothUdu || speakerSelection == SoundTvOutputRoute.Headset)
			{
				speakerSelection = SoundTvOutputRoute.Bluetooth;
			}
			// Direct cast between two enums, so the result is correct only while SoundOutput
			// shares the underlying values of SoundTvOutputRoute.
			SoundOutputElementCommon.SoundOutput soundOutput = (SoundOutputElementCommon.SoundOutput)speakerSelection;
			FSLogger.DebugC("soundOutput: " + FSLogger.GetEnumName(soundOutput));
			return soundOutput;
		}
		internal static bool GetReceiverData(ref SoundOutputElementCommon.SoundOutputElementData soundOutputData)
		{
			string recevierInfomation;
			FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.HdmicecFormatOSDName, out recevierInfomation);
			FSLogger.DebugC("recevierInfomation: " + recevierInfomation);
			// The config string holds newline-separated fields with the connection type first;
			// empty lines are dropped before counting.
			String[] deviceInformation = recevierInfomation.Split('\n', StringSplitOptions.RemoveEmptyEntries);
			FSLogger.DebugC("deviceInformation's Length: " + deviceInformation.Length);

			if (deviceInformation.Length == 0)
			{
				return false;
			}
			else if(int.Parse(deviceInformation[0], NumberStyles.Any, CultureInfo.InvariantCulture) == 1)
			{
				FSLogger.DebugC("Connection Type is 1, Do not Add Receiver");
				return false;
			}

			soundOutputData.soundOutputType = SoundOutputElementCommon.SoundOutput.Receiver;
			// Three fields, such as "2\nAVR\nM1", give deviceName "AVR" and modelName "M1"; four
			// fields skip the third and use the fourth as the model; any other count keeps the
			// generic name "Receiver" and leaves modelName as it was.
			switch (deviceInformation.Length)
			{
				case 3:
					soundOutputData.deviceName = deviceInformation[1];
					soundOutputData.modelName = deviceInformation[2];
					break;
				case 4:
					soundOutputData.deviceName = deviceInformation[1];
					soundOutputData.modelName = deviceInformation[3];
					break;
				default:
					FSLogger.ErrorC("Wrong length!!!");
					soundOutputData.deviceName = "Receiver";
					break;
			}
			FSLogger.InfoC("deviceName: " + soundOutputData.deviceName);
			FSLogger.InfoC("modelName: " + soundOutputData.modelName);
			return true;
		}
		internal static bool GetBtDeviceData(ref SoundOutputElementCommon.SoundOutputElementData soundOutputData)
		{
			try
			{
				BluetoothAudio audio = new BluetoothAudio();
				List<LastBluetoothSpeaker> btSpeakerList = audio.GetLastConnectedSpeakerInfo();
				// No remembered speakers means no Bluetooth entry in the list.
				if (btSpeakerList == null || btSpeakerList.Count == 0)
				{
					FSLogger.InfoC("btSpeakerList == null || btSpeakerList.Count == 0");
					return false;
				}
				soundOutputData.soundOutputType = SoundOutputElementCommon.SoundOutput.BluetoothHeadSet;
				// The icon type of a single speaker picks the model label, and unknown types fall
				// back to "BT Single".
				if (btSpeakerList.Count == 1)
				{
					soundOutputData.deviceName = btSpeakerList[0].Info.Name;
					FSLogger.ErrorC(btSpeakerList[0].Info.IconType);
					switch (btSpeakerList[0].Info.IconType)
					{
						case "SA":
							soundOutputData.modelName = "SA";
							break;
						case "SB":
							soundOutputData.modelName = "BT Buds";
							break;
						case "MF":
							soundOutputData.modelName = "SF";
							break;
						case "VL":
							soundOutputData.modelName = "VL";
							break;
						default:
							soundOutputData.modelName = "BT Single";
							break;
					}
				}
				else
				{
					// With two or more speakers only the first two are combined into one name, and
					// the label is "BT Buds Dual" only when both have icon type "SB".
					soundOutputData.deviceName = ResourceSoundOutput.Combine2Speaker(btSpeakerList[0].Info.Name, btSpeakerList[1].Info.Name);
					if (btSpeakerList[0].Info.IconType == "SB" && btSpeakerList[1].Info.IconType == "SB")
					{
						soundOutputData.modelName = "BT Buds Dual";
					}
					else
					{
						soundOutputData.modelName = "BT Dual";
					}
				}
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
				return false;
			}
			return true;
		}
		internal static bool GetUsbDeviceData(ref SoundOutputElementCommon.SoundOutputElementData soundOutputData)
		{
			try
			{
				// The returned count, not the array length, decides between the single and dual
				// entry.
				UsbSoundApi.UsbSoundDeviceListInfo[] usbDeviceList = UsbSoundApi.UsbSoundServiceGetDeviceListInfo(out int listCount);
				FSLogger.InfoC("listCount = " + listCount);
				if (usbDeviceList == null || listCount <= 0)
				{
					FSLogger.InfoC("usbdeviceList == null || listCount <= 0");
					return false;
				}
				soundOutputData.soundOutputType = SoundOutputElementCommon.SoundOutput.UsbHeadSet;
				if (listCount == 1)
				{
					soundOutputData.deviceName = usbDeviceList[0].Product;
					soundOutputData.modelName = "USB Single";
				}
				else
				{
					// As with Bluetooth, only the first two USB devices are named when more are
					// present.
					soundOutputData.deviceName = ResourceSoundOutput.Combine2Speaker(usbDeviceList[0].Product, usbDeviceList[1].Product);
					soundOutputData.modelName = "USB Dual";
				}
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Holds the multi-room id between ShowPushDirectPopup and OnAutoSettingButtonSelected;
		/// showing another popup overwrites it.
		/// </summary>
		private static int directPopupId;
        private static readonly int MULTI_ROOM_PUSH_DIRECT_MAGIC_NUMBER = 10000;
        private static readonly int MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER = 1000;
        internal static void ShowPushDirectPopup(int multiRoomId)
		{
			directPopupId = multiRoomId;
			FSLogger.DebugC("ShowPushDirectPopup directPopupId: " + directPopupId);
			string content = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.AutoSetting);
			string buttonText = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_Cancel);
			// The first button runs the auto-setting callback; the cancel button has no callback
			// and only closes the box.
			List<MessageBox.Button> buttons = new List<MessageBox.Button>
			{
				new MessageBox.Button(content, OnAutoSettingButtonSelected),
				new MessageBox.Button(buttonText, null)
			};

			string messageContent = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.PushDirectMessage);

			CompSettingCommon.ShowMessageBox(messageContent, buttons);
		}
		internal static void GetMultiRoomSpeakerData(AcmApi.NetSpkListInfo speakerInfo, ref SoundOutputElementCommon.SoundOutputElementData soundOutputData)
		{
			soundOutputData.soundOutputType = SoundOutputElementCommon.SoundOutput.MultiroomLink;
			soundOutputData.deviceName = speakerInfo.m_strListName;
			soundOutputData.modelName = speakerInfo.m_strSpeakerType;
			// Only an m_nSelected value of 2 marks the speaker as selected; every other value
			// gives false.
			soundOutputData.multiRoomSelected = speakerInfo.m_nSelected == 2;
			soundOutputData.multiRoomId = speakerInfo.m_nID;
			FSLogger.DebugC("deviceName: " + soundOutputData.deviceName);
			FSLogger.DebugC("modelName: " + soundOutputData.modelName);
			FSLogger.DebugC("multiRoomSelected: " + speakerInfo.m_nSelected);
			FSLogger.DebugC("multiRoomId: " + soundOutputData.multiRoomId);
		}

		/// <summary>
		/// For MultiSpeaker Auto Setting
		/// </summary>
		private static void OnAutoSettingButtonSelected()
		{
			// Reads the id saved by the last ShowPushDirectPopup call.
			FSLogger.DebugC("OnAutoSettingButtonSelected directPopupId: " + directPopupId);
			SoundOutputElementCommon.SoundOutput currentSoundOutput = SoundOutput();
			FSLogger.DebugC("currentSoundOutput: " + FSLogger.GetEnumName(currentSoundOutput));

			// MultiSpeaker SPEC changed,
			// When (uSSM == on), push auto setup menu,
			// Regardless to sound output condition
			FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.MultiSpeakerSharingStatus, directPopupId + MULTI_ROOM_PUSH_DIRECT_MAGIC_NUMBER + MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER);
		}

		internal static bool IsAudioOutSupport()
		{
			int isAudioOut;
			// If the config read fails, audio out is treated as supported.
			if (!FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MrtHpLine, out isAudioOut))
			{
				FSLogger.ErrorC("Fail to get Systeminfo of MrtHpLine");
				return true;
			}

			// Values 0 and 2 mean no audio out; every other value, including negatives, counts as
			// support.
			if (isAudioOut == 0 ||
				isAudioOut == 2)
				return false;

			return true;
		}

		internal static bool ExternalSpeakerAvailable()
		{
			bool spdifSupport;
			// A failed SPDIF read makes the external speaker available without checking audio out.
			if (!FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.SpdifSupport, out spdifSupport))
			{
				FSLogger.ErrorC("Fail to get Systeminfo of SpdifSupport");
				return true;
			}

			FSLogger.DebugC("SpdifSupport: " + (spdifSupport ? "T" : "F"));
			// The external speaker is hidden only when both audio out and SPDIF are absent.
			if (!IsAudioOutSupport() && !spdifSupport)
				return false;
			return true;
		}

		internal static bool GetExternalSpeakerData(ref SoundOutputElementCommon.SoundOutputElementData soundOutputData)
		{
			if (!ExternalSpeakerAvailable())
			{
				FSLogger.DebugC("ExternalSpeaker does not available");
				return false;
			}
			soundOutputData.soundOutputType = SoundOutputElementCommon.SoundOutput.ExternalSpeaker;
			// The external speaker entry carries no device or model name, only its type.
			soundOutputData.deviceName = "";
			soundOutputData.modelName = "";
			return true;
		}

		internal static bool GetCenterModeExternalSpeakerData(ref SoundOutputElementCommon.SoundOutputElementData soundOutputData)
		{
			// Always listed; unlike the plain external speaker, no availability check is made.
			soundOutputData.soundOutputType = SoundOutputElementCommon.SoundOutput.WallCenterModeExternalSpeaker;
			soundOutputData.deviceName = "";
			soundOutputData.modelName = "";
			return true;
		}

		/// <summary>
		/// isCenterSpeaker
		/// </summary>
		private static bool? isCenterSpeaker = null;

		/// <summary>
		/// A flag to check if the device supports center speaker or not.
		/// </summary>
		public static bool FlagCenterSpeaker {
			get
			{
				try
				{
					// Cached the same way as the Bluetooth flag, but a failed read returns false
					// here.
					if (isCenterSpeaker == null)
					{
						isCenterSpeaker = system_info.GetCustomBoolean("com.quavilor/featureconf/sound.center_speaker_support");
						FSLogger.DebugC("isCenterSpeaker? : " + ((bool)isCenterSpeaker ? "T" : "F"));
					}
					return (bool)isCenterSpeaker;
				}
				catch (Exception e)
				{
					FSLogger.Exception(e);
				}
				return false;
			}
		}

		/// <summary>
		/// flagSupportInternalSpeaker
		/// </summary>
		private static bool? flagSupportInternalSpeaker = null;

		/// <summary>
		/// A flag to check if the device supports internal speaker or not.
		/// </summary>
		public static bool FlagSupportInternalSpeaker {
			get
			{
				try
				{
					// Same caching pattern; a failed read reports the internal speaker as
					// supported.
					if (flagSupportInternalSpeaker == null)
					{
						flagSupportInternalSpeaker = system_info.GetCustomBoolean("com.quavilor/featureconf/internal_speaker_supported");
						FSLogger.DebugC("flagSupportInternalSpeaker? : " + ((bool)flagSupportInternalSpeaker ? "T" : "F"));
					}
					return (bool)flagSupportInternalSpeaker;
				}
				catch (Exception e)
				{
					FSLogger.Exception(e);
				}
				return true;
			}
		}

		/// <summary>
		/// Flag to check if line out support.
		/// </summary>
		private static bool? flagSupportLineOut = null;

		/// <summary>
		/// A flag to check if the device supports line out or not.
		/// </summary>
		public static bool FlagSupportLineOut {
			get
			{
				try
				{
					// Same caching pattern; a failed read reports no line out.
					if (flagSupportLineOut == null)
					{
						flagSupportLineOut = system_info.GetCustomBoolean("com.quavilor/featureconf/product.hp_lineout_common_jack_support");
						FSLogger.InfoC("flagSupportLineOut? : " + ((bool)flagSupportLineOut ? "T" : "F"));
					}
					return (bool)flagSupportLineOut;
				}
				catch (Exception e)
				{
					FSLogger.Exception(e);
				}
				return false;
			}
		}

		public static bool FlagSoundOutputEnable()
		{
			bool _isActivited;
			// True only when the checker answers for the sound-output menu and that menu is
			// active; a failed check counts as disabled.
			if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.SOUND_OUTPUT, out _isActivited))
			{
				FSLogger.DebugC(_isActivited ? "T" : "F");
				if (_isActivited)
				{
					return true;
				}
			}
			return false;
		}

		public static bool ShowDisableInfomation()
		{
			// Returns true when the disable message was shown, so callers can stop opening the
			// menu.
			if (FlagSoundOutputEnable())
			{
				return false;
			}
			CompSettingCommon.ShowDisableMessage();
			return true;
		}

		internal static bool IsHeadPhoneConnected()
		{
			// Checked first, so line-out models never read the earjack state.
			if (FlagSupportLineOut)
			{
				// Line-out device doesn't support earjack
				return false;
			}
			int isAudioOut;
			if (!FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MrtHpLine, out isAudioOut))
			{
				FSLogger.ErrorC("Fail to get Systeminfo of MrtHpLine");
				// return default
				return false;
			}

			// Only an MrtHpLine value of 0 goes on to the earjack check, which is one of the
			// values IsAudioOutSupport treats as no audio out.
			if (isAudioOut != 0)
				return false;

			int earphone;
			// The earjack value 1 means a headphone is plugged in; the return value of GetInt is
			// not checked.
			Vconf.GetInt("memory/sysman/earjack", out earphone);
			return (earphone == 1);
		}
		public delegate void ACMServiceReadyDone();
		public static event ACMServiceReadyDone ACMServiceReadyEvent;

		/// <summary>
		/// Time in milliseconds after which the polling loop starts logging errors; polling still
		/// goes on.
		/// </summary>
		private static readonly int SERVICE_READY_TIME_OUT = 30000;
		private static bool isWaitingACMService = false;

		/// <summary>
		/// Check if the ACM Service is Ready.
		/// </summary>
		/// <returns>True if service is ready, false if not.</returns>
		public static bool IsACMServiceReady()
		{
			return AcmApi.bisAcmServiceLaunched();
		}
		/// <summary>
		/// Wait for ACM service to be launch.
		/// </summary>
		internal static void WaitACMServiceReady()
		{
			// Starts a loop only if none is running; further calls while waiting return at once
			// and rely on the event raised by the running loop.
			if (!isWaitingACMService)
			{
				isWaitingACMService = true;
				// Fire-and-forget: the async void method returns at its first await, so this call
				// does not block the caller.
				WaitACMServiceReadyAsync();
			}
		}

		private static async void WaitACMServiceReadyAsync()
		{
			try
			{
				int waitTime = 0;
				bool isServiceReady = false;

				while (!isServiceReady)
				{
					// The first readiness check happens only after one second, even if the service
					// is already up.
					await global::System.Threading.Tasks.Task.Delay(1000);
					waitTime += 1000;
					isServiceReady = AcmApi.bisAcmServiceLaunched();
					FSLogger.DebugC("Waiting ACM Service Ready: " + waitTime);

					// After 30000 ms this logs an error on every further poll, but the loop keeps
					// waiting until the service is ready.
					if (waitTime > SERVICE_READY_TIME_OUT)
					{
						FSLogger.ErrorC("ACM Service Ready WaitTime too long!");
					}
				}
				// When ACM service launch is complete Notify any listeners.
				if (null != ACMServiceReadyEvent)
				{
					// Subscribers are notified only once the service is ready; an exception during
					// polling skips this notification.
					ACMServiceReadyEvent();
				}
			}
			catch (Exception e)
			{
				FSLogger.Exception(e);
			}
			// Cleared after success and after an exception alike, so a later WaitACMServiceReady
			// call can start a new loop.
			isWaitingACMService = false;
		}
	}
}
