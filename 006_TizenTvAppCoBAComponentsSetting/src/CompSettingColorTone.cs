/*
 * Offers the color tone setting as a list of elements, one for each mode the picture library does
 * not report as unsupported, and moves to the next mode each time the item is selected.
 * GenerateElements fills colorToneData, which maps each element index to its mode.
 * SetCurrentElement reads the active mode back from the library to pick the matching element.
 * Picture mode, platform signal, enable and config changes feed UpdateCurrentElement, which
 * rebuilds at once and then folds further events into at most one more rebuild when the timer
 * fires. While useCache is true, building and listener registration wait until UpdateByOnShow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed partial class CompSettingColorTone : CompSettingAcceleratorBase, IEnableListener, ITvsSignalListener, ITimer, IAdditionalConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.colortone";
        /// <summary>
        /// GetCurrentColorToneIndex returns this when the library's mode matches no generated
        /// element.
        /// </summary>
        private const int INVALID_INDEX = -1;
        private static readonly uint TIMER_UPDATE_DELAY = 800;

        /// <summary>
        /// These values are the modes passed to and read from the picture library. They are not
        /// contiguous, so element positions are kept in colorToneData rather than taken from the
        /// enum values.
        /// </summary>
        private enum ColorToneMode
        {
            Off = 0,
            Cool = 1,
            Standard = 2,
            Warm1 = 3,
            Warm2 = 4,
            Natural = 9,
        }

        private int currentIndex = 0;
        /// <summary>
        /// Fixed map from every mode to its UI type; its entries are the candidates
        /// GenerateElements checks for support.
        /// </summary>
        private Dictionary<ColorToneMode, ResourceColorTone.UIType> colorToneUiTypeData = new Dictionary<ColorToneMode, ResourceColorTone.UIType>();
        /// <summary>
        /// Maps element index to mode for the kept modes; keys run from 0 to Count-1, so they line
        /// up with Elements.
        /// </summary>
        private Dictionary<int, ColorToneMode> colorToneData = new Dictionary<int, ColorToneMode>();

        private CSTimer updateTimer = null;
        /// <summary>
        /// True from an immediate rebuild until OnTimer runs; events arriving in that window are
        /// deferred.
        /// </summary>
        private bool timerInProgress = false;
        /// <summary>
        /// Set when an event arrives during the timer window, so OnTimer knows to rebuild once
        /// more.
        /// </summary>
        private bool updateRequested = false;

        public CompSettingColorTone(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Must run before GenerateElements, which iterates this map.
            InitializeColorToneUiData();

            // When a cache is in use, the elements and the current selection are built later, in
            // UpdateByOnShow.
            if (useCache == false)
            {
                GenerateElements();
                SetCurrentElement();
            }

            Visible = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/product.color_tone_support");
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            try
            {
                // The timer is created here rather than in the constructor; UpdateCurrentElement
                // starts it, so updates depend on Run having been called.
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't create timer %s1", e.Message);
            }

            // When cached, registration happens in UpdateByOnShow instead; OnExit unregisters
            // under the same condition.
            if (useCache == false)
            {
                RegisterUpdateHandler();
            }
        }

        private void InitializeColorToneUiData()
        {
            colorToneUiTypeData.Add(ColorToneMode.Off, ResourceColorTone.UIType.Off);
            colorToneUiTypeData.Add(ColorToneMode.Cool, ResourceColorTone.UIType.Cool);
            colorToneUiTypeData.Add(ColorToneMode.Standard, ResourceColorTone.UIType.Standard);
            colorToneUiTypeData.Add(ColorToneMode.Warm1, ResourceColorTone.UIType.Warm1);
            colorToneUiTypeData.Add(ColorToneMode.Warm2, ResourceColorTone.UIType.Warm2);
            colorToneUiTypeData.Add(ColorToneMode.Natural, ResourceColorTone.UIType.Natural);
        }

        private void SetCurrentElement()
        {
            try
            {
                // If there is no match, currentIndex stays at INVALID_INDEX. ToggleColorToneMode
                // then steps to (-1 + 1) % Count = 0, the first mode.
                currentIndex = GetCurrentColorToneIndex();

                FSLogger.DebugC("currentIndex: %d1, Elements.Length: %d2", currentIndex, Elements.Length);
                if (currentIndex == INVALID_INDEX)
                {
                    // Thrown only to reach the catch below, which logs it and keeps the previous
                    // CurrentElement. This also happens in AI custom picture mode, where
                    // colorToneData stays empty.
                    throw new Exception("currentIndex is invalid");
                }

                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>The mode the picture library holds now (read back from AvocGetColorToneMode).</summary>
        private ColorToneMode CurrentColorTone()
        {
            Avocd.AvocGetColorToneMode(out int mode);
            return (ColorToneMode)mode;
        }

        private int GetCurrentColorToneIndex()
        {
            // Modes are unique in colorToneData, so at most one index can match the library's
            // mode.
            ColorToneMode currentColorToneMode = CurrentColorTone();
            // The pairs are made nullable first, so an unmatched mode gives null, not a default pair
            // with key 0.
            KeyValuePair<int, ColorToneMode>? findData = colorToneData.Where(p => p.Value == currentColorToneMode).Select(p => (KeyValuePair<int, ColorToneMode>?)p).FirstOrDefault();

            if (findData == null)
            {
                FSLogger.DebugC("findData == null");
                return INVALID_INDEX;
            }

            FSLogger.DebugC("index: %d1", findData.Value.Key);
            return findData.Value.Key;
        }

        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");

            // Listeners were skipped in Run while cached. force is false because
            // UpdateCurrentElement below can refresh the enable state through UpdateAsync.
            if (useCache == true)
            {
                RegisterUpdateHandler(false);
            }

            UpdateCurrentElement();

            // Cleared after the rebuild, so OnSelected and OnExit treat the component as live from
            // now on.
            useCache = false;
            base.UpdateByOnShow();
        }

        private void GenerateElements()
        {
            // Everything is rebuilt from scratch, so the index map always matches the new Elements
            // array.
            currentIndex = 0;
            colorToneData.Clear();

            int colorToneIndex = 0;

            // In this mode, one VisualOnly element is shown and colorToneData is left empty.
            if (PictureModeCommon.IsAICustomPictureMode() == true)
            {
                Elements = new Element[]
                {
                    new ColorToneElement(this, ResourceColorTone.UIType.VisualOnly, settingEnable),
                };
            }
            else
            {
                using (new CheckDeadlock("AvocCheckColorTone"))
                {
                    foreach (var item in colorToneUiTypeData)
                    {
                        // Only NOT_SUPPORTED drops a mode; any other result keeps it. The index
                        // advances only for kept modes, so if two of the six are unsupported, the
                        // four kept modes get keys 0 to 3.
                        var ret = Avocd.AvocCheckColorToneMode(item.Key);
                        if (ret == LibavocEnum.AvocError.AVOC_ERROR_NOT_SUPPORTED)
                        {
                            FSLogger.DebugC("colorToneMode disalbe: %s1", FSLogger.GetEnumName(item.Key));
                            continue;
                        }
                        colorToneData.Add(colorToneIndex++, item.Key);
                    }
                }

                // On this path, this falls back to Off so there is always at least one element.
                if (colorToneData.Count < 1)
                {
                    FSLogger.DebugC("Add default element");
                    colorToneData.Add(0, ColorToneMode.Off);
                }

                Elements = new Element[colorToneData.Count];

                for (int i = 0; i < colorToneData.Count; ++i)
                {
                    FSLogger.DebugC("Index: %d1, Mode: %s1, UIType: %s2", i,
                        FSLogger.GetEnumName(colorToneData[i]),
                        FSLogger.GetEnumName(colorToneUiTypeData[colorToneData[i]]));
                    // Each element starts dimmed or not according to settingEnable at build time.
                    Elements[i] = new ColorToneElement(this, colorToneUiTypeData[colorToneData[i]], settingEnable);
                }
            }
        }

        ~CompSettingColorTone()
        {
        }

        public override void OnExit()
        {
            FSLogger.DebugC("CompSettingColorTone OnExit");
            base.OnExit();

            if (useCache == false)
            {
                UnregisterUpdateHandler();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingColorTone(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_COLOR_TONE_KR_KR";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When this returns true, the selection is ignored and the mode is left unchanged.
            if (ColorToneCommon.ShowDisableInfomation())
            {
                return;
            }

            // While cached, selecting does not change the mode, since the elements may not have
            // been built yet.
            if (useCache == true)
            {
                return;
            }

            ToggleColorToneMode();

            // The mode is read back from the library instead of trusting currentIndex, so a failed
            // set leaves the previously active element selected.
            SetCurrentElement();

            UpdateItem();

            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            // Gives, for example, CT_Warm1; a library value outside the enum prints as its number,
            // for example CT_7.
            return "CT_" + CurrentColorTone().ToString();
        }

        private void RegisterUpdateHandler(bool force = true)
        {
            // Picture mode and platform signals go to UpdateCurrentElement. Enable changes arrive
            // in OnChange(bool), and config changes arrive in OnChange(int).
            // UnregisterUpdateHandler removes the same four.
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.COLOR_TONE, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.PLATFORM_PICTURE_SETTING_CHANGED, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);

            // This is false when called from UpdateByOnShow, which skips this immediate enable
            // refresh.
            if (force == true)
            {
                UpdateEnable();
            }
        }

        public void OnTvsSignalReceived(SignalType signal)
        {
            if (signal == SignalType.PLATFORM_PICTURE_SETTING_CHANGED)
            {
                UpdateCurrentElement();
            }
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.DebugC("CompSettingColorTone OnAvocPictureModeChanged");

            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            FSLogger.DebugC("CompSettingColorTone UpdateCurrentElement");

            // Nothing is rebuilt while the quick setting isn't shown; UpdateByOnShow calls this
            // again when it is.
            if (CompSettingCommon.QuickSettingShowState() == false)
            {
                return;
            }

            FSLogger.DebugC("timerInProgress:%s1", timerInProgress ? "T" : "F");
            // Later events in the window only restart the timer, so a burst yields one extra
            // rebuild after the last event. For example, with a delay of 800, events at 0 and 500
            // rebuild at 0 and then once more in OnTimer at about 1300.
            if (timerInProgress == true)
            {
                updateRequested = true;

                updateTimer.Stop(true);
                updateTimer.Start();
            }
            else
            {
                updateTimer.Start();

                // The first event rebuilds at once and opens the timer window.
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
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.COLOR_TONE, this);
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.PLATFORM_PICTURE_SETTING_CHANGED, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);
        }

        private void ToggleColorToneMode()
        {
            FSLogger.DebugC("Previous Index: %d1, colorToneData.Count(): %d2", currentIndex, colorToneData.Count());
            // Wraps to the first kept mode after the last one; with 4 modes, index 3 becomes (3 +
            // 1) % 4 = 0.
            currentIndex = (currentIndex + 1) % colorToneData.Count();
            FSLogger.DebugC("Set Index: %d1, Set Mode: %s1", currentIndex, FSLogger.GetEnumName(colorToneData[currentIndex]));

            using (new CheckDeadlock("ToggleColorToneMode AvocSetColorToneMode"))
            {
                try
                {
                    // The mode is saved as a user setting. A nonzero result or an exception is
                    // only logged, and SetCurrentElement then corrects currentIndex from the
                    // library.
                    if (Avocd.AvocSetColorToneMode(colorToneData[currentIndex],
                        LibavocEnum.AvocSaveTypee.User) != 0)
                    {
                        FSLogger.ErrorC("AvocSetColorToneMode is failed");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        public override void UpdateEnable()
        {
            // The checker recomputes first and its cached result is read afterwards, so the flag
            // applied is the fresh one.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.COLOR_TONE);

            bool flag;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.COLOR_TONE, out flag);
            SetEnableStatus(flag);
        }

        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC("key: %s1, changedValue: %s2", key, changedValue ? "T" : "F");
            // Applies the pushed value directly, without asking the checker again.
            SetEnableStatus(changedValue);
        }

        public void OnChange(string key, int changedValue)
        {
            FSLogger.DebugC("key: %s1 /changedValue: %d1", key, changedValue);
            // The int value itself is ignored; any change to the watched config key triggers a
            // full recompute.
            UpdateEnable();
        }

        public bool OnTimer()
        {
            FSLogger.DebugC("OnTimer");
            if (updateRequested == true)
            {
                // The deferred rebuild runs under autoLock.
                lock (autoLock)
                {
                    UpdateAsync();
                }

                updateRequested = false;
            }

            // Closes the window, so the next event rebuilds immediately again.
            timerInProgress = false;
            return false;
        }
    }
}
