/*
 * Shows a picture-mode quick-setting item that lists the modes the TV currently offers and moves
 * to the next one each time the item is selected. The constructor fills two lookup tables, one
 * giving each mode's group and one its UI type, and then, unless cached data is in use, builds the
 * mode list and the element array from them. Run and UpdateByOnShow register for display-related
 * notifications, and almost all of them end in UpdateAllElements. That method throttles rebuilds
 * with an 800 ms timer and runs GenerateData on a worker task before GenerateElements and
 * UpdateEnable. Selecting the item calls TogglePictureMode, which can be held back by an
 * energy-regulation message box whose buttons carry the change on; pictureModeData is read and
 * written under autoLock.
 */
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.BPI;
using BPI = Tizen.TV.Service.CoBA.BPI;
using System.Collections.Generic;
using System.Linq;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.TV.Service.CoBA.Common.FSEventManager;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Broadcast.TVService.Types;
using System.Runtime.InteropServices;
using Vconf = Tizen.TV.System.Vconf;
using static Tizen.TV.System.Avoc.LibavocEnum;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.BPI.Library;
using System;
using Tizen.TV.System.Avoc;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Acts as the config, timer, enable-state and TV-signal listener for itself, so the same
    /// instance is what gets registered and unregistered in RegisterUpdateHandler and
    /// UnregisterUpdateHandler.
    /// </summary>
    public class CompSettingPictureMode : CompSettingAcceleratorBase, IConfigIntListener, ITimer, IEnableListener, ITvsSignalListener
    {
        /// <summary>
        /// Passed to the base constructor as the class id; Alloc is the matching factory that
        /// creates instances for this id.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.picturemode";

        /// <summary>
        /// Selectable modes keyed by list position. GenerateElements and PictureModeSet read keys 0
        /// to Count-1 in order, so the keys must stay contiguous from 0, which UpdateDimData and
        /// UpdateNormalData ensure with their running counter.
        /// </summary>
        private Dictionary<int, PictureModeData> pictureModeData = new Dictionary<int, PictureModeData>();
        private Dictionary<int, PictureModeData> tempModeData = new Dictionary<int, PictureModeData>();
        /// <summary>
        /// Position in pictureModeData and Elements of the mode treated as current; GenerateData
        /// resets it to 0, and GenerateElements and TogglePictureMode recompute it from the live
        /// picture mode.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Created in Run with TIMER_UPDATE_DELAY and wired back to OnTimer through
        /// SetHandler(this).
        /// </summary>
        private CSTimer updateTimer = null;
        /// <summary>
        /// Length of the throttle window in the timer's units, used for every rebuild started by
        /// UpdateAllElements.
        /// </summary>
        private static readonly uint TIMER_UPDATE_DELAY = 800;
        /// <summary>
        /// True from the first UpdateAllElements that starts the timer until OnTimer runs; while it
        /// is set, further update requests only restart the timer.
        /// </summary>
        private bool timerInProgress = false;
        /// <summary>
        /// Records that at least one update request arrived while the timer window was open, so
        /// OnTimer performs exactly one extra rebuild at its end.
        /// </summary>
        private bool updateRequested = false;

        /// <summary>
        /// Pairs a picture mode with the element built for it, so list position, mode and UI
        /// element travel together.
        /// </summary>
        private struct PictureModeData
        {
            public PictureModeCommon.PictureMode pictureMode;
            public Tizen.TV.Service.CoBA.BPI.Element element;
        };

        /// <summary>
        /// Decides how GenerateData builds the list: when the current mode is a Dim mode, it
        /// becomes the only entry; otherwise every NormalType mode is offered to AVOC and the
        /// available ones are listed.
        /// </summary>
        private enum PictureType
        {
            NormalType = 0,
            Dim
        }
        /// <summary>
        /// Mode-to-group table filled once by InitializePictureTypeData; UpdateDimData and
        /// UpdateNormalData read it on every rebuild.
        /// </summary>
        private Dictionary<PictureModeCommon.PictureMode, PictureType> pictureTypeData = new Dictionary<PictureModeCommon.PictureMode, PictureType>();
        /// <summary>
        /// Mode-to-UI-type table filled once by InitializePictureUiData; it drives element
        /// creation, the disable-information check in OnSelected and the game filter in
        /// OnVconfCallBack.
        /// </summary>
        private Dictionary<PictureModeCommon.PictureMode, ResourcePictureMode.UIType> pictureUiData = new Dictionary<PictureModeCommon.PictureMode, ResourcePictureMode.UIType>();

        /// <summary>
        /// Both tables are filled before GenerateData because the list builders and
        /// ElementByPictureMode look modes up in them.
        /// </summary>
        public CompSettingPictureMode(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            InitializePictureTypeData();
            InitializePictureUiData();

            // With cached data the list is built later, on the first UpdateByOnShow through
            // UpdateAllElementsAsync, which also clears useCache.
            if (!useCache)
            {
                GenerateData();
                GenerateElements();
            }
        }

        ~CompSettingPictureMode()
        {

        }

        /// <summary>
        /// Creates the throttle timer, registers for notifications when not cached, and refreshes
        /// elements through the base class. If timer creation throws, the error is logged and Run
        /// carries on without a timer.
        /// </summary>
        override public void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            try
            {
                updateTimer = BPI.BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't create timer " + e.Message);
            }
            // In cached mode registration waits until UpdateByOnShow, which registers without the
            // forced UpdateEnable.
            if (!useCache)
            {
                RegisterUpdateHandler(true);
            }
            base.UpdateElements();
        }

        /// <summary>
        /// Handlers are removed only when useCache is false at exit; after the first cached show,
        /// UpdateAllElementsAsync has already set useCache to false, so the handlers registered
        /// there are removed here too.
        /// </summary>
        override public void OnExit()
        {
            base.OnExit();
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        /// <summary>
        /// In cached mode this is where notifications are first registered, with force false
        /// because UpdateAllElementsAsync calls UpdateEnable after its rebuild. UpdateAllElements
        /// runs before the base show handling.
        /// </summary>
        override public void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");

            if (useCache)
            {
                RegisterUpdateHandler(false);
            }

            UpdateAllElements();
            base.UpdateByOnShow();
        }

        override public string VoiceSelectCommandSid()
        {
            return "UID_P_MODE";
        }

        /// <summary>
        /// Keeps the last focus only when the base CheckMenuReturnType matches the given menu id
        /// string.
        /// </summary>
        override public bool WantToMaintainLastFocus()
        {
            return CheckMenuReturnType("eden-picture-setup");
        }

        static public Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingPictureMode(parent, instanceId);
        }

        /// <summary>
        /// Looks up the UI type of the live mode, with NewHome mapped to Standard the same way
        /// GenerateElements maps it. It stops without toggling when the mode has no UI entry, when
        /// ShowDisableInfomation returns true for that UI type, or while cached data is still in
        /// use. Any exception is logged rather than passed to the caller.
        /// </summary>
        override public void OnSelected(BPI.Element element)
        {
            try
            {
                base.OnSelected(element);
                PictureModeCommon.PictureMode pictureMode = PictureModeCommon.CurrentPictureMode();
                if (pictureMode == PictureModeCommon.PictureMode.NewHome)
                {
                    pictureMode = PictureModeCommon.PictureMode.Standard;
                }
                if (!pictureUiData.ContainsKey(pictureMode))
                {
                    return;
                }
                if (PictureModeCommon.ShowDisableInfomation(pictureUiData[pictureMode]))
                {
                    return;
                }
                if (useCache)
                {
                    return;
                }
                TogglePictureMode();
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Applies the mode at currentIndex first, because PictureModeSet may replace Elements;
        /// CurrentElement is taken from the array afterwards, then the item is refreshed and a KPI
        /// select event is sent.
        /// </summary>
        private void UpdatePictureMode()
        {
            PictureModeSet();
            CurrentElement = Elements[currentIndex];
            base.UpdateItem();
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// Builds the accelerator tag from the live mode's enum name, for example "PM_Standard"
        /// when the mode is Standard.
        /// </summary>
        override public string AcceleratorInfo()
        {
            return "PM_" + PictureModeCommon.CurrentPictureMode().ToString();
        }

        /// <summary>
        /// Subscribes this instance to a vconf key, five AVOC events, the retail-demo config key,
        /// the decoder-resolution TV signal and the picture-mode enable checker. Calling it twice
        /// without UnregisterUpdateHandler in between subscribes the C# event handlers twice, so
        /// each AVOC event would then trigger two updates. With force set, the enable state is
        /// refreshed straight away.
        /// </summary>
        void RegisterUpdateHandler(bool force = true)
        {
            FSLogger.Debug("Step 1");
            //Common setting
            //Register CallBack Functions
            Vconf.NotifyKeyChanged("memory/detection/game", OnVconfCallBack, (IntPtr)0);
            FSLogger.Debug("Step 2");
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            Avocd.PictureSettingPeriod += OnAvocPictureSettingPeriod;
            Avocd.AiTechIlluminationStatus += OnAvocIlluminationChanged;
            Avocd.HdrModeChanged += OnAvocHdrModeChanged;
            Avocd.FmmSignalStatus += OnAvocFmmChanged;

            FSLogger.Debug("Step 3");
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.TVMODE_RETAIL_DEMO_MODE, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.DTV_SIGNAL_DTV_VSC_EVT_VIDEO_DECODER_RESOLUTION_CHANGED, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_MODE_MENU_ID, this);

            if (force)
            {
                UpdateEnable();
            }
        }

        /// <summary>
        /// Removes exactly the set added by RegisterUpdateHandler, using the same handler delegates
        /// and keys, so the two methods must be changed together.
        /// </summary>
        void UnregisterUpdateHandler()
        {
            //Common setting
            //Remove CallBack Functions
            Vconf.IgnoreKeyChanged("memory/detection/game", OnVconfCallBack);
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Avocd.PictureSettingPeriod -= OnAvocPictureSettingPeriod;
            Avocd.AiTechIlluminationStatus -= OnAvocIlluminationChanged;
            Avocd.HdrModeChanged -= OnAvocHdrModeChanged;
            Avocd.FmmSignalStatus -= OnAvocFmmChanged;

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.TVMODE_RETAIL_DEMO_MODE, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.DTV_SIGNAL_DTV_VSC_EVT_VIDEO_DECODER_RESOLUTION_CHANGED, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PICTURE_MODE_MENU_ID, this);
        }

        /// <summary>
        /// Called from native code with a pointer to a vconf key node; the key name is marshalled
        /// out only for logging. It updates only when the live mode's UI type is GAME,
        /// GAME_ADAPTIVE_HDR or GAME_HDR10P_FREESYNCPRO, and then calls UpdateElements and
        /// UpdateItem directly. That path skips the throttle timer and does not regenerate the mode
        /// list.
        /// </summary>
        private void OnVconfCallBack(IntPtr node, IntPtr userData)
        {
            try
            {
                Tizen.TV.System.VconfKeyNode infoNode = (Tizen.TV.System.VconfKeyNode)Marshal.PtrToStructure(node, typeof(Tizen.TV.System.VconfKeyNode));
                string keyName = Marshal.PtrToStringAnsi(infoNode.keyname);
                FSLogger.Info("keyNode name: " + keyName);

                PictureModeCommon.PictureMode pictureMode = PictureModeCommon.CurrentPictureMode();
                FSLogger.Info("Current Picture Mode: " + FSLogger.GetEnumName(pictureMode));

                // A live mode missing from the UI table, NewHome included, ends the callback here
                // with nothing refreshed.
                if (!pictureUiData.ContainsKey(pictureMode))
                {
                    FSLogger.Debug("pictureUiData do not contain: " + FSLogger.GetEnumName(pictureMode));
                    return;
                }
                FSLogger.Info("Current Picture UI type: " + FSLogger.GetEnumName(pictureUiData[pictureMode]));

                if (pictureUiData[pictureMode] == ResourcePictureMode.UIType.GAME ||
                    pictureUiData[pictureMode] == ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR ||
                    pictureUiData[pictureMode] == ResourcePictureMode.UIType.GAME_HDR10P_FREESYNCPRO)
                {
                    UpdateElements();
                    UpdateItem();
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Only TVMODE_RETAIL_DEMO_MODE causes a rebuild; changes to any other key are logged and
        /// ignored.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("OnCommonConfigChanged key : " +  FSLogger.GetEnumName(key) + " /changedValue: " + changedValue);
            switch (key)
            {
                case FSConfigAdapter.IntKey.TVMODE_RETAIL_DEMO_MODE:
                    UpdateAllElements();
                    break;
            }
        }

        /// <summary>
        /// Only the decoder-resolution-changed signal triggers a rebuild, which is the one signal
        /// subscribed in RegisterUpdateHandler.
        /// </summary>
        public void OnTvsSignalReceived(SignalType signal)
        {
            FSLogger.Debug("OnTvsSignalReceived signal: " + FSLogger.GetEnumName(signal));
            if (signal == SignalType.DTV_SIGNAL_DTV_VSC_EVT_VIDEO_DECODER_RESOLUTION_CHANGED)
            {
                UpdateAllElements();
            }
        }

        /// <summary>
        /// Any picture-mode change reported by AVOC, including one made by PictureModeSet itself,
        /// leads to a throttled rebuild.
        /// </summary>
        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.Debug("OnAvocPictureModeChanged ");
            UpdateAllElements();
        }

        /// <summary>
        /// Rebuilds only when the reported period is 0; every other period value is ignored.
        /// </summary>
        private void OnAvocPictureSettingPeriod(object sender, AvocPictureSettingPeriodEventArgs e)
        {
            FSLogger.Debug("OnAvocPictureSettingPeriod");
            if (e.period == 0)
            {
                UpdateAllElements();
            }
        }

        private void OnAvocIlluminationChanged(object sender, AvocAiTechIlluminationStatusEventArgs e)
        {
            // The null-conditional logs -1 when the event arguments are null; the rebuild happens
            // either way.
            FSLogger.Debug("OnAvoicIlluminationChanged: " + (e?.Option ?? -1));
            UpdateAllElements();
        }

        private void OnAvocHdrModeChanged(object sender, AvocHdrModeChangedEventArgs e)
        {
            FSLogger.Debug("OnAvocHdrModeChanged: " + (e?.Option ?? -1));
            UpdateAllElements();
        }

        /// <summary>
        /// FMM status changes are handled the same way as the other AVOC events, with the option
        /// logged as -1 when the arguments are null.
        /// </summary>
        private void OnAvocFmmChanged(object sender, AvocFmmSignalStatusEventArgs e)
        {
            FSLogger.Debug("OnAvocFmmChanged: " + (e?.Option ?? -1));
            UpdateAllElements();
        }

        /// <summary>
        /// Throttles every notification-driven rebuild. Requests made in standby or while the quick
        /// setting is not shown are dropped, and nothing records them, so the next show or event
        /// has to bring the list up to date.
        /// </summary>
        private void UpdateAllElements()
        {
            FSLogger.Debug("UpdateAllElements");
            if (IsStandByMode())
            {
                FSLogger.Debug("Skip update stand by powerstate");
                return;
            }

            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            FSLogger.Debug("timerInProgress:" + (timerInProgress ? "T" : "F"));
            // The first request starts the timer and rebuilds at once. Later requests inside the
            // window restart the timer and set updateRequested, so OnTimer rebuilds once more at
            // the end. For example, requests at 0, 300 and 600 ms rebuild at 0, push the timer to
            // about 1400 ms, and rebuild once there.
            if (timerInProgress)
            {
                updateRequested = true;
                updateTimer.Stop(true);
                updateTimer.Start();
            }
            else
            {
                updateTimer.Start();
                this.timerInProgress = true;

                // The lock covers only the start of the async method. The method returns to this
                // caller at its first await unless the task has already finished, so the lock is
                // released before GenerateData runs; GenerateData then takes autoLock itself.
                lock (autoLock)
                {
                    UpdateAllElementsAsync();
                }
            }
        }

        /// <summary>
        /// Runs GenerateData, which queries AVOC, on a thread-pool task, then builds elements and
        /// refreshes the enable state once that task completes. useCache is cleared last, so after
        /// the first rebuild OnSelected no longer returns early and OnExit unregisters the
        /// handlers.
        /// </summary>
        private async void UpdateAllElementsAsync()
        {
            FSLogger.Debug("UpdateAllElementsAsync");

            await Task.Run(() =>
            {
                GenerateData();
            });

            GenerateElements();
            UpdateEnable();
            useCache = false;
        }

        /// <summary>
        /// Refreshes the HDR type through PictureModeCommon before the current mode is read, then
        /// rebuilds the list under autoLock. Because UpdateDimData adds one entry and
        /// UpdateNormalData adds at least one, the list is never empty once this method completes.
        /// </summary>
        private void GenerateData()
        {
            FSLogger.Debug(null);
            PictureModeCommon.UpdateHdrType();
            lock (autoLock)
            {
                currentIndex = 0;
                pictureModeData.Clear();
                // Dim modes take priority: when the live mode is a Dim mode, the list is that
                // single mode and the AVOC availability query is skipped.
                if (!UpdateDimData(pictureModeData))
                {
                    UpdateNormalData(pictureModeData);
                }
            }
        }

        /// <summary>
        /// Copies the list under the lock and builds the element array outside it. If the list is
        /// empty, Elements and CurrentElement are left as they were.
        /// </summary>
        private void GenerateElements()
        {
            FSLogger.Debug(null);
            Dictionary<int, PictureModeData> modeData = new Dictionary<int, PictureModeData>();
            lock (autoLock)
            {
                if (pictureModeData.Count == 0)
                {
                    FSLogger.Error("PictureModeData is empty");
                    return;
                }
                FSLogger.Debug("GenerateElements pictureModeData count: " + pictureModeData.Count);
                modeData = new Dictionary<int, PictureModeData>(pictureModeData);
            }

            PictureModeCommon.PictureMode currentPictureMode = PictureModeCommon.CurrentPictureMode();
            // While the live mode is NewHome, the menu shows a single Standard entry instead of
            // the generated list.
            if (currentPictureMode == PictureModeCommon.PictureMode.NewHome)
            {
                currentPictureMode = PictureModeCommon.PictureMode.Standard;
                modeData.Clear();
                PictureModeData tempPictureModeData = new PictureModeData() { pictureMode = PictureModeCommon.PictureMode.Standard, element = ElementByPictureMode(PictureModeCommon.PictureMode.Standard) };
                modeData.Add(0, tempPictureModeData);
            }

            Elements = new BPI.Element[modeData.Count];

            // Marks the entry matching the live mode as current. If none matches, currentIndex
            // keeps its earlier value, which is 0 after GenerateData. For example, with the list
            // Dynamic, Standard, Movie and Movie live, Elements gets three entries and
            // currentIndex becomes 2.
            for (int i = 0; i < modeData.Count; i++)
            {
                Elements[i] = modeData[i].element;
                if (currentPictureMode == modeData[i].pictureMode)
                {
                    currentIndex = i;
                }
            }
            FSLogger.Debug("currentIndex: " + currentIndex);
            CurrentElement = Elements[currentIndex];
        }

        /// <summary>
        /// Walks all Dim modes and, if one of them is the live mode, adds it as the only entry at
        /// key 0 and returns true. Otherwise the dictionary is left untouched and the method
        /// returns false.
        /// </summary>
        private bool UpdateDimData(Dictionary<int, PictureModeData> modeData)
        {
            PictureModeCommon.PictureMode currentPictureMode = PictureModeCommon.CurrentPictureMode();

            IEnumerable<PictureModeCommon.PictureMode> keysGameList = pictureTypeData.Where(p => p.Value == PictureType.Dim).Select(p => p.Key);
            foreach (PictureModeCommon.PictureMode gameType in keysGameList)
            {
                if (gameType == currentPictureMode)
                {
                    PictureModeData perMode = new PictureModeData() { pictureMode = gameType, element = ElementByPictureMode(gameType) };
                    modeData.Add(0, perMode);
                    FSLogger.Debug("Dim Picture mode: " + FSLogger.GetEnumName(gameType));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a query map from every NormalType mode, as its integer value, to -1 and lets AVOC
        /// fill it in by group. Only entries that come back as 1 are listed, under keys 0, 1, 2 and
        /// so on, in the order the returned dictionary enumerates them.
        /// </summary>
        private void UpdateNormalData(Dictionary<int, PictureModeData> modeData)
        {
            int count = 0;
            Dictionary<int, int> input = new Dictionary<int, int>();
            foreach (var item in pictureTypeData)
            {
                if (item.Value == PictureType.NormalType)
                {
                    input.Add((int)item.Key, -1);
                }
            }

            // ret starts at a value that is not AVOC_ERROR_NONE, so if the query does not complete
            // normally, the loop below adds nothing and the fallback applies.
            AvocError ret = (AvocError)(-1);
            // The AVOC call runs inside a CheckDeadlock scope named after this method, the same
            // wrapping TogglePictureMode uses.
            using (new CheckDeadlock(global::System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                ret = Avocd.AvocCheckPictureModeByGroup(ref input);
            }

            var inputForCalibrate = new Dictionary<int, int>();
            if (ret == AvocError.AVOC_ERROR_NONE || ret == AvocError.AVOC_ERROR_NONE)
            {
                foreach (var item in input)
                {
                    if (item.Value != 1)
                    {
                        continue;
                    }

                    FSLogger.Info("AvocPictureModee: " + FSLogger.GetEnumName((AvocPictureModee)item.Key));
                    PictureModeData perMode = new PictureModeData() { pictureMode = (PictureModeCommon.PictureMode)item.Key, element = ElementByPictureMode((PictureModeCommon.PictureMode)item.Key) };
                    modeData.Add(count, perMode);
                    // Collects every listed mode with the value 1, so the calibration update
                    // receives exactly the set of offered modes.
                    inputForCalibrate.Add(item.Key, 1);
                    count++;
                }
            }

            // When AVOC returned an error or reported no available mode, a single Standard entry
            // is listed, so the menu always has at least one item.
            if (modeData.Count == 0)
            {
                FSLogger.Error("AVOC not ready case, add default data: " + FSLogger.GetEnumName(ret));
                PictureModeData perMode = new PictureModeData() { pictureMode = PictureModeCommon.PictureMode.Standard, element = ElementByPictureMode(PictureModeCommon.PictureMode.Standard) };
                modeData.Add(count, perMode);
                inputForCalibrate.Add((int)PictureModeCommon.PictureMode.Standard, 1);
            }

            // Runs on every normal rebuild, including the fallback case, where it receives only
            // Standard.
            PictureModeCommon.UpdateCallibrate(inputForCalibrate);
        }

        /// <summary>
        /// Creates the element with the component's current settingEnable value. A mode missing
        /// from the UI table gets a Dynamic element with the DYNAMIC_STANDARD UI type instead of
        /// failing.
        /// </summary>
        private Element ElementByPictureMode(PictureModeCommon.PictureMode pictureMode)
        {
            if (pictureUiData.ContainsKey(pictureMode))
            {
                return new PictureModeElement(this, pictureUiData[pictureMode], settingEnable, pictureMode);
            }
            else
            {
                FSLogger.Debug("Wrong Picture Mode: " + FSLogger.GetEnumName(pictureMode));
                return new PictureModeElement(this, ResourcePictureMode.UIType.DYNAMIC_STANDARD, settingEnable, PictureModeCommon.PictureMode.Dynamic);
            }
        }

        /// <summary>
        /// Moves to the next listed mode. currentIndex is first recomputed from the live mode;
        /// FirstOrDefault yields key 0 when no entry matches, so an unlisted live mode moves to
        /// index 1. The list is non-empty after GenerateData, so count is at least 1.
        /// </summary>
        private void TogglePictureMode()
        {
            using (new CheckDeadlock(global::System.Reflection.MethodInfo.GetCurrentMethod().Name))
            {
                try
                {
                    PictureModeCommon.PictureMode currentPictureMode = PictureModeCommon.CurrentPictureMode();
                    FSLogger.Debug("Previous currentIndex: " + currentIndex);
                    int count = 0;

                    lock (autoLock)
                    {
                        currentIndex = pictureModeData.Where(obj => obj.Value.pictureMode == currentPictureMode).FirstOrDefault().Key;
                        count = pictureModeData.Count;
                    }

                    FSLogger.Debug("Adjust currentIndex: " + currentIndex);

                    // Wraps around at the end: with 3 modes and the current one at index 2, next
                    // is (2+1)%3 = 0. With a single mode next equals current, and the same mode is
                    // applied again.
                    int nextIndex = (currentIndex + 1) % count;

                    // When the target mode is regulated, a message box is shown and currentIndex
                    // still points at the current mode; OnOkButtonSelected and
                    // OnCancelButtonSelected rely on that to work out the target.
                    if (EnergyRegulationCheck(nextIndex))
                    {
                        return;
                    }
                    currentIndex = nextIndex;
                    UpdatePictureMode();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Applies only while the energy-regulation flag is set. For the listed mode groups it
        /// shows the confirmation box, worded with that mode's name, and returns true so the caller
        /// does not apply the mode yet. Standard-type modes are held back only when the product
        /// feature flag is true. Any other mode, such as Eco, PC standard, AI customization or game
        /// modes, passes with false.
        /// </summary>
        private bool EnergyRegulationCheck(int nextIndex)
        {
            if (!CompSettingCommon.FlagEnergyRegulation)
            {
                return false;
            }

            PictureModeCommon.PictureMode pMode = PictureModeCommon.PictureMode.Dynamic;

            lock(autoLock)
            {
                pMode = pictureModeData[nextIndex].pictureMode;
            }

            FSLogger.Info("EnergyRegulationCheck: "+ nextIndex + ", picture Mode: " + FSLogger.GetEnumName(pMode));
            switch (pMode)
            {
                case PictureModeCommon.PictureMode.Dynamic:
                case PictureModeCommon.PictureMode.MultiviewDynamic:
                case PictureModeCommon.PictureMode.DynamicHdr:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("COM_SID_DYNAMIC"));
                    return true;
                case PictureModeCommon.PictureMode.Standard:
                case PictureModeCommon.PictureMode.MultiviewStandard:
                case PictureModeCommon.PictureMode.StandardHdr:
                    if (!system_info.GetCustomBoolean("com.quavilor/featureconf/product.eco_picture_mode_support"))
                    {
                        return false;
                    }
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("COM_SID_STANDARD_KR_PICTURE_MALEID"));
                    return true;
                case PictureModeCommon.PictureMode.Entertain:
                case PictureModeCommon.PictureMode.DynamicPcHdr:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("SID_ENTERTAIN"));
                    return true;
                case PictureModeCommon.PictureMode.FilmMaker:
                case PictureModeCommon.PictureMode.FilmMakerHdr:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("TV_SID_PICTURE_FLIMMAKER_MODE"));
                    return true;
                case PictureModeCommon.PictureMode.Movie:
                case PictureModeCommon.PictureMode.MultiviewMovie:
                case PictureModeCommon.PictureMode.MovieHdr:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("COM_SID_MOVIE"));
                    return true;
                case PictureModeCommon.PictureMode.RetailBright:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("TV_SID_SETTINGS_RETAILE_BRIGHT"));
                    return true;
                case PictureModeCommon.PictureMode.RetailDark:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("TV_SID_SETTINGS_RETAILE_DARK"));
                    return true;
                case PictureModeCommon.PictureMode.CalDay:
                case PictureModeCommon.PictureMode.CalDayHdr:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("SID_CAL_DAY"));
                    return true;
                case PictureModeCommon.PictureMode.CalNight:
                case PictureModeCommon.PictureMode.CalNightHdr:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("SID_CAL_NIGHT"));
                    return true;
                case PictureModeCommon.PictureMode.AdativePicture:
                case PictureModeCommon.PictureMode.AdativePictureHdr:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("TV_SID_SETTINGS_PRIVACY_CBJUL_OPTIMIZED"));
                    return true;
                case PictureModeCommon.PictureMode.ComfortPicture:
                case PictureModeCommon.PictureMode.ComfortPictureHdr:
                    ShowEnergyRegulationMessageBox(ResourceSettingHelper.Text("TV_SID_SETTINGS_PRIVACY_CBJUL_COMFORT"));
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Applies the mode at currentIndex. AI customization modes go through SetCustomPicture;
        /// all other modes are saved through AvocSetPictureMode, whose return value is only logged.
        /// The list is copied under the lock so AVOC is called without holding autoLock.
        /// </summary>
        private void PictureModeSet()
        {
            Dictionary<int, PictureModeData> modeData = new Dictionary<int, PictureModeData>();
            lock (autoLock)
            {
                if (pictureModeData.Count == 0)
                {
                    FSLogger.Error("PictureModeData is empty");
                    return;
                }
                modeData = new Dictionary<int, PictureModeData>(pictureModeData);
            }

            FSLogger.Debug("Set currentIndex: " + currentIndex + ", pictureMode: " + FSLogger.GetEnumName(modeData[currentIndex].pictureMode));


            if (modeData[currentIndex].pictureMode == PictureModeCommon.PictureMode.AICustomization ||
                modeData[currentIndex].pictureMode == PictureModeCommon.PictureMode.AICustomizationHdr)
            {
                PictureModeCommon.SetCustomPicture();
            }
            else
            {
                int ret = Avocd.AvocSetPictureMode(modeData[currentIndex].pictureMode, AvocSaveTypee.API_SAVE);
                FSLogger.Debug("AvocSetPictureMode return: " + ret);
                // Adaptive modes write 1 and comfort modes write 7 to the ai_brightness config
                // key; for any other mode the key is left unchanged.
                int aiBrightValue = -1;
                switch (modeData[currentIndex].pictureMode)
                {
                    case PictureModeCommon.PictureMode.AdativePicture:
                    case PictureModeCommon.PictureMode.AdativePictureHdr:
                        aiBrightValue = 1;
                        break;
                    case PictureModeCommon.PictureMode.ComfortPicture:
                    case PictureModeCommon.PictureMode.ComfortPictureHdr:
                        aiBrightValue = 7;
                        break;
                    default:
                        break;
                }

                if (aiBrightValue != -1)
                {
                    FSConfigAdapter.GetInstance().SetConfigInt("db/last/enable/ai_brightness", aiBrightValue);
                }
            }

            // Rebuilds Elements when its size no longer matches the list. For example, if the
            // NewHome path left one Standard element while the list holds five modes, a
            // five-element array is built and UpdateElements refreshes the display.
            if (Elements == null || Elements.Length != modeData.Count)
            {
                FSLogger.Debug("Elements.Length:  " + (Elements?.Length ?? -1) + ", make Elements");
                Elements = new BPI.Element[modeData.Count];

                for (int i = 0; i < modeData.Count; i++)
                {
                    Elements[i] = modeData[i].element;
                }
                UpdateElements();
            }
        }

        /// <summary>
        /// Fills the selected mode's name into the contents template and shows a box with OK and
        /// Cancel buttons. The box is shown through FSEventManager.Send rather than directly from
        /// the current call.
        /// </summary>
        private void ShowEnergyRegulationMessageBox(string option)
        {
            List<Button> listButtons = new List<Button>() {
                new Button(ResourcePictureMode.Text(ResourcePictureMode.TextType.OK), OnOkButtonSelected),
                new Button(ResourcePictureMode.Text(ResourcePictureMode.TextType.CANCEL), OnCancelButtonSelected)
            };

            string contents = string.Format(ResourcePictureMode.Text(ResourcePictureMode.TextType.MESSAGEBOX_CONTENTS_02), option);

            FSEventManager.Send((FSEventManager.Object o) =>
            {
                CompSettingCommon.ShowMessageBox(contents, listButtons, null);
            }, null);
        }

        /// <summary>
        /// Skips the refused mode. currentIndex moves onto it, and the mode after it is checked; if
        /// that one is also regulated, another box appears, so pressing Cancel repeatedly walks
        /// forward until an allowed mode is applied. For example, with 4 modes, current 0 and mode
        /// 1 refused, currentIndex becomes 1 and mode 2 is checked next.
        /// </summary>
        private void OnCancelButtonSelected()
        {
            int count = 0;
            lock (autoLock)
            {
                if (pictureModeData.Count == 0)
                {
                    return;
                }
                count = pictureModeData.Count;
            }
            // Uses the stored currentIndex instead of recomputing it from the live mode, so this
            // depends on TogglePictureMode having left it on the current mode.
            currentIndex = (currentIndex + 1) % count;
            int nextIndex = (currentIndex + 1) % count;

            if (EnergyRegulationCheck(nextIndex))
            {
                return;
            }

            currentIndex = nextIndex;
            UpdatePictureMode();
        }

        /// <summary>
        /// Confirms the refused mode. Because the toggle left currentIndex on the current mode,
        /// currentIndex + 1 modulo the count is the index that was checked; for example, with
        /// current 2 of 3 modes, index 0 is applied. The mode is applied without checking
        /// regulation again.
        /// </summary>
        private void OnOkButtonSelected()
        {
            int count = 0;
            lock (autoLock)
            {
                if (pictureModeData.Count == 0)
                {
                    return;
                }
                count = pictureModeData.Count;
            }
            currentIndex = (currentIndex + 1) % count;
            UpdatePictureMode();
        }

        /// <summary>
        /// Asks the enable checker to recompute the picture-mode menu state, then reads its cached
        /// flag and applies it; both steps use PICTURE_MODE_MENU_ID.
        /// </summary>
        override public void UpdateEnable()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.PICTURE_MODE_MENU_ID);

            bool flagEnable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.PICTURE_MODE_MENU_ID, out flagEnable);
            SetEnableStatus(flagEnable);
        }

        /// <summary>
        /// Receives enable changes pushed by the checker for the id registered in
        /// RegisterUpdateHandler and applies the value directly, without recomputing it.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug("key: " + key + ", changedValue: " + (changedValue ? "T": "F"));
            SetEnableStatus(changedValue);
        }

        /// <summary>
        /// Ends the throttle window. If any request arrived during it, one more rebuild starts now,
        /// and both flags are then cleared so the next UpdateAllElements rebuilds immediately
        /// again.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.Debug(null);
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

        /// <summary>
        /// Every NormalType mode is a candidate for the AVOC availability query, and every Dim
        /// mode, when live, is shown alone. Add throws on a duplicate key, so listing a mode twice
        /// fails construction. On projectors the two retail modes are left out of this table and of
        /// the UI table, so they are never offered.
        /// </summary>
        private void InitializePictureTypeData()
        {
            pictureTypeData.Add(PictureModeCommon.PictureMode.Dynamic, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.DynamicHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.MultiviewDynamic, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.Entertain, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.DynamicPcHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.Standard, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.MultiviewStandard, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.StandardHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcStandard, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcStandardHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.Eco, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.MultiviewEco, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.EcoHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.Movie, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.MultiviewMovie, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.MovieHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.CalNight, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.CalDay, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.CalNightHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.CalDayHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.AdativePicture, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.AdativePictureHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.ComfortPicture, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.ComfortPictureHdr, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.AICustomization, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.AICustomizationHdr, PictureType.NormalType);
            if (!FSSystemProperty.IsProjector)
            {
                pictureTypeData.Add(PictureModeCommon.PictureMode.RetailBright, PictureType.NormalType);
                pictureTypeData.Add(PictureModeCommon.PictureMode.RetailDark, PictureType.NormalType);
            }
            pictureTypeData.Add(PictureModeCommon.PictureMode.FilmMaker, PictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.PictureMode.FilmMakerHdr, PictureType.NormalType);

            pictureTypeData.Add(PictureModeCommon.PictureMode.Game, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameHdr, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameHdrBasic, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameHdrAdv, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameHdr10p, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameHdr10pAdv, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGame, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGameHdr, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGameHdrAdv, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGameHdr10p, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGameHdr10pAdv, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGameHdrBasic, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameOrg, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameCustom1, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameCustom2, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGameOrg, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGameCustom1, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.PcGameCustom2, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameBoost, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameBoostHdr, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameFreeSyncPro, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GamePCFreeSyncPro, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameHdrAmd, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GamePcHdrAmd, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameRpg, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameRts, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameFps, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GameSports, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GamePcRpg, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GamePcRts, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GamePcFps, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.GamePcSports, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.SeeColors, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.TVAccess, PictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.PictureMode.TVAccessGame, PictureType.Dim);
        }

        /// <summary>
        /// Gives the UI type used to build each mode's element and the disable and game checks. Any
        /// mode missing here is shown as a Dynamic element by ElementByPictureMode, and in
        /// OnSelected or OnVconfCallBack it ends the handler early. Add throws on a duplicate key,
        /// as in the group table.
        /// </summary>
        private void InitializePictureUiData()
        {
            pictureUiData.Add(PictureModeCommon.PictureMode.Dynamic, ResourcePictureMode.UIType.DYNAMIC_STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.DynamicHdr, ResourcePictureMode.UIType.DYNAMIC_STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.MultiviewDynamic, ResourcePictureMode.UIType.DYNAMIC_STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.Entertain, ResourcePictureMode.UIType.ENTERTAIN_STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.DynamicPcHdr, ResourcePictureMode.UIType.ENTERTAIN_STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.Standard, ResourcePictureMode.UIType.STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.MultiviewStandard, ResourcePictureMode.UIType.STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.StandardHdr, ResourcePictureMode.UIType.STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcStandard, ResourcePictureMode.UIType.STANDARD_PC);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcStandardHdr, ResourcePictureMode.UIType.STANDARD_PC);
            pictureUiData.Add(PictureModeCommon.PictureMode.Movie, ResourcePictureMode.UIType.MOVIE);
            pictureUiData.Add(PictureModeCommon.PictureMode.MultiviewMovie, ResourcePictureMode.UIType.MOVIE);
            pictureUiData.Add(PictureModeCommon.PictureMode.MovieHdr, ResourcePictureMode.UIType.MOVIE);
            pictureUiData.Add(PictureModeCommon.PictureMode.CalNight, ResourcePictureMode.UIType.NATURE);
            pictureUiData.Add(PictureModeCommon.PictureMode.CalDay, ResourcePictureMode.UIType.NATURE_RESORT);
            pictureUiData.Add(PictureModeCommon.PictureMode.CalNightHdr, ResourcePictureMode.UIType.NATURE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.CalDayHdr, ResourcePictureMode.UIType.NATURE_RESORT_HDR);
            if (!FSSystemProperty.IsProjector)
            {
                pictureUiData.Add(PictureModeCommon.PictureMode.RetailBright, ResourcePictureMode.UIType.RETAIL_BRIGHT);
                pictureUiData.Add(PictureModeCommon.PictureMode.RetailDark, ResourcePictureMode.UIType.RETAIL_DARK);
            }
            pictureUiData.Add(PictureModeCommon.PictureMode.Game, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGame, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameBoost, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameRpg, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameRts, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameFps, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameSports, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GamePcRpg, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GamePcRts, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GamePcFps, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GamePcSports, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameHdr, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameHdrBasic, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameHdrAdv, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameHdr10p, ResourcePictureMode.UIType.GAME_HDR10P);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameHdr10pAdv, ResourcePictureMode.UIType.GAME_HDR10P);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGameHdr, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGameHdrBasic, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGameHdrAdv, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGameHdr10p, ResourcePictureMode.UIType.GAME_HDR10P);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGameHdr10pAdv, ResourcePictureMode.UIType.GAME_HDR10P);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameOrg, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameCustom1, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameCustom2, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGameOrg, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGameCustom1, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.PcGameCustom2, ResourcePictureMode.UIType.GAME);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameBoostHdr, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameFreeSyncPro, ResourcePictureMode.UIType.GAME_HDR10P_FREESYNCPRO);
            pictureUiData.Add(PictureModeCommon.PictureMode.GamePCFreeSyncPro, ResourcePictureMode.UIType.GAME_HDR10P_FREESYNCPRO);
            pictureUiData.Add(PictureModeCommon.PictureMode.GameHdrAmd, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.GamePcHdrAmd, ResourcePictureMode.UIType.GAME_ADAPTIVE_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.SeeColors, ResourcePictureMode.UIType.COLORED);
            pictureUiData.Add(PictureModeCommon.PictureMode.AdativePicture, ResourcePictureMode.UIType.AI_BRIGHTNESS_STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.AdativePictureHdr, ResourcePictureMode.UIType.AI_BRIGHTNESS_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.ComfortPicture, ResourcePictureMode.UIType.COMFORT_STANDARD);
            pictureUiData.Add(PictureModeCommon.PictureMode.ComfortPictureHdr, ResourcePictureMode.UIType.COMFORT_HDR);
            pictureUiData.Add(PictureModeCommon.PictureMode.AICustomization, ResourcePictureMode.UIType.AI_PICTURE_CUSTOMIZE);
            pictureUiData.Add(PictureModeCommon.PictureMode.AICustomizationHdr, ResourcePictureMode.UIType.AI_PICTURE_HDR_CUSTOMIZE);
            pictureUiData.Add(PictureModeCommon.PictureMode.Eco, ResourcePictureMode.UIType.ENERGY_SAVING);
            pictureUiData.Add(PictureModeCommon.PictureMode.MultiviewEco, ResourcePictureMode.UIType.ENERGY_SAVING);
            pictureUiData.Add(PictureModeCommon.PictureMode.EcoHdr, ResourcePictureMode.UIType.ENERGY_SAVING);
            pictureUiData.Add(PictureModeCommon.PictureMode.TVAccess, ResourcePictureMode.UIType.TVACCESS_PROFILE);
            pictureUiData.Add(PictureModeCommon.PictureMode.TVAccessGame, ResourcePictureMode.UIType.TVACCESS_PROFILE);
            pictureUiData.Add(PictureModeCommon.PictureMode.FilmMaker, ResourcePictureMode.UIType.FILMMAKER);
            pictureUiData.Add(PictureModeCommon.PictureMode.FilmMakerHdr, ResourcePictureMode.UIType.FILMMAKER);
        }
    }
}
