/*
 * Drives the quick-setting contrast enhancer control. It keeps three option elements (Off, Low,
 * High) and moves the picture library's dynamic contrast mode to the next one on each selection.
 * The current element is re-derived after every change by reading the mode back from Avocd and
 * mapping it to an index. Picture mode changes, an engine adjustment signal and a home-setting
 * config key trigger refreshes, and a timer debounces them. Enable state comes from
 * CompSettingEnableChecker. Handlers are registered in Run when no cache is used, or on
 * UpdateByOnShow otherwise, and OnExit removes them.
 */
using Tizen.TV.Service.CoBA.Core;
using CommonCore = Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using CommonBPI = Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Avoc;
using System;
using System.Linq;
using System.Collections.Generic;
using ComponentCommon = Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed partial class CompSettingContrastEnhancer : CompSettingAcceleratorBase, IEnableListener, ITvsSignalListener, ITimer, IAdditionalConfigIntListener
    {
        private const int INVALID_INDEX = -1;

        private static readonly uint TIMER_UPDATE_DELAY = 800;
        public static readonly string CLASS_ID = "s/setting.layer.contrastenhancer";

        private int currentIndex = 0;

        /// <summary>
        /// The values are the raw numbers passed to and read from the dynamic contrast API, not
        /// element indices: High is 3 but sits at index 2.
        /// </summary>
        enum ContrastEnhancerMode
        {
            INVALID = -1,
            Off = 0,
            Low = 1,
            High = 3
        };

        /// <summary>
        /// Maps each supported mode to its UI resource type. Only these three modes get elements,
        /// so a device value outside them has no index.
        /// </summary>
        Dictionary<ContrastEnhancerMode, ResourceContrastEnhancer.UIType> contrastEnhancerUiTypeData = new Dictionary<ContrastEnhancerMode, ResourceContrastEnhancer.UIType>();
        /// <summary>
        /// Maps element index to mode and is rebuilt by GenerateElements. With the entries added as
        /// Off, Low, High, this gives 0→Off, 1→Low, 2→High.
        /// </summary>
        Dictionary<int, ContrastEnhancerMode> contrastEnhancerData = new Dictionary<int, ContrastEnhancerMode>();

        private CSTimer updateTimer = null;
        /// <summary>
        /// timerInProgress stays true from the first refresh until the timer fires. updateRequested
        /// records that another refresh arrived meanwhile and must run in OnTimer.
        /// </summary>
        private bool timerInProgress = false;
        private bool updateRequested = false;

        public CompSettingContrastEnhancer(CommonCore.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            InitializeContrastEnhancerUiData();

            // With a cache in use, the elements are built later by the first UpdateByOnShow
            // refresh.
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
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Can't create timer %s1", s1: e.Message);
            }
            // Handlers are registered here only when no cache is used; otherwise UpdateByOnShow
            // registers them.
            if (!useCache)
            {
                RegisterUpdateHandler();
            }
        }

        private void InitializeContrastEnhancerUiData()
        {
            contrastEnhancerUiTypeData.Add(ContrastEnhancerMode.Off, ResourceContrastEnhancer.UIType.OFF);
            contrastEnhancerUiTypeData.Add(ContrastEnhancerMode.Low, ResourceContrastEnhancer.UIType.LOW);
            contrastEnhancerUiTypeData.Add(ContrastEnhancerMode.High, ResourceContrastEnhancer.UIType.HIGH);
        }

        private void SetCurrentElement()
        {
            try
            {
                currentIndex = GetCurrentContrastEnhancerIndex();
                FSLogger.DebugC("currentIndex: %d1, Elements.Length: %d2", currentIndex, Elements.Length);

                // An unmatched device mode becomes an exception, so the catch logs it and
                // CurrentElement keeps its previous value, while currentIndex is left at -1.
                if (currentIndex == INVALID_INDEX)
                    throw new Exception("currentIndex is invalid");

                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Reverse lookup from the mode reported by the device to the element index, e.g. High (3)
        /// gives index 2.
        /// </summary>
        /// <summary>The mode the picture library holds now (read back from AvocGetDynamicContrast).</summary>
        private ContrastEnhancerMode CurrentContrastEnhancer()
        {
            Avocd.AvocGetDynamicContrast(out int mode);
            return (ContrastEnhancerMode)mode;
        }

        private int GetCurrentContrastEnhancerIndex()
        {
            ContrastEnhancerMode currentContrastEnhancerMode = CurrentContrastEnhancer();
            // When nothing matches, FirstOrDefault yields a pair with key 0, which is also Off's
            // index. Only the ContainsValue check below tells a missing mode apart from Off.
            var data = contrastEnhancerData.Where(p => p.Value == currentContrastEnhancerMode).FirstOrDefault();
            if (!contrastEnhancerData.ContainsValue(currentContrastEnhancerMode))
            {
                FSLogger.DebugC("Fail to find data");
                return INVALID_INDEX;
            }

            FSLogger.DebugC("index: %d1", data.Key);
            return data.Key;
        }

        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");
            // After a cached start, handlers are registered now. force is false, so the immediate
            // UpdateEnable is skipped; the refresh below calls it when it runs.
            if (useCache)
            {
                RegisterUpdateHandler(false);
            }
            UpdateCurrentElement();
            // Clearing useCache lets OnSelected change the mode and makes OnExit unregister the
            // handlers.
            useCache = false;
            base.UpdateByOnShow();
        }

        private void GenerateElements()
        {
            // Rebuilds the index table from scratch so repeated refreshes do not hit duplicate
            // keys.
            currentIndex = 0;
            contrastEnhancerData.Clear();

            int count = 0;
            foreach (var data in contrastEnhancerUiTypeData)
            {
                contrastEnhancerData.Add(count++, data.Key);
            }

            // Each new element takes the current settingEnable, so it starts with the matching dim
            // state.
            Elements = new CommonBPI.Element[contrastEnhancerData.Count];
            for (int i = 0; i < contrastEnhancerData.Count; i++)
            {
                FSLogger.DebugC("Index: %d1, Mode: %s1, UIType: %s2", i, s1: contrastEnhancerData[i].GetEnumName(), s2: contrastEnhancerUiTypeData[contrastEnhancerData[i]].GetEnumName());
                Elements[i] = new ContrastEnhancerElement(this, contrastEnhancerUiTypeData[contrastEnhancerData[i]], settingEnable);
            }
        }

        public override void OnExit()
        {
            FSLogger.DebugC("CompSettingContrastEnhancer OnExit");
            base.OnExit();
            // Mirrors Run: handlers are removed only when they were registered, that is, when no
            // cache is in use.
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public static CommonCore.Component Alloc(CommonCore.Component parent, string instanceId)
        {
            return new CompSettingContrastEnhancer(parent, instanceId);
        }

        override public string VoiceSelectCommandSid()
        {
            return "TV_SID_CONTRAST_ENHANCER";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // ShowDisableInfomation returns true after showing the disabled message, so a disabled
            // menu does not change the mode.
            if (ContrastEnhancerCommon.ShowDisableInfomation())
                return;

            if (useCache)
                return;

            // The index is read back from the device after the set, so if AvocSetDynamicContrast
            // fails, the element still shows the mode the device actually holds.
            ToggleContrastEnhancer();
            SetCurrentElement();
            base.UpdateItem();
            KPIManager.SendSelect(this);
        }

        override public string AcceleratorInfo()
        {
            // For example, a device mode of 3 gives "CE_High".
            return "CE_" + CurrentContrastEnhancer().ToString();
        }

        private void RegisterUpdateHandler(bool force = true)
        {
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.CONTRAST_ENHANCER, this);
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);

            // With force, UpdateEnable runs right away, so the dim state matches the checker as
            // soon as handlers are attached.
            if (force)
                UpdateEnable();
            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(Tizen.TV.Broadcast.TVService.Types.SignalType.PICTURE_DJUSTMNT_ENG_Completed, this);
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.DebugC("CompSettingContrastEnhancer OnAvocPictureModeChanged");
            UpdateCurrentElement();
        }

        public void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType signal)
        {
            if (signal == Tizen.TV.Broadcast.TVService.Types.SignalType.PICTURE_DJUSTMNT_ENG_Completed)
                UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            FSLogger.DebugC("CompSettingContrastEnhancer UpdateCurrentElement");

            // Refreshes are dropped while the quick setting is not shown.
            if (!CompSettingCommon.QuickSettingShowState())
                return;

            FSLogger.DebugC("timerInProgress:%s1", s1: timerInProgress ? "T" : "F");
            // The first change refreshes at once and starts the timer. Changes arriving before the
            // timer fires only restart it and are folded into one refresh in OnTimer.
            if (timerInProgress)
            {
                updateRequested = true;
                updateTimer.Stop(true);
                updateTimer.Start();
                return;
            }
            else
            {
                updateTimer.Start();
                timerInProgress = true;
            }

            UpdateAsync();
        }

        private void UpdateAsync()
        {
            // Order matters: the index lookup needs the rebuilt table, and UpdateEnable then sets
            // the enable state on the new elements.
            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        private void UnregisterUpdateHandler()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.CONTRAST_ENHANCER, this);
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(
                Tizen.TV.Broadcast.TVService.Types.SignalType.PICTURE_DJUSTMNT_ENG_Completed, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);
        }

        private void ToggleContrastEnhancer()
        {
            FSLogger.DebugC("Previous Index: %d1, contrastEnhancerData.Count(): %d2", currentIndex, contrastEnhancerData.Count());
            // Advances with wrap-around. From 0 (Off) it goes to 1 (Low), and from 2 (High) to 3 %
            // 3 = 0 (Off). If the last lookup failed, currentIndex is -1, so the result is 0
            // (Off).
            currentIndex = ++currentIndex % contrastEnhancerData.Count();

            FSLogger.DebugC("Set Index: %d1, Set Mode: %s1", currentIndex, s1: contrastEnhancerData[currentIndex].GetEnumName());

            using (var checker = new CheckDeadlock("ToggleContrastEnhancer AvocSetColorSpaceMode"))
            {
                try
                {
                    // The mode is saved with the User save type. A failure is only logged; the
                    // following SetCurrentElement shows what the device kept.
                    if (Avocd.AvocSetDynamicContrast(contrastEnhancerData[currentIndex], LibavocEnum.AvocSaveTypee.User) != LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.ErrorC("AvocSetDynamicContrast is failed");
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
            // Asks the checker to recompute the flag first, then reads the cached result it just
            // stored.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.CONTRAST_ENHANCER);
            bool enable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.CONTRAST_ENHANCER, out enable);
            SetEnableStatus(enable);
        }

        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC("key: %s1, changedValue: %s2", s1: key, s2: changedValue ? "T" : "F");
            // The checker pushes the new enable value itself, so it is applied without
            // recomputing.
            SetEnableStatus(changedValue);
        }

        public void OnChange(string key, int changedValue)
        {
            FSLogger.DebugC("key: %s1 /changedValue: %d1", changedValue, s1: key);
            // A home-setting config change carries no enable value, so the state is recomputed.
            UpdateEnable();
        }

        public bool OnTimer()
        {
            FSLogger.DebugC("OnTimer");
            // The deferred refresh runs, under autoLock, only if changes arrived during the delay.
            if (updateRequested)
            {
                lock (autoLock)
                {
                    UpdateAsync();
                }
                updateRequested = false;
            }

            // Clearing this flag lets the next change refresh immediately instead of being
            // deferred.
            timerInProgress = false;
            return false;
        }
    }
}
