/*
 * Quick-settings component that shows the current sound output and, on each select, steps to the
 * next entry of the list built by GenerateElements. A select only moves currentIndex and restarts
 * a timer. The route itself changes later in OnTimer through ToggleSoundOutput, and presses inside
 * the debounce window set by the last toggle are ignored. Config, vconf, audio, USB, MBR and ACM
 * notifications mostly end in UpdateAllElements, which rebuilds the list unless a toggle is
 * pending. With useCache set, construction and Run skip generation, and handlers are registered in
 * UpdateByOnShow instead.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.Application;
using Tizen.TV.System;
using Tizen.TV.System.Information;
using Tizen.TV.Network.Speaker;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Multimedia;
using Tizen.TV.Network.BluetoothDevice;

using SoundOutput = Tizen.Tv.App.CoBA.Components.Setting.SoundOutputElementCommon.SoundOutput;
using DualType = Tizen.Tv.App.CoBA.Components.Setting.SoundOutputElementCommon.DualType;
using Tizen.TV.Accessory.Usbsound;
using AcmApi = Tizen.TV.Network.Speaker.AcmApi;
using NetSpkListInfo = Tizen.TV.Network.Speaker.AcmApi.NetSpkListInfo;


/// <summary>
/// Class ID: s/setting.layer.soundoutput
/// </summary>
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Sound Output component
    /// The user can adjust the sound output.
    /// </summary>
    public partial class CompSettingSoundOutput : CompSettingAcceleratorBase, IConfigIntListener, IConfigStrListener, IMbrStateChangedListener, ITimer, IEnableListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.soundoutput";
        /// <summary>
        /// Delay handed to the selection timer. OnSelected restarts the timer on every press, so
        /// only the entry reached after the last press is applied.
        /// </summary>
        private static readonly uint TIMER_DELAY = 1000;
        /// <summary>
        /// Sentinel in toSelectIndexByTimer meaning no selection is waiting for the timer. OnTimer
        /// restores it after each toggle attempt.
        /// </summary>
        private static readonly int TO_SELECT_TIMER_NONE = -1;
        /// <summary>
        /// Offset added to the multiroom speaker id when it is written to
        /// TV_MULTIROOM_FROM_SETTING.
        /// </summary>
        private readonly int MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER = 1000;
        /// <summary>
        /// Connection type from AcmApi.GetSpksConnectionTypeByID that sends a multiroom selection
        /// to the push-direct popup instead of the config write.
        /// </summary>
        private readonly int CONNECTION_SUPPORT_PUSH_DIRECT = 1;

        public static readonly string EARJACK_VCONF = "memory/sysman/earjack";
        public static readonly string SYMPHONY_STATUS = "db/ssc/display_3dcollaboration_supported";
        public static readonly string SYSMAN_SPDIF = "memory/sysman/spdif";

        private CSTimer timer = null;

        /// <summary>
        /// Debounce windows in milliseconds. ToggleSoundOutput picks one by route, and OnSelected
        /// compares it with the time elapsed since the last toggle.
        /// </summary>
        private readonly double IGNORE_SELECT_NORMAL_DELAY = 300;
        private readonly double IGNORE_SELECT_RECEIVER_DELAY = 800;
        private readonly double IGNORE_SELECT_BT_DELAY = 2000;
        private readonly double IGNORE_SELECT_MULTIROOM_DELAY = 1000;

        /// <summary>
        /// Time of the last applied toggle. Because selectDelay starts at 0, the first press is
        /// never ignored.
        /// </summary>
        private DateTime lastSelectTime = DateTime.UtcNow;
        private double selectDelay = 0;

        /// <summary>
        /// Generated entries keyed by list position 0..Count-1. Key order is the order in which
        /// selects cycle.
        /// </summary>
        private Dictionary<int, SoundOutputData> soundOutputData = new Dictionary<int, SoundOutputData>();
        /// <summary>
        /// Index that was current before the latest select. ToggleSoundOutput uses it to detect a
        /// no-op, and SelectMultiRoomSpeaker uses it to clear the old multiroom flag.
        /// </summary>
        private int previousIndex = 0;
        private int currentIndex = 0;
        private int toSelectIndexByTimer = TO_SELECT_TIMER_NONE;
        /// <summary>
        /// True while one of this component's elements has focus. OnSpeakerChanged then refreshes
        /// without regenerating the list.
        /// </summary>
        private bool flagFocus = false;
        private BluetoothAudio bluetoothAudio = new BluetoothAudio();

        /// <summary>
        /// Set between a select and the timer firing. UpdateAllElements skips rebuilding meanwhile,
        /// so toSelectIndexByTimer keeps pointing at the chosen entry.
        /// </summary>
        private bool waitingToggle = false;
        private bool needCheckCM = false;
        private ConnectingStatus btConntectionStatus = ConnectingStatus.NotConnected;
        /// <summary>
        /// Prevents subscribing the Bluetooth info handlers twice. RegisterBTInfoHandler is called
        /// both from RegisterUpdateHandler and after a Bluetooth disconnect.
        /// </summary>
        private bool flagBTInfoHandlerRegister = false;

        public CompSettingSoundOutput(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Cached instances do not generate the list here. The timer below is created in both
            // cases because OnSelected always uses it.
            if (!useCache)
            {
                GenerateElements();
                UpdateCurrentElement();
            }

            timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
            timer.SetHandler(this);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // Without cache, the list built in the constructor is refreshed and change
            // notifications are subscribed. With cache, subscribing happens in UpdateByOnShow.
            if (!useCache)
            {
                lock (autoLock)
                {
                    UpdataAllInformation();
                }

                RegisterUpdateHandler();
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            // UpdataAllInformation clears useCache, so once any refresh has run, this unsubscribe
            // path is taken.
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");

            // Cached instances subscribe here, once shown, rather than in Run.
            if (useCache)
            {
                RegisterUpdateHandler();
            }

            UpdateAllElements();
            base.UpdateByOnShow();
        }

        ~CompSettingSoundOutput()
        {

        }

        public override bool WantToMaintainLastFocus()
        {
            return SoundOutputCommon.CheckReturnFromSpeakerList();
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_BDP_SID_SOUND_MODE_TEXT";
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            flagFocus = true;
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            flagFocus = false;
        }

        private void RegisterUpdateHandler()
        {
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.RESPONSE_SPECIFICATION_LAST_SELECTED_DEVICE, this);

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.DEVICE_EARJACK, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TV_MULTIROOM_CHANNEL_CHANGED, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TV_AVAILABLE_SPEAKER_CONNECTION_TYPE, this);

            // Every watched vconf key lands in OnVconfCallBack, which rebuilds the whole list
            // whichever key changed.
            Vconf.NotifyKeyChanged(SYMPHONY_STATUS, OnVconfCallBack, IntPtr.Zero);
            Vconf.NotifyKeyChanged("memory/org.tizen.bt-settings-external-controller/ext_bt_spk_name", OnVconfCallBack, IntPtr.Zero);
            Vconf.NotifyKeyChanged(EARJACK_VCONF, OnVconfCallBack, IntPtr.Zero);
            Vconf.NotifyKeyChanged(SYSMAN_SPDIF, OnVconfCallBack, IntPtr.Zero);

            Audio.speakerChanged += OnSpeakerChanged;

            Singleton<MbrManager>.GetInstance().RegisterEventHandler(this);

            bluetoothAudio.LastBluetoothSpeakerConnectingStatusChangedEventHandler += OnLastBTSpekaerConnectChanged;
            RegisterBTInfoHandler();

            // Update when USB connection event arrives
            UsbSoundApi.UsbSoundStateChanged += OnUsbSoundStateChangeEvent;

            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.SOUND_OUTPUT, this);

            SoundOutputCommon.ACMServiceReadyEvent += OnACMServiceReady;
        }

        private void OnACMServiceReady()
        {
            FSLogger.InfoC("OnACMServiceReady");
            UpdateAllElements();
        }

        private void OnUsbSoundStateChangeEvent(object sender, UsbSoundStateChangeEvent e)
        {
            FSLogger.InfoC("OnUsbSoundStateChangeEvent");
            UpdateAllElements();
        }

        private void OnBTSpekaerInfoChanged(object sender, BtSpkInfoChangedEventArgs e)
        {
            FSLogger.InfoC("OnBTSpekaerInfoChanged");
            UpdateAllElements();
        }

        private void OnLastBTSpekaerInfoChanged(object sender, LastBtSpkInfoChangedEventArgs e)
        {
            FSLogger.InfoC("OnLastBTSpekaerInfoChanged");
            UpdateAllElements();
        }

        /// <summary>
        /// While a Bluetooth speaker is connecting or connected, the info-change handlers are
        /// detached so their events do not rebuild the list. They are attached again once the
        /// status returns to NotConnected. In both cases only the current element and items are
        /// refreshed, not regenerated.
        /// </summary>
        private void OnLastBTSpekaerConnectChanged(object sender, LastBtSpkConnectingStatusChangedEventArgs e)
        {
            FSLogger.InfoC("BT Connect Status: %s1", FSLogger.GetEnumName(e.Status));
            btConntectionStatus = e.Status;

            if(btConntectionStatus == ConnectingStatus.NotConnected)
            {
                (CurrentElement as SoundOutputElement)?.Update(false);
                UpdateElements();
                UpdateItem();

                RegisterBTInfoHandler();
            }
            else
            {
                UnregisterBTInfoHandler();

                (CurrentElement as SoundOutputElement)?.Update(true);
                UpdateElements();
                UpdateItem();
            }
        }

        private void UnregisterUpdateHandler()
        {
            UsbSoundApi.UsbSoundStateChanged -= OnUsbSoundStateChangeEvent;

            UnregisterBTInfoHandler();
            bluetoothAudio.LastBluetoothSpeakerConnectingStatusChangedEventHandler -= OnLastBTSpekaerConnectChanged;

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.DEVICE_EARJACK, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TV_MULTIROOM_CHANNEL_CHANGED, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TV_AVAILABLE_SPEAKER_CONNECTION_TYPE, this);

            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.RESPONSE_SPECIFICATION_LAST_SELECTED_DEVICE, this);

            Vconf.IgnoreKeyChanged(SYMPHONY_STATUS, OnVconfCallBack);
            Vconf.IgnoreKeyChanged("memory/org.tizen.bt-settings-external-controller/ext_bt_spk_name", OnVconfCallBack);
            Vconf.IgnoreKeyChanged(EARJACK_VCONF, OnVconfCallBack);
            Vconf.IgnoreKeyChanged(SYSMAN_SPDIF, OnVconfCallBack);

            Audio.speakerChanged -= OnSpeakerChanged;

            Singleton<MbrManager>.GetInstance().UnregisterEventHandler(this);

            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.SOUND_OUTPUT, this);

            SoundOutputCommon.ACMServiceReadyEvent -= OnACMServiceReady;
        }

        private void RegisterBTInfoHandler()
        {
            if (!flagBTInfoHandlerRegister)
            {
                flagBTInfoHandlerRegister = true;
                bluetoothAudio.LastBluetoothSpeakerInfoChangedEventHandler += OnLastBTSpekaerInfoChanged;
                bluetoothAudio.BluetoothSpeakerInfoChangedEventHandler += OnBTSpekaerInfoChanged;
            }
        }

        private void UnregisterBTInfoHandler()
        {
            if (flagBTInfoHandlerRegister)
            {
                flagBTInfoHandlerRegister = false;
                bluetoothAudio.LastBluetoothSpeakerInfoChangedEventHandler -= OnLastBTSpekaerInfoChanged;
                bluetoothAudio.BluetoothSpeakerInfoChangedEventHandler -= OnBTSpekaerInfoChanged;
            }
        }

        private void OnSPDIFChanged(SystemSettingsKey key, IntPtr userData)
        {
            FSLogger.InfoC("OnSPDIFChanged");
            UpdateAllElements();
        }

        public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
        {
            FSLogger.DebugC("[%s1] %s2); %s3 %s4", InstanceID,
                                                FSLogger.GetEnumName(eventArgs.EventType),
                                                FSLogger.GetEnumName(eventArgs.Source),
                                                FSLogger.GetEnumName(eventArgs.OldSource));

            // Only MODIFY and UPDATED_CODESET events rebuild the list; other MBR events are just
            // logged.
            if (eventArgs.EventType == MbrStateEvent.MODIFY ||
                eventArgs.EventType == MbrStateEvent.UPDATED_CODESET)
            {
                UpdateAllElements();
            }
        }

        /// <summary>
        /// Reads the changed key name from the native node only for logging. Any exception,
        /// including one thrown by the rebuild, is logged and not passed back into the native
        /// callback.
        /// </summary>
        private void OnVconfCallBack(IntPtr node, IntPtr userData)
        {
            try
            {
                VconfKeyNode keyNode = Marshal.PtrToStructure<VconfKeyNode>(node);
                string keyName = Marshal.PtrToStringAnsi(keyNode.keyname);
                FSLogger.InfoC("keyNode name: %s1", keyName);
                UpdateAllElements();
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("Err %s", ex.Message);
            }
        }

        private void OnSpeakerChanged(object sender, SpeakerSelectionChangeEvent e)
        {
            SoundTvOutputRoute changedSpeaker = e.Route;
            FSLogger.ErrorC("OnSpeakerChanged flagFocus: %s1, changedSpeaker: %s2", flagFocus ? "T" : "F", FSLogger.GetEnumName(changedSpeaker));

            // While focused, only element information is refreshed, so the list and the user's
            // position in it stay put. Otherwise the list is regenerated through
            // UpdateAllElements, subject to its skip conditions.
            if(flagFocus)
            {
                lock (autoLock)
                {
                    UpdataAllInformation();
                }
            }
            else
            {
                UpdateAllElements();
            }
        }

        /// <summary>
        /// Finds the list index of the active output and makes that element CurrentElement. A
        /// connected headphone takes priority over the route SoundOutputCommon reports. Returns
        /// false and leaves CurrentElement unchanged if anything throws, for example when Elements
        /// is shorter than the list.
        /// </summary>
        private bool UpdateCurrentElement()
        {
            try
            {
                SoundOutput currentSoundOutput = SoundOutput.TvSpeaker;

                if (SoundOutputCommon.IsHeadPhoneConnected())
                {
                    currentSoundOutput = SoundOutput.HeadPhone;
                }
                else
                {
                    currentSoundOutput = SoundOutputCommon.SoundOutput();
                }


                lock (autoLock)
                {
                    FSLogger.DebugC("currentSoundOutput: %s1, count: %d1", FSLogger.GetEnumName(currentSoundOutput), soundOutputData.Count);

                    // Every entry is scanned and the last match wins. When nothing matches,
                    // currentIndex keeps its previous value, which is 0 right after
                    // GenerateElements.
                    for (int i = 0; i < this.soundOutputData.Count; i++)
                    {
                        if (currentSoundOutput != this.soundOutputData[i].soundOutputData.soundOutputType)
                        {
                            FSLogger.DebugC("index:%d1,  soundOutputType: %s1", i, FSLogger.GetEnumName(soundOutputData[i].soundOutputData.soundOutputType));
                        }
                        else
                        {
                            // Several MultiroomLink entries can share one type, so only the one
                            // flagged multiRoomSelected counts. Example: with entries TvSpeaker,
                            // MultiroomLink and MultiroomLink, and only the third flagged,
                            // currentIndex becomes 2.
                            if (currentSoundOutput == SoundOutput.MultiroomLink)
                            {
                                FSLogger.DebugC("index:%d1,  multiRoomSelected: %s1", i, soundOutputData[i].soundOutputData.multiRoomSelected ? "T" : "F");
                                if (soundOutputData[i].soundOutputData.multiRoomSelected)
                                {
                                    currentIndex = i;
                                }
                            }
                            else
                            {
                                currentIndex = i;
                            }
                        }
                    }

                    FSLogger.DebugC("currentIndex: %d1", currentIndex);

                    CurrentElement = Elements[currentIndex];
                }
            }
            catch (Exception ex)
            {
                FSLogger.ErrorC("UpdateCurrentElement failed: %s1", ex.Message);
                return false;
            }

            return true;
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC("OnCommonConfigChanged key : %s1 /changedValue: %d1", FSLogger.GetEnumName(key), changedValue);

            UpdateAllElements();
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.DebugC("OnCommonConfigChanged key : %s1 /changedValue: %s2", FSLogger.GetEnumName(key), changedValue);
            UpdateAllElements();
        }

        private void UpdateAllElements()
        {
            FSLogger.DebugC("UpdateAllElements");

            // Full rebuild used by most change notifications. It does nothing in standby, while
            // quick settings are hidden, or while a toggle waits for the timer, since a rebuild
            // could change the indices the pending toggle refers to.
            if (IsStandByMode())
            {
                FSLogger.DebugC("Skip update stand by powerstate");
                return;
            }

            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            lock (autoLock)
            {
                if (waitingToggle)
                {
                    FSLogger.DebugC("waitingToggle");
                    return;
                }

                GenerateElements();
                UpdataAllInformation();
            }
        }

        private void UpdataAllInformation(bool forceUpdate = false)
        {
            using (new CheckTime("UpdataAllInformation"))
            {
                UpdateElements();
                UpdateCurrentElement();
                UpdateEnable();

                // Marks the component as holding generated data, which switches Run, OnExit and
                // OnSelected to their non-cached paths.
                useCache = false;
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSoundOutput(parent, instanceId);
        }

        /// <summary>
        /// Advances to the next entry and schedules the route change instead of applying it at
        /// once.
        /// </summary>
        public override void OnSelected(Element element)
        {
            double durationSelect = DateTime.UtcNow.Subtract(lastSelectTime).TotalMilliseconds;
            FSLogger.ErrorC("selectDelay: %f1, durationSelect: %f2", selectDelay, durationSelect);

            // Example: after a Bluetooth toggle selectDelay is 2000, so a press 1500 ms later is
            // ignored and only reported done through OnSelectedDone.
            if(durationSelect < selectDelay)
            {
                FSLogger.DebugC("Ignore OnSelected by select dealy");
                BPIFactory.GetExtInstance()?.OnSelectedDone(Node);
                return;
            }


            // A cached instance has no generated list, so the press is not handled.
            if (useCache)
            {
                return;
            }

            base.OnSelected(element);

            // When SoundOutputCommon reports the menu disabled, the index does not change.
            if (SoundOutputCommon.ShowDisableInfomation()) return;

            lock (autoLock)
            {
                previousIndex = currentIndex;
                // Wraps around: with 5 entries and currentIndex 4, the next index is 0.
                currentIndex = (currentIndex + 1) % soundOutputData.Count;

                if (SoundOutputCommon.FlagCenterSpeaker)
                {
                    // Relies on SoundOutput and SoundTvOutputRoute sharing numeric values for the
                    // same outputs.
                    SoundTvOutputRoute selectedMode = (SoundTvOutputRoute)soundOutputData[currentIndex].soundOutputData.soundOutputType;
                    if (selectedMode == SoundTvOutputRoute.Receiver)
                    {
                        needCheckCM = true;
                    }

                    // Center-mode entries need confirmation. The pending timer is stopped and
                    // OnYes or OnNo continues the selection from the popup.
                    if (selectedMode == SoundTvOutputRoute.WallCenter || selectedMode == SoundTvOutputRoute.WallCenterBuiltinSpeaker)
                    {
                        timer.Stop(true);
                        ShowCenterModePopup();
                        return;
                    }
                }

                toSelectIndexByTimer = currentIndex;
                CurrentElement = Elements[currentIndex];
                FSLogger.ErrorC("previousIndex: %d1, toSelectIndexByTimer: %d2, Count: %d3", previousIndex, currentIndex, soundOutputData.Count);
                UpdateAll();

                // Restarting the timer on each press lets rapid presses move through the list, and
                // only the last index reached is applied in OnTimer.
                waitingToggle = true;
                timer.Stop(true);
                timer.Start();
            }
        }

        /// <summary>
        /// Confirms the center-mode entry chosen in OnSelected and schedules its toggle like a
        /// normal select.
        /// </summary>
        private void OnYes()
        {
            lock (autoLock)
            {
                toSelectIndexByTimer = currentIndex;
                CurrentElement = Elements[currentIndex];
                FSLogger.ErrorC("previousIndex: %d1, toSelectIndexByTimer: %d2, Count: %d3", previousIndex, currentIndex, soundOutputData.Count);
                UpdateAll();
                timer.Start();
            }
        }

        /// <summary>
        /// Declines center mode by stepping past it. Example: with entries routed TvSpeaker,
        /// Receiver, WallCenter, WallCenterBuiltinSpeaker and Bluetooth, and currentIndex 2, the
        /// first step lands on 3. That is also center mode, so it steps again to 4.
        /// </summary>
        private void OnNo()
        {
            lock (autoLock)
            {
                currentIndex = (currentIndex + 1) % soundOutputData.Count;

                SoundTvOutputRoute selectedMode = (SoundTvOutputRoute)soundOutputData[currentIndex].soundOutputData.soundOutputType;
                if (selectedMode == SoundTvOutputRoute.WallCenter || selectedMode == SoundTvOutputRoute.WallCenterBuiltinSpeaker)
                {
                    FSLogger.ErrorC("Selected mode is Center mode, Move to next mode");
                    currentIndex = (currentIndex + 1) % soundOutputData.Count;
                }

                toSelectIndexByTimer = currentIndex;
                CurrentElement = Elements[currentIndex];
                FSLogger.ErrorC("previousIndex: %d1, toSelectIndexByTimer: %d2, Count: %d3", previousIndex, currentIndex, soundOutputData.Count);
                UpdateAll();
                timer.Start();
            }
        }

        private void ShowCenterModePopup()
        {
            List<Button> buttons = null;

            buttons = new List<Button>
            {
                new Button(ResourceSettingHelper.Text("COM_SID_YES"), OnYes),
                new Button(ResourceSettingHelper.Text("COM_SID_NO"), OnNo)
            };

            string image = ResourceSettingHelper.GetResourcePath("i_mled_center_speaker_ris.svg");
            CompSettingCommon.ShowMessageBox(ResourceSettingHelper.Text("TV_SID_MLED_CADEC_FUNCTION_CENTER_CH_CONTINUE"), buttons, image);
        }

        /// <summary>
        /// Applies the pending selection. waitingToggle is cleared first so notifications can
        /// rebuild the list again, and a KPI select is sent only when a route change was requested.
        /// </summary>
        public bool OnTimer()
        {
            lock (autoLock)
            {
                waitingToggle = false;
                if (ToggleSoundOutput())
                {
                    KPIManager.SendSelect(this);
                }

                toSelectIndexByTimer = TO_SELECT_TIMER_NONE;
            }
            return false;
        }

        public override string AcceleratorInfo()
        {
            return "SO_" + SoundOutputCommon.SoundOutput().ToString();
        }

        /// <summary>
        /// Changes the route to the entry at toSelectIndexByTimer. Returns false for a no-op, a
        /// refused multiroom switch or any exception. TO_SELECT_TIMER_NONE is not a dictionary key,
        /// so that index ends in the exception path.
        /// </summary>
        private bool ToggleSoundOutput()
        {
            try
            {
                SoundOutput currentSpeaker = SoundOutputCommon.SoundOutput();
                FSLogger.ErrorC("currentSoundOutput: %s1",FSLogger.GetEnumName(currentSpeaker));
                FSLogger.ErrorC("currentIndex: %d1, previousIndex: %d2, toSelectIndexByTimer: %d3", currentIndex, previousIndex, toSelectIndexByTimer);

                SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.Speaker;
                lock (autoLock)
                {
                    speakerSelection = (SoundTvOutputRoute)soundOutputData[toSelectIndexByTimer].soundOutputData.soundOutputType;
                    FSLogger.ErrorC("soundOutput: %s1, speakerSelection: %s2", FSLogger.GetEnumName(soundOutputData[toSelectIndexByTimer].soundOutputData.soundOutputType), FSLogger.GetEnumName(speakerSelection));
                }

                // Example: in a single-entry list, previousIndex is 0 and (0 + 1) % 1 is also 0.
                // If that output is already active, nothing is changed.
                if (currentSpeaker == (SoundOutput)speakerSelection && toSelectIndexByTimer == previousIndex)
                {
                    FSLogger.DebugC("same speaker do not toggle");
                    return false;
                }

                // Starts the debounce window for OnSelected. It is set even when the multiroom
                // switch below then fails.
                lastSelectTime = DateTime.UtcNow;
                switch (speakerSelection)
                {
                    case SoundTvOutputRoute.MultiRoom:
                        selectDelay = IGNORE_SELECT_MULTIROOM_DELAY;
                        break;
                    case SoundTvOutputRoute.Bluetooth:
                        selectDelay = IGNORE_SELECT_BT_DELAY;
                        break;
                    case SoundTvOutputRoute.Receiver:
                    case SoundTvOutputRoute.WallCenter:
                    case SoundTvOutputRoute.WallCenterBuiltinSpeaker:
                        selectDelay = IGNORE_SELECT_RECEIVER_DELAY;
                        break;
                    default:
                        selectDelay = IGNORE_SELECT_NORMAL_DELAY;
                        break;
                }
                FSLogger.DebugC("lastSelectTime: %s1, selectDelay: %f1", lastSelectTime.ToString(), selectDelay);

                // multiroom
                if (speakerSelection == SoundTvOutputRoute.MultiRoom)
                {
                    if (!SelectMultiRoomSpeaker(previousIndex))
                    {
                        // A refused multiroom switch puts currentIndex back and refreshes, so the
                        // previous entry is shown again.
                        currentIndex = previousIndex;
                        UpdataAllInformation(true);
                        return false;
                    }
                }
                else
                {
                    // Bluetooth info handlers are detached before switching, so device info events
                    // during the connection do not trigger rebuilds. OnLastBTSpekaerConnectChanged
                    // re-attaches them after a disconnect.
                    if (speakerSelection == SoundTvOutputRoute.Bluetooth)
                    {
                        UnregisterBTInfoHandler();
                    }
                    SoundOutputCommon.ChangeSpeaker(speakerSelection);
                }

                return true;
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Moves the multiroom selection flag from the previous entry to the current one and
        /// requests the link. The parameter shadows the field of the same name, and the caller
        /// passes that field.
        /// </summary>
        private bool SelectMultiRoomSpeaker(int previousIndex)
        {
            lock (autoLock)
            {
                // Leaving an active multiroom link requires AcmApi to allow cancelling it.
                // Otherwise no flag changes and false is returned.
                if (soundOutputData[previousIndex].soundOutputData.multiRoomSelected)
                {
                    if (!AcmApi.CanCancelMultiroomLink())
                    {
                        FSLogger.DebugC("Can not cancle multiroom link ignore select key");
                        return false;
                    }
                }

                soundOutputData[previousIndex].soundOutputData.multiRoomSelected= false;
                soundOutputData[currentIndex].soundOutputData.multiRoomSelected = true;

                int connectionType = AcmApi.GetSpksConnectionTypeByID(soundOutputData[currentIndex].soundOutputData.multiRoomId);
                FSLogger.DebugC("GetSpksConnectionTypeByID: %d1",connectionType);

                if (connectionType == CONNECTION_SUPPORT_PUSH_DIRECT)
                {
                    SoundOutputCommon.ShowPushDirectPopup(soundOutputData[currentIndex].soundOutputData.multiRoomId);
                }
                else
                {
                    // Example: multiRoomId 2 is written as 1002.
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.TV_MULTIROOM_FROM_SETTING, soundOutputData[currentIndex].soundOutputData.multiRoomId + MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER);
                }
            }

            return true;
        }

        public override void UpdateEnable()
        {
            // The checker's cache is refreshed before it is read, so SetEnableStatus receives the
            // current value.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.SOUND_OUTPUT);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.SOUND_OUTPUT, out bool enable);
            SetEnableStatus(enable);
        }

        /// <summary>
        /// Enable-change callback for SOUND_OUTPUT. It applies the new state directly without
        /// rebuilding the list.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC("key: %s1, changedValue: %s2", key, changedValue ? "T" : "F");
            SetEnableStatus(changedValue);
        }

        /// <summary>
        /// One list entry: the UI element and the data it was built from, including the multiroom
        /// fields that SelectMultiRoomSpeaker and UpdateCurrentElement read and change.
        /// </summary>
        private class SoundOutputData
        {
            public Element element;
            public SoundOutputElementCommon.SoundOutputElementData soundOutputData = new SoundOutputElementCommon.SoundOutputElementData();
        }
   }
}
