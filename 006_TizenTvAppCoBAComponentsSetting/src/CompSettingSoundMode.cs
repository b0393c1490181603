/*
 * Drives a quick-settings accelerator that lists the available sound modes and moves to the next
 * one on each selection, either for the TV's own audio or for a connected soundbar. The mode list
 * comes from a per-device table. It is filtered by what the audio controller or the soundbar
 * bridge reports, then copied into a snapshot that the element array and toggling both index into.
 * Speaker, config, vconf, picture-mode and sound-mode events feed a debounced rebuild: data is
 * generated off-thread, then elements are rebuilt under autoLock. Enable-state events only
 * recompute whether the menu is enabled. Handlers are registered in Run, or in UpdateByOnShow when
 * cached, and removed in OnExit once useCache is clear.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Runtime.InteropServices;

using Tizen.TV.Accessory.Usbsound;
using Tizen.TV.Application;
using Tizen.TV.Application.Utility;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Connectivity.Datamgr;
using Tizen.TV.Connectivity.ExternalSpeaker;
using Tizen.TV.ContextAware;
using Tizen.TV.Multimedia;
using Tizen.TV.Network.BluetoothDevice;
using Tizen.TV.Network.Speaker;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.GameBar;
using Tizen.TV.Service.ServiceElementData;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;
using Tizen.TV.System.Boost;
using Tizen.TV.System.Config;
using Tizen.TV.System.Avoc;
using Tizen.TV.System.Hdmicec;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public partial class CompSettingSoundMode : CompSettingAcceleratorBase, IConfigStrListener, IConfigIntListener, ITimer, IEnableListener, ITvsSignalListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.soundmode";
        /// <summary>
        /// Length of the debounce window. Updates requested while the timer runs collapse into one
        /// rebuild when OnTimer fires.
        /// </summary>
        static readonly uint TIMER_UPDATE_DELAY = 800;

        /// <summary>
        /// True while this component is subscribed to the Avoc and soundbar sound-mode-changed
        /// events. The same handlers are added in two places and removed in two others, and each
        /// place checks this flag so a handler is never attached twice or detached when absent.
        /// </summary>
        bool flagRegisterSoundModeChanged = false;

        /// <summary>
        /// These values are cast by number to and from the Avoc and soundbar bridge mode types, so
        /// each one must equal the library's value for that mode. Values from 100 up are the
        /// soundbar modes; the lower ones are TV-speaker modes.
        /// </summary>
        enum SoundMode
        {
            Standard = 1,
            Music = 2,
            Movie = 3,
            ClearVoice = 4,
            Optimize = 16,
            Adative = 18,
            Amplify = 5,
            Game = 13,
            SoundbarStandard = 100,
            SoundbarDtsVirtualX = 110,
            SoundbarMusic = 101,
            SoundbarSpeech = 102,
            SoundbarSport = 103,
            SoundbarMovie = 104,
            SoundbarNight = 105,
            SoundbarSurround = 106,
            SoundbarSmart = 107,
            SoundbarGame = 108,
            SoundbarAdaptive = 109,
            SoundbarBassBoost = 111,
            SoundbarAdaptivePlus = 112,
        };

        /// <summary>
        /// One entry of the mode list: the mode, its UI element, and whether it was built for the
        /// soundbar route. ToggleSoundMode compares that last field with the live route before
        /// applying the mode.
        /// </summary>
        struct SoundModeData
        {
            public SoundMode soundMode;
            public Element element;
            public bool flagSoundBarMode;
        };

        /// <summary>
        /// Working list refilled by GenerateData, with keys 0..n-1 in list order. It can be cleared
        /// on a thread-pool thread at any time, so UI code reads the snapshot below instead.
        /// </summary>
        Dictionary<int, SoundModeData> soundModeData = new Dictionary<int, SoundModeData>();
        /// <summary>
        /// Snapshot of soundModeData taken by GenerateElements. Elements and currentIndex line up
        /// with its keys, so toggling and the dialog handlers index this copy and not the working
        /// list.
        /// </summary>
        Dictionary<int, SoundModeData> copySoundModeData = new Dictionary<int, SoundModeData>();

        /// <summary>
        /// Position of the active mode in Elements. GenerateData resets it to 0 and
        /// GenerateElements moves it to the matching entry, so it stays 0 when the live mode is not
        /// in the list.
        /// </summary>
        int currentIndex = 0;

        CSTimer updateTimer = null;

        /// <summary>
        /// timerInProgress is set when an immediate rebuild starts and cleared in OnTimer.
        /// updateRequested records that another rebuild was asked for during that window.
        /// </summary>
        bool timerInProgress = false;
        bool updateRequested = false;

        /// <summary>
        /// Current output route. It decides between the soundbar and TV-speaker lists and which
        /// enable menu id applies. It is read in Run or on a cached show, and replaced by
        /// speaker-change events.
        /// </summary>
        SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.Unknown;
        /// <summary>
        /// Last enable state taken from the checker cache. OnSelected passes it to
        /// ShowDisableInfomation before any toggle.
        /// </summary>
        bool flagEnable = true;

        /// <summary>
        /// Maps each mode to Normal or Soundbar and is filled once per instance. The generators
        /// only offer modes listed here with the matching type.
        /// </summary>
        Dictionary<SoundMode, SoundType> soundTypeData = new Dictionary<SoundMode, SoundType>();
        /// <summary>
        /// Maps each mode to the UI type its element is built with.
        /// </summary>
        Dictionary<SoundMode, ResourceSoundMode.UIType> soundUiData = new Dictionary<SoundMode, ResourceSoundMode.UIType>();

        public CompSettingSoundMode(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Both lookup tables must be filled before GenerateData, which filters by them. In
            // cache mode no list is built here; the first rebuild triggered on show builds it.
            using (var checkTime = new CheckTime("CompSettingSoundMode Constructor"))
            {
                FSLogger.InfoC($"speakerSelection: {FSLogger.GetEnumName(speakerSelection)}");
                InitializeSoundTypeData();
                InitializeSoundUiData();

                if (!useCache)
                {
                    GenerateData();
                    GenerateElements();
                }
            }
        }

        /********************************************************************/
        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");

            // In cache mode registration waits for the first show and skips the immediate
            // UpdateEnable. The route is read here so that the rebuild below picks the right list.
            if (useCache)
            {
                RegisterUpdateHandler(false);
                Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            }

            // May return without rebuilding in standby, when quick settings aren't shown, or while
            // a debounce window is open.
            UpdateAllElements();

            base.UpdateByOnShow();
        }

        ~CompSettingSoundMode()
        {
            FSLogger.DebugC("Destructor");
        }

        public static new Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSoundMode(parent, instanceId);
        }

        /********************************************************************/
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            try
            {
                // The timer's handler is this component, so expiry calls OnTimer.
                // UpdateAllElements starts and restarts it.
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC($"Can't create timer {e.Message}");
            }

            // When not cached, handlers are registered with an immediate UpdateEnable, and the
            // route is read before the first element refresh.
            if (!useCache)
            {
                RegisterUpdateHandler();

                Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            }

            lock (autoLock)
            {
                UpdateElements();
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            FSLogger.DebugC("OnExit");

            // Skipped while useCache is set. After the first rebuild clears it, exit removes every
            // handler added in RegisterUpdateHandler.
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public override bool WantToMaintainLastFocus()
        {
            // Focus is kept when the caller app id matches a fixed value. Otherwise the result
            // depends on whether the menu return type is the equalizer one.
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);

            FSLogger.DebugC($"CallerAppId: {callerAppId}");

            if (callerAppId == "org.tizen.ug-load")
            {
                return true;
            }

            return CheckMenuReturnType("equalizer");
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_SOUND_MODE";
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);

            // Refreshes the menu items first. Then, while focused, sound-mode-changed events are
            // dropped: no such event, including one caused by toggling here, triggers a rebuild
            // until OnUnfocused subscribes again.
            UpdateMenuEnable();

            if (flagRegisterSoundModeChanged)
            {
                Avocd.SoundModeChanged -= OnAvocSoundModeChanged;
                SSCBridgeAPI.SoundmodeChanged -= OnExternalSoundModeChanged;

                flagRegisterSoundModeChanged = false;
            }
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            // Subscribes again after focus leaves, so external mode changes rebuild the list.
            if (!flagRegisterSoundModeChanged)
            {
                Avocd.SoundModeChanged += OnAvocSoundModeChanged;
                SSCBridgeAPI.SoundmodeChanged += OnExternalSoundModeChanged;

                flagRegisterSoundModeChanged = true;
            }
        }

        public override void OnSelected(Element element)
        {
            lock (autoLock)
            {
                base.OnSelected(element);

                // The disable check gets a flag telling whether the live mode is Game. When
                // ShowDisableInfomation returns true, nothing is toggled.
                var currentSoundMode = CurrentSoundMode();
                var flagGame = (currentSoundMode == SoundMode.Game);

                if (SoundModeCommon.ShowDisableInfomation(flagEnable, flagGame))
                {
                    return;
                }

                // No toggle happens until a rebuild has cleared useCache.
                if (useCache)
                {
                    return;
                }

                ToggleSoundMode();
            }
        }

        void UpdateMenuEnable()
        {
            // Runs as a parallel task. It asks each SoundModeMenuItem in the current element's
            // menu to refresh its enable state and ORs the results. It posts one UpdateItem
            // through the event manager only if at least one item changed, so an unchanged menu
            // causes no redraw.
            FSParallelThread.Task((object o) =>
            {
                bool flagChanged = false;
                if (CurrentElement?.Menu != null)
                {
                    foreach (MenuItem item in CurrentElement.Menu)
                    {
                        if (item is SoundModeMenuItem soundModeMenuItem)
                        {
                            flagChanged |= soundModeMenuItem.UpdateEnable();
                        }
                    }
                }

                if (flagChanged)
                {
                    FSLogger.DebugC($"Changd UpdateItem");
                    FSEventManager.Send((FSEventManager.Object oo) =>
                    {
                        UpdateItem();
                    });
                }

                return null;
            }, null, false, 5000);
        }

        public override string AcceleratorInfo()
        {
            // Uses the enum name, giving strings such as SM_Movie. A value not defined in
            // SoundMode formats as its number, for example SM_200.
            return "SM_" + CurrentSoundMode();
        }

        void RegisterUpdateHandler(bool force = true)
        {
            // force chooses whether UpdateEnable runs at once. The cached show path passes false
            // and relies on the rebuild that follows to call it.
            FSLogger.DebugC("RegisterUpdateHandler");

            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.TVS_SIGNAL_SOURCE_INPUT, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.TVS_SIGNAL_MULTIVIEW_ON, this);

            Audio.speakerChanged += OnSpeakerChanged;
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            Avocd.AiAudioSceneBased += OnAvocAudioSceneChanged;
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.AI_SOUND_ENABLE, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.ACTIVATE_ECO_MODE, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.EXT_SPEAKER_MODE, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.EXT_SPEAKER_NAME, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.HANDSHAKING_EXT_SPEAKER, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.SOUND_MODE_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, this);
            Vconf.NotifyKeyChanged("db/aisound-app/ava_onoff_flag", OnVconfCallBack);

            // Guarded because OnUnfocused may already have attached these handlers. Attaching them
            // again would deliver each event twice.
            if (!flagRegisterSoundModeChanged)
            {
                Avocd.SoundModeChanged += OnAvocSoundModeChanged;
                SSCBridgeAPI.SoundmodeChanged += OnExternalSoundModeChanged;

                flagRegisterSoundModeChanged = true;
            }

            if (force)
            {
                UpdateEnable();
            }
        }

        void UnregisterUpdateHandler()
        {
            FSLogger.DebugC("UnregisterUpdateHandler");

            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.TVS_SIGNAL_SOURCE_INPUT, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.TVS_SIGNAL_MULTIVIEW_ON, this);

            Audio.speakerChanged -= OnSpeakerChanged;
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Avocd.AiAudioSceneBased -= OnAvocAudioSceneChanged;
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.AI_SOUND_ENABLE, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.ACTIVATE_ECO_MODE, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.HANDSHAKING_EXT_SPEAKER, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.EXT_SPEAKER_MODE, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.EXT_SPEAKER_NAME, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.SOUND_MODE_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, this);
            Vconf.IgnoreKeyChanged("db/aisound-app/ava_onoff_flag", OnVconfCallBack);

            // Only detaches when the flag says the handlers are attached. OnFocused may already
            // have removed them.
            if (flagRegisterSoundModeChanged)
            {
                Avocd.SoundModeChanged -= OnAvocSoundModeChanged;
                SSCBridgeAPI.SoundmodeChanged -= OnExternalSoundModeChanged;

                flagRegisterSoundModeChanged = false;
            }
        }

        /// <summary>
        /// The native key node is marshalled only to log the key name. Any change of the watched
        /// key triggers a rebuild. Exceptions are caught so none leave the native callback.
        /// </summary>
        void OnVconfCallBack(IntPtr node, IntPtr userData)
        {
            try
            {
                VconfKeyNode key_node = Marshal.PtrToStructure<VconfKeyNode>(node);
                string keyname = Marshal.PtrToStringAnsi(key_node.keyname);
                FSLogger.InfoC($"keyNode name: {keyname}");

                UpdateAllElements();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private void OnSpeakerChanged(object sender, SpeakerSelectionChangeEvent e)
        {
            FSLogger.DebugC("CompSettingSoundMode OnSpeakerChanged");

            // The route is stored before rebuilding so that GenerateData and CurrentSoundMode pick
            // the list for the new route.
            speakerSelection = e.Route;

            UpdateAllElements();
        }

        private void OnAvocAudioSceneChanged(object sender, AvocAiAudioSceneBasedEventArgs e)
        {
            FSLogger.DebugC($"CompSettingSoundMode OnAvocAudioSceneChanged: {e?.Option ?? -1}");

            UpdateAllElements();
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC($"CompSettingSoundMode OnCommonConfigChanged key : {FSLogger.GetEnumName(key)} /changedValue: {changedValue}");

            UpdateAllElements();
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.DebugC($"CompSettingSoundMode OnCommonConfigChanged key : {FSLogger.GetEnumName(key)} /changedValue: {changedValue}");

            UpdateAllElements();
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            FSLogger.DebugC($"CompSettingSoundMode OnCurrentSourceChanged sourceID: {e?.sourceID}");

            UpdateAllElements();
        }

        private void OnAvocSoundModeChanged(object sender, AvocSoundModeChangedEventArgs e)
        {
            FSLogger.DebugC($"CompSettingSoundMode OnAvocSoundModeChanged");

            UpdateAllElements();
        }

        private void OnExternalSoundModeChanged(object sender, SoundmodeEventArgs e)
        {
            FSLogger.DebugC($"CompSettingSoundMode OnExternalSoundModeChanged");

            UpdateAllElements();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.DebugC($"CompSettingSoundMode OnAvocPictureModeChanged");

            UpdateAllElements();
        }

        /// <summary>
        /// Debounces rebuilds. Example: three events arrive close together inside one window. The
        /// first rebuilds at once and starts the timer. The second and third each restart the timer
        /// and set updateRequested. OnTimer then runs exactly one more rebuild.
        /// </summary>
        void UpdateAllElements()
        {
            FSLogger.DebugC("UpdateAllElements");

            // No rebuild happens in standby or while quick settings aren't shown. A later event or
            // show has to trigger it instead.
            if (IsStandByMode())
            {
                FSLogger.DebugC("Skip update stand by powerstate");

                return;
            }

            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            FSLogger.DebugC($"timerInProgress:{(timerInProgress ? "T" : "F")}");

            if (timerInProgress)
            {
                updateRequested = true;
                updateTimer.Stop(true);
                updateTimer.Start();
            }
            else
            {
                updateTimer.Start();

                timerInProgress = true;
                // The lock only covers UpdateAllElementsAsync up to its first await. GenerateData
                // and the element rebuild each take autoLock themselves.
                lock (autoLock)
                {
                    UpdateAllElementsAsync();
                }
            }
        }

        /// <summary>
        /// Fire-and-forget. GenerateData queries Avoc or the soundbar on a thread-pool thread. When
        /// it finishes, the element array and enable state are rebuilt together under autoLock.
        /// </summary>
        async void UpdateAllElementsAsync()
        {

            await Task.Run(() =>
            {
                GenerateData();
            });

            lock (autoLock)
            {
                GenerateElements();
                UpdateEnable();
            }

            // From here on the component runs as not cached: selecting toggles modes, and OnExit
            // unregisters handlers.
            useCache = false;
        }

        void GenerateData()
        {
            FSLogger.DebugC($"GenerateData entered");

            int count;

            SoundModeCommon.UpdateAiSoundStatus();

            lock (autoLock)
            {
                // The list is cleared and refilled under autoLock, so GenerateElements never
                // copies a half-built list.
                currentIndex = 0;
                soundModeData.Clear();

                if (SoundModeCommon.FlagSoundBarMode(speakerSelection))
                {
                    count = GenerateSoundBarElements();
                }
                else
                {
                    count = GenerateSoundNormalElements();
                }

                // Guarantees at least one entry, so that Elements[currentIndex] and the modulo in
                // ToggleSoundMode have a non-empty list. count is 0 whenever the list is empty
                // here, so Standard gets key 0.
                if (soundModeData.Count == 0)
                {
                    SoundModeData soundModeDatum;

                    soundModeDatum.soundMode = SoundMode.Standard;
                    soundModeDatum.element = ElementBySoundMode(SoundMode.Standard);
                    soundModeDatum.flagSoundBarMode = false;

                    soundModeData.Add(count++, soundModeDatum);
                }
            }
        }

        void GenerateElements()
        {
            lock (autoLock)
            {
                FSLogger.DebugC($"GenerateElements soundModeData count: {soundModeData?.Count ?? -1}");

                // Elements is filled from the snapshot in key order, which works because keys run
                // 0..n-1. currentIndex moves to the entry whose mode equals the live mode; if
                // several match, the last one wins.
                copySoundModeData.Clear();
                copySoundModeData = new Dictionary<int, SoundModeData>(soundModeData);

                var currentSoundMode = CurrentSoundMode();

                Elements = new Element[copySoundModeData.Count];
                for (int i = 0; i < copySoundModeData.Count; i++)
                {
                    Elements[i] = copySoundModeData[i].element;

                    if (currentSoundMode == copySoundModeData[i].soundMode) {
                        currentIndex = i;
                    }
                }

                FSLogger.DebugC($"currentIndex: {currentIndex}");

                CurrentElement = Elements[currentIndex];
            }
        }

        int GenerateSoundBarElements()
        {
            // The bridge's list decides which soundbar modes appear and in what order. Values not
            // mapped to Soundbar are skipped. Example: [100, 104, 7] gives key 0 to
            // SoundbarStandard and key 1 to SoundbarMovie, and 7 is dropped.
            int[] modeList = SSCBridgeAPI.GetModeList();
            List<int> listSoundmode = modeList.ToList();

            int count = 0;

            // This query is lazy, so it is evaluated again for each Contains call in the loop.
            var soundModeList = soundTypeData.Where(p => p.Value == SoundType.Soundbar).Select(p => p.Key);

            foreach (var mode in listSoundmode)
            {
                var soundMode = (SoundMode)mode;

                FSLogger.DebugC($"mode: {mode}, ESoundMode: {FSLogger.GetEnumName(soundMode)}");

                if (!soundModeList.Contains(soundMode))
                {
                    FSLogger.DebugC($"soundModeList do not contain {FSLogger.GetEnumName(soundMode)}");
                    continue;
                }

                SoundModeData soundModeDatum;

                soundModeDatum.soundMode = soundMode;
                soundModeDatum.element = ElementBySoundMode(soundMode);
                soundModeDatum.flagSoundBarMode = true;

                soundModeData.Add(count++, soundModeDatum);
            }

            return count;
        }

        int GenerateSoundNormalElements()
        {
            int count = 0;

            try
            {
                // The live mode is read once before the loop. An exception anywhere ends the list
                // early with the entries already added, and the count returned matches them.
                SoundMode currentSoundMode = CurrentSoundMode();
                List<SoundMode> soundModeList = soundTypeData.Where(p => p.Value == SoundType.Normal).Select(p => p.Key).ToList();

                using (var checkDeadLock = new CheckDeadlock("AvocCheckSoundModeByMode"))
                {
                    foreach (var soundMode in soundModeList)
                    {
                        // When Game is the live mode, Game is listed without asking Avoc. The
                        // active mode therefore stays in the list, and GenerateElements can select
                        // it.
                        var flagGame = (currentSoundMode == SoundMode.Game) && (soundMode == SoundMode.Game);
                        if (flagGame)
                        {
                            FSLogger.DebugC($"curret sound mode is Gaem do not check AvocCheckSoundModeByMode");
                        }
                        else
                        {
                            // Only modes that Avoc reports as blocked are left out. Any other
                            // return value keeps the mode.
                            var check = (Avocd.AvocCheckSoundModeByMode((LibavocEnum.AvocAudioSoundModee)soundMode) == LibavocEnum.AvocError.AVOC_ERROR_SOUND_MODE_BLOCK);
                            if (check)
                            {
                                FSLogger.DebugC($"soundMode disalbe: {FSLogger.GetEnumName(soundMode)}");
                                continue;
                            }
                        }

                        SoundModeData soundModeDatum;

                        soundModeDatum.soundMode = soundMode;
                        soundModeDatum.element = ElementBySoundMode(soundMode);
                        soundModeDatum.flagSoundBarMode = false;

                        soundModeData.Add(count++, soundModeDatum);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return count;
        }

        Element ElementBySoundMode(SoundMode soundMode)
        {
            // The generators only pass modes from soundTypeData, or Standard, and every one of
            // them has a UI type here. The soundbar-standard fallback therefore only covers other
            // values.
            if (soundUiData.ContainsKey(soundMode))
            {
                return new SoundModeElement(this, soundUiData[soundMode], settingEnable);
            }
            else
            {
                FSLogger.DebugC($"Wrong Sound Mode: {FSLogger.GetEnumName(soundMode)}");
                return new SoundModeElement(this, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_STANDARD, settingEnable);
            }
        }

        SoundMode CurrentSoundMode()
        {
            // Standard is the result when Avoc returns a nonzero error or when either call throws.
            SoundMode soundMode = SoundMode.Standard;

            try
            {
                var flagSoundBar = SoundModeCommon.FlagSoundBarMode(speakerSelection);

                if (flagSoundBar)
                {
                    // On the soundbar route the bridge's current mode is cast straight to
                    // SoundMode. On the TV route Avoc's current saved value is used.
                    Tizen.TV.Connectivity.ExternalSpeaker.SoundmodeType currentMode = SSCBridgeAPI.GetMode();
                    soundMode = (SoundMode)currentMode;

                    FSLogger.DebugC($"currentMode: {FSLogger.GetEnumName(currentMode)} /soundMode: {FSLogger.GetEnumName(soundMode)}");
                }
                else
                {
                    using (var checkDeadLock = new CheckDeadlock("AvocGetSoundMode"))
                    {
                        LibavocEnum.AvocAudioSoundModee currentMode = LibavocEnum.AvocAudioSoundModee.AvocAudioSoundModeStandard;

                        if (Avocd.AvocGetSoundMode(out currentMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT) != 0)
                        {
                            FSLogger.ErrorC("AvocGetSoundMode is failed");
                        }
                        else
                        {
                            soundMode = (SoundMode)currentMode;

                            FSLogger.DebugC($"currentMode: {FSLogger.GetEnumName(currentMode)} /soundMode: {FSLogger.GetEnumName(soundMode)}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return soundMode;
        }

        void ToggleSoundMode()
        {
            lock (autoLock)
            {
                // Advances cyclically through the snapshot. For example, with 4 modes index 3
                // moves to (3+1)%4 = 0.
                currentIndex = (currentIndex + 1) % copySoundModeData.Count;

                bool flagCurrentSoundBarMode = SoundModeCommon.FlagSoundBarMode(speakerSelection);

                FSLogger.DebugC($"Set soundMode: {FSLogger.GetEnumName(copySoundModeData[currentIndex].soundMode)}, soundbar: {(copySoundModeData[currentIndex].flagSoundBarMode ? "T" : "F")}, currentSoundBarMode: {(flagCurrentSoundBarMode ? "T" : "F")}");

                // If the route changed after the list was built, the chosen entry belongs to the
                // other device. The list is then rebuilt, or a rebuild is queued, instead of
                // applying the mode, and the rebuild resets currentIndex.
                if (flagCurrentSoundBarMode != copySoundModeData[currentIndex].flagSoundBarMode)
                {
                    FSLogger.ErrorC($"Current SoundBar: {(flagCurrentSoundBarMode ? "T" : "F")} is different from Current UI: {(copySoundModeData[currentIndex].flagSoundBarMode ? "T" : "F")}");
                    UpdateAllElements();
                    return;
                }

                try
                {
                    if (SoundModeCommon.FlagSoundBarMode(speakerSelection))
                    {
                        // A soundbar failure is only logged, and the UI still moves to the new
                        // entry.
                        if (SSCBridgeAPI.SetMode((Tizen.TV.Connectivity.ExternalSpeaker.SoundmodeType)copySoundModeData[currentIndex].soundMode) != 0)
                        {
                            FSLogger.DebugC("SSCBridgeAPI.SetMode is failed");
                        }
                    }
                    else
                    {
                        // When the Amplify dialog is shown, nothing is set or redrawn here.
                        // currentIndex already points at Amplify, and the dialog buttons finish
                        // the step.
                        if (EnergyRegulationCheck())
                        {
                            return;
                        }

                        AvocSoundModeSet();
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                UpdateCurrentElement();
            }
        }

        void AvocSoundModeSet()
        {
            using (var checkDeadLock = new CheckDeadlock("AvocSetSoundMode"))
            {
                // Applies the snapshot entry at currentIndex as Avoc's current mode. A nonzero
                // return is only logged.
                if (Avocd.AvocSetSoundMode((LibavocEnum.AvocAudioSoundModee)copySoundModeData[currentIndex].soundMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT) != 0)
                {
                    FSLogger.ErrorC("AvocSetSoundMode is failed");
                }
            }
        }

        void UpdateCurrentElement()
        {
            // Shows the entry at currentIndex, reports the selection, then refreshes the menu
            // items' enable state.
            CurrentElement = Elements[currentIndex];
            UpdateItem();
            KPIManager.SendSelect(this);
            UpdateMenuEnable();
        }

        private bool EnergyRegulationCheck()
        {
            // Only Amplify under energy regulation is held back. With regulation off, this returns
            // false for every mode.
            if (!CompSettingCommon.FlagEnergyRegulation)
                return false;

            var currentSoundMode = copySoundModeData[currentIndex].soundMode;
            if (currentSoundMode == SoundMode.Amplify)
            {
                ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("COM_SID_AMPLIFY"));
                return true;
            }

            return false;
        }

        void ShowEnergyRegulationMessageBox(string option)
        {
            List<Button> listButtons = new List<Button>
            {
                new Button(ResourcePictureMode.Text(ResourcePictureMode.TextType.OK), OnOkButtonSelected),
                new Button(ResourcePictureMode.Text(ResourcePictureMode.TextType.CANCEL), OnCancelButtonSelected),
            };

            // The regulation warning text takes the mode name as its format argument. The box is
            // posted through the event manager together with OK and Cancel handlers.
            string contents = string.Format(ResourcePictureMode.Text(ResourcePictureMode.TextType.PICMODE_ENERGY_REG_WARNING_POPUP_DESCRIPTION_TEXT), option);

            FSEventManager.Send((FSEventManager.Object o) =>
            {
                CompSettingCommon.ShowMessageBox(contents, listButtons);
            });
        }

        void OnCancelButtonSelected()
        {
            // Cancel skips the Amplify entry: the index moves one step further, and the regulation
            // check runs again for the new entry. That mode is then set and shown.
            currentIndex = (currentIndex + 1) % copySoundModeData.Count;

            if (EnergyRegulationCheck())
            {
                return;
            }

            AvocSoundModeSet();
            UpdateCurrentElement();
        }

        void OnOkButtonSelected()
        {
            // OK applies the Amplify entry that was held back, then updates the UI in the same
            // steps as UpdateCurrentElement.
            using (var checkDeadLock = new CheckDeadlock("AvocSetSoundMode"))
            {
                if (Avocd.AvocSetSoundMode((LibavocEnum.AvocAudioSoundModee)copySoundModeData[currentIndex].soundMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT) != 0)
                {
                    FSLogger.Error("AvocSetSoundMode is failed");
                }

                CurrentElement = Elements[currentIndex];
                UpdateItem();
                KPIManager.SendSelect(this);
                UpdateMenuEnable();
            }
        }

        void OnExtSpeakerHandshakingChanged(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC($"key: {FSLogger.GetEnumName(key)} /changedValue: {changedValue}");
            UpdateAllElements();
        }

        public override void UpdateEnable()
        {
            // Refreshes both the TV and external-speaker enable states in the checker.
            // UpdateEnableStatus then applies whichever one matches the route.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.SOUND_MODE_MENU_ID);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID);

            UpdateEnableStatus();
        }

        /// <summary>
        /// Enable-checker callback. It only recomputes enable state from the cache and does not
        /// rebuild the mode list.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC($"key: {key}, changedValue: {(changedValue ? "T" : "F")}");

            UpdateEnableStatus();
        }

        private void UpdateEnableStatus()
        {
            FSLogger.InfoC($"speakerSelection: {FSLogger.GetEnumName(speakerSelection)}");

            // The route decides which cached flag applies: external speakers use the external
            // sound mode menu id, and all other routes use the sound mode menu id.
            if (SoundModeCommon.FlagExternalSpeaker(speakerSelection))
            {
                Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, out bool sscFlagEnable);
                flagEnable = sscFlagEnable;
            }
            else
            {
                Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.SOUND_MODE_MENU_ID, out bool soundModeFlagEnable);
                flagEnable = soundModeFlagEnable;
            }
            
            SetEnableStatus(flagEnable);
            UpdateMenuEnable();
        }

        public void OnTvsSignalReceived(SignalType signal)
        {
            // Source and multiview signals only recompute enable state, and only while quick
            // settings are shown.
            switch (signal)
            {
                case SignalType.TVS_SIGNAL_MULTIVIEW_ON:
                case SignalType.TVS_SIGNAL_SOURCE_INPUT:
                    {
                        if (!CompSettingCommon.QuickSettingShowState())
                        {
                            break;
                        }

                        UpdateEnableStatus();

                        break;
                    }
                default:
                    break;
            }
        }

        public bool OnTimer()
        {
            FSLogger.DebugC($"OnTimer");

            // Runs the rebuild that was deferred during the window, if one was requested. It then
            // closes the window, so the next request rebuilds at once.
            if (updateRequested)
            {
                lock (autoLock)
                {
                    UpdateAllElementsAsync();
                }
                updateRequested = false;
            }

            timerInProgress = false;

            return false;
        }
    }

    partial class CompSettingSoundMode
    {
        /// <summary>
        /// Classifies a mode as a TV-speaker or a soundbar mode. The generators filter
        /// soundTypeData by this type.
        /// </summary>
        enum SoundType
        {
            Normal = 0,
            Soundbar,
        };

        void InitializeSoundTypeData()
        {
            // A feature config value picks which TV-speaker modes this device offers. Value 1 adds
            // Adaptive, 2 adds Optimize, and 3 adds Music, Movie and Clear Voice, each alongside
            // Standard, Amplify and Game. Any other value gives only those three. Dictionary.Add
            // throws on a repeated key, so this must run only once per instance.
            var speakerConfig = system_info.GetCustomInt("com.quavilor/featureconf/sound.sound_mode_support_type_tv_spk_out");
            FSLogger.InfoC($"speakerConfig: {speakerConfig}");

            switch (speakerConfig)
            {
                case 1:
                    {
                        soundTypeData.Add(SoundMode.Standard, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Adative, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Amplify, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Game, SoundType.Normal);
                    }
                    break;
                case 2:
                    {
                        soundTypeData.Add(SoundMode.Standard, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Optimize, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Amplify, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Game, SoundType.Normal);
                    }
                    break;
                case 3:
                    {
                        soundTypeData.Add(SoundMode.Standard, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Music, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Movie, SoundType.Normal);
                        soundTypeData.Add(SoundMode.ClearVoice, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Amplify, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Game, SoundType.Normal);
                    }
                    break;
                default:
                    {
                        soundTypeData.Add(SoundMode.Standard, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Amplify, SoundType.Normal);
                        soundTypeData.Add(SoundMode.Game, SoundType.Normal);
                    }
                    break;
            }

            // Every configuration gets the same soundbar set. Which of these modes appear is then
            // decided by the bridge's mode list.
            soundTypeData.Add(SoundMode.SoundbarStandard, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarDtsVirtualX, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarMusic, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarSpeech, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarSport, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarMovie, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarNight, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarSurround, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarSmart, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarGame, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarAdaptive, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarBassBoost, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarAdaptivePlus, SoundType.Soundbar);
        }

        void InitializeSoundUiData()
        {
            // Gives each SoundMode value its UI type. Every mode in soundTypeData is covered, so
            // ElementBySoundMode finds a match for each listed mode.
            soundUiData.Add(SoundMode.Standard, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_STANDARD);
            soundUiData.Add(SoundMode.Music, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_MUSIC);
            soundUiData.Add(SoundMode.Movie, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_MOVIE);
            soundUiData.Add(SoundMode.ClearVoice, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_CLEAR_VOICE);
            soundUiData.Add(SoundMode.Optimize, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_OPTIMIZED);
            soundUiData.Add(SoundMode.Adative, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_ADAPTIVE);
            soundUiData.Add(SoundMode.Amplify, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_AMPLIFY);
            soundUiData.Add(SoundMode.Game, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_GAME);

            soundUiData.Add(SoundMode.SoundbarStandard, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_STANDARD);
            soundUiData.Add(SoundMode.SoundbarDtsVirtualX, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_DTS_VIRTUALX);
            soundUiData.Add(SoundMode.SoundbarMusic, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_MUSIC);
            soundUiData.Add(SoundMode.SoundbarSpeech, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_SPEECH);
            soundUiData.Add(SoundMode.SoundbarSport, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_SPORT);
            soundUiData.Add(SoundMode.SoundbarMovie, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_MOVIE);
            soundUiData.Add(SoundMode.SoundbarNight, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_NIGHT);
            soundUiData.Add(SoundMode.SoundbarSurround, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_SURROUND);
            soundUiData.Add(SoundMode.SoundbarSmart, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_SMART);
            soundUiData.Add(SoundMode.SoundbarGame, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_GAME);
            soundUiData.Add(SoundMode.SoundbarAdaptive, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_ADAPTIVE);
            soundUiData.Add(SoundMode.SoundbarBassBoost, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_BASSBOOST);
            soundUiData.Add(SoundMode.SoundbarAdaptivePlus, ResourceSoundMode.UIType.SOUND_MODE_ELEMENT_SOUNDBAR_ADAPTIVEPLUS);
        }
    }
}
