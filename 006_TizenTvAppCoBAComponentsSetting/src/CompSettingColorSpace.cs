/*
 * Quick-setting accelerator that cycles the TV's color space through a list of modes: Auto and
 * Native, plus Custom when config allows it. The list is numbered into an index-to-mode map with
 * one element per index. The current element always follows the mode read back from Avocd, and
 * each selection writes the next mode in the list. Picture mode events and HDR signals trigger a
 * rebuild, throttled by a timer so that a burst of events causes at most two rebuilds. Handlers
 * are registered in Run, or on first show when the cache is used, and removed in OnExit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;
using Tizen.TV.System.Avoc.Types;
using static Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed partial class CompSettingColorSpace : CompSettingAcceleratorBase, IEnableListener, ITvsSignalListener, ITimer, IAdditionalConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.colorspace";

        /// <summary>
        /// Delay passed to GetTimer in Run. It sets the window in which repeated update requests
        /// are merged into one.
        /// </summary>
        private static readonly uint TIMER_UPDATE_DELAY = 800;
        /// <summary>
        /// Returned by GetCurrentColorSpaceIndex when the device mode matches no entry in
        /// colorSpaceData.
        /// </summary>
        private const int INVALID_INDEX = -1;
        // key : index , mode
        private int currentIndex = 0;
        /// <summary>
        /// Filled once by InitializeColorSpaceUiData. GenerateElements numbers the entries in the
        /// order this dictionary enumerates them.
        /// </summary>
        private Dictionary<ColorSpaceMode, ResourceColorSpace.UIType> colorSpaceUiTypeData = new Dictionary<ColorSpaceMode, ResourceColorSpace.UIType>();
        /// <summary>
        /// Rebuilt by GenerateElements so that key i always names the mode of Elements[i].
        /// </summary>
        private Dictionary<int, ColorSpaceMode> colorSpaceData = new Dictionary<int, ColorSpaceMode>();

        private CSTimer updateTimer = null;
        /// <summary>
        /// True from the first update in a burst until OnTimer clears it.
        /// </summary>
        private bool timerInProgress = false;
        /// <summary>
        /// Set when another update arrives while the timer runs. OnTimer then runs one more
        /// UpdateAsync and clears it.
        /// </summary>
        private bool updateRequested = false;

        /// <summary>
        /// Values are cast directly to and from the integers exchanged with Avocd, so they must
        /// match that library's numbering. INVALID marks a failed lookup.
        /// </summary>
        enum ColorSpaceMode : int
        {
            INVALID = -1,
            Auto = 0,
            Native = 1,
            Custom = 4,
        }

        // ---- Component LifeCycle Start ----
        public CompSettingColorSpace(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The mode list has to exist before GenerateElements runs. With the cache in use,
            // elements are left for a later UpdateAsync.
            InitializeColorSpaceUiData();
            if (!useCache)
            {
                GenerateElements();
                SetCurrentElement();
            }
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            try
            {
                // UpdateCurrentElement starts and stops this timer, so it relies on Run having
                // created it.
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't create timer %s1", e.Message);
            }

            // With the cache in use, registration waits for UpdateByOnShow.
            if (!useCache)
            {
                RegisterUpdateHandler();
            }
        }

        private void InitializeColorSpaceUiData()
        {
            colorSpaceUiTypeData.Add(ColorSpaceMode.Auto, ResourceColorSpace.UIType.Auto);
            colorSpaceUiTypeData.Add(ColorSpaceMode.Native, ResourceColorSpace.UIType.Native);

            bool colorSpaceSupport;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.SCALAR_SETTING_COLOR_SPACE_CUSTOM, out colorSpaceSupport);
            FSLogger.DebugC("colorSpaceSupport: %s1", (colorSpaceSupport ? "T" : "F"));
            // Custom joins the list only when this config value reads true, so the cycle holds two
            // or three modes.
            if (colorSpaceSupport)
            {
                colorSpaceUiTypeData.Add(ColorSpaceMode.Custom, ResourceColorSpace.UIType.Custom);
            }
        }

        private void SetCurrentElement()
        {
            try
            {
                currentIndex = GetCurrentColorSpaceIndex();
                FSLogger.DebugC("currentIndex: %d1, Elements.Length: %d2", currentIndex, Elements.Length);
                if (currentIndex == INVALID_INDEX)
                {
                    // The thrown exception is caught and logged below. CurrentElement stays as it
                    // was while currentIndex holds INVALID_INDEX, so the next toggle computes (-1
                    // + 1) % n = 0 and sets Auto.
                    throw new Exception("currentIndex is invalid");
                }
                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Returns the index whose mode equals the device's current mode, or INVALID_INDEX when
        /// none does (for example Custom reported while Custom is unsupported).
        /// </summary>
        /// <summary>The mode the picture library holds now (read back from AvocGetColorSpace).</summary>
        private ColorSpaceMode CurrentColorSpace()
        {
            // The integer is cast without a range check. A value with no list entry makes
            // GetCurrentColorSpaceIndex return INVALID_INDEX.
            Avocd.AvocGetColorSpace(out int mode);
            return (ColorSpaceMode)mode;
        }

        private int GetCurrentColorSpaceIndex()
        {
            var currentColorSpaceMode = CurrentColorSpace();
            // The first index with a matching mode wins. When none matches, the INVALID default
            // pair is returned, which the next test catches. Example: the list {0: Auto, 1:
            // Native} with the device in Custom (4) gives INVALID_INDEX.
            var pair = colorSpaceData.Where(p => p.Value == currentColorSpaceMode).DefaultIfEmpty(new KeyValuePair<int, ColorSpaceMode>(INVALID_INDEX, ColorSpaceMode.INVALID)).First();
            if (pair.Value == ColorSpaceMode.INVALID)
            {
                FSLogger.DebugC("Fail to find data");
                return INVALID_INDEX;
            }
            else
            {
                FSLogger.DebugC("index: %d1", pair.Key);
                return pair.Key;
            }
        }

        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");
            if (useCache)
            {
                // Handlers were not registered in Run in cache mode. UpdateEnable is not forced
                // here because UpdateCurrentElement follows.
                RegisterUpdateHandler(false);
            }
            UpdateCurrentElement();
            // Clearing useCache lets OnSelected act and makes OnExit unregister the handlers added
            // above.
            useCache = false;
            base.UpdateByOnShow();
        }

        private void GenerateElements()
        {
            // The list is renumbered from 0 on every call. currentIndex is reset here, and callers
            // correct it with SetCurrentElement.
            currentIndex = 0;
            colorSpaceData.Clear();
            int idx = 0;
            foreach(var item in colorSpaceUiTypeData)
            {
                colorSpaceData.Add(idx++, item.Key);
            }

            Elements = new Element[colorSpaceData.Count];
            for (int i = 0; i < colorSpaceData.Count; ++i)
            {
                FSLogger.DebugC("Index: %d1, Mode: %s1, UIType: %s2",
                    i, FSLogger.GetEnumName(colorSpaceData[i]), FSLogger.GetEnumName(colorSpaceUiTypeData[colorSpaceData[i]]));

                // Every element starts with the component-wide settingEnable value.
                Elements[i] = new ColorSpaceElement(this, colorSpaceUiTypeData[colorSpaceData[i]], settingEnable);
            }
        }

        public override void OnExit()
        {
            FSLogger.DebugC("CompSettingColorSpace OnExit");
            base.OnExit();
            // Unregisters only when handlers were registered. If the cache was used and the
            // component never showed, nothing was added.
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public static Tizen.TV.Service.CoBA.Core.Component Alloc(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId)
        {
            return new CompSettingColorSpace(parent, instanceId);
        }
        // ---- Component LifeCycle End ----

        // ---- Element Menu Controller Start ----
        public override string VoiceSelectCommandSid()
        {
            return "SID_COLOR_SPACE";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // A true result means the notice was shown, and the selection stops before any mode
            // change.
            if (ColorSpaceCommon.ShowDisableInfomation())
            {
                return;
            }

            if (useCache)
            {
                return;
            }

            // The new mode is written first, and then SetCurrentElement reads the device back. So
            // if the write fails, the element stays on the actual mode rather than the advanced
            // index.
            ToggleColorSpaceMode();
            SetCurrentElement();
            UpdateItem();

            KPIManager.SendSelect(this);
        }
        // ---- Element Menu Controller End ----
        public override string AcceleratorInfo()
        {
            // Built from the enum name of the mode read now. For example, Native gives CS_Native.
            return "CS_" + CurrentColorSpace().ToString();
        }

        private void RegisterUpdateHandler(bool force = true)
        {
            // Subscribes to four sources: picture mode events, HDR signals, enable changes and the
            // home setting config key. UnregisterUpdateHandler removes the same four.
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;

            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.HDR_MODE_CHANGED, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.COLOR_SPACE, this);

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);

            if (force)
            {
                UpdateEnable();
            }
        }

        public void OnTvsSignalReceived(SignalType signal)
        {
            FSLogger.DebugC("OnTvsSignalReceived signal: %s1", FSLogger.GetEnumName(signal));
            if (signal != SignalType.HDR_MODE_CHANGED)
            {
                return;
            }

            UpdateCurrentElement();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.DebugC("CompSettingColorSpace OnAvocPictureModeChanged");
            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            FSLogger.DebugC("CompSettingColorSpace UpdateCurrentElement");
            // Updates are skipped while the quick setting is not shown.
            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            FSLogger.DebugC("timerInProgress:%s1", timerInProgress ? "T" : "F");
            // Within the timer window, each call restarts the timer and marks a pending update.
            // For example, five events in quick succession give one immediate rebuild and one more
            // when the timer fires.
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
                UpdateAsync();
            }
        }

        private void UpdateAsync()
        {
            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        private void UnregisterUpdateHandler()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.COLOR_SPACE, this);
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.HDR_MODE_CHANGED, this);

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);
        }

        private void ToggleColorSpaceMode()
        {
            FSLogger.DebugC("Previous Index: %d1, colorSpaceData.Count(): %d2",
                currentIndex, colorSpaceData.Count());
            // Wraps around at the end of the list. With three modes, index 2 goes to 0.
            currentIndex = (currentIndex + 1) % colorSpaceData.Count();
            FSLogger.DebugC("Set Index: %d1, Set Mode: %s1",
                currentIndex, FSLogger.GetEnumName(colorSpaceData[currentIndex]));

            using (var check = new CheckDeadlock("ToggleColorSpaceMode AvocSetColorSpaceMode"))
            {
                try
                {
                    // The mode's integer is cast to the library's ColorSpaceType. A failure is
                    // only logged, and the caller then re-reads the actual mode.
                    LibavocEnum.AvocError result = Avocd.AvocSetColorSpace((ColorSpaceType)colorSpaceData[currentIndex], AvocSaveTypee.EASM);
                    if (result != AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.ErrorC("AvocSetColorSpace is failed");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        // ---- EnableStatus Start ----
        public override void UpdateEnable()
        {
            // The cached flag is read only after UpdateMenuEnable has run for this key, and it is
            // then passed to SetEnableStatus.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.COLOR_SPACE);
            bool flagDim = false;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.COLOR_SPACE, out flagDim);
            base.SetEnableStatus(flagDim);
        }

        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC("key: %s1, changedValue: %s2", key, changedValue ? "T" : "F");
            // The new value goes straight to SetEnableStatus without asking the checker again.
            SetEnableStatus(changedValue);
        }

        public void OnChange(string key, int changedValue)
        {
            FSLogger.DebugC("key: %s1 /changedValue: %d1", changedValue, key);
            // The int value is ignored, and the enable state is recomputed from the checker.
            UpdateEnable();
        }
        // ---- EnableStatus End ----

        // ---- Timer Start ----
        public bool OnTimer()
        {
            FSLogger.DebugC("OnTimer");
            if (updateRequested)
            {
                // The pending rebuild runs under autoLock.
                lock (autoLock)
                {
                    UpdateAsync();
                }
                updateRequested = false;
            }
            // Clearing the flag lets the next UpdateCurrentElement rebuild immediately again.
            timerInProgress = false;
            return false;
        }
        // ---- Timer End ----
    };
}
