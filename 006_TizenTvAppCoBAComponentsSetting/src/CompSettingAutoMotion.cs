/*
 * Shows the auto motion picture modes as a ring of accelerator elements. Each element maps through
 * autoMotionData to an AutoMotionMode, and selecting the component writes the next mode through
 * Avocd and then reads it back to pick the current element. Picture mode events, the model signal
 * and config keys all lead to UpdateCurrentElement. It rebuilds at once on the first trigger and
 * uses an 800 ms timer to merge later triggers into one rebuild in OnTimer. Handlers are
 * registered in Run, or in UpdateByOnShow for a cached instance, and each element's menu item
 * opens the clarity settings page or shows the disabled notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.TV.Broadcast;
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

    public sealed partial class CompSettingAutoMotion : CompSettingAcceleratorBase, IConfigIntListener, IEnableListener, ITvsSignalListener, ITimer, IAdditionalConfigIntListener
    {
        /// <summary>
        /// The raw int from AvocGetAutoMotionPlus is cast straight to this enum, so a library value
        /// such as 1 or 3 matches no entry in autoMotionData and gives INVALID_INDEX.
        /// </summary>
        private enum AutoMotionMode : int
        {
            INVALID = -1,
            Off = 0,
            Auto = 2,
            Custom = 4,
        }

        private const int INVALID_INDEX = -1;
        /// <summary>
        /// Position in autoMotionData and Elements; ToggleAutoMotionMode steps on from it, so it is
        /// refreshed from the library before each toggle.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Fixed mode to UI type table, filled once in the constructor; its enumeration order sets
        /// the element order.
        /// </summary>
        Dictionary<AutoMotionMode, ResourceAutoMotion.UIType> autoMotionUiTypeData = new Dictionary<AutoMotionMode, ResourceAutoMotion.UIType>();
        /// <summary>
        /// Index to mode map rebuilt by GenerateElements; each key is also the index into Elements.
        /// </summary>
        Dictionary<int, AutoMotionMode> autoMotionData = new Dictionary<int, AutoMotionMode>();

        public static readonly string CLASS_ID = "s/setting.layer.automotion";
        /// <summary>
        /// Created in Run; UpdateCurrentElement starts and restarts it.
        /// </summary>
        private CSTimer updateTimer = null;
        private static readonly uint TIMER_UPDATE_DELAY = 800;
        /// <summary>
        /// True from an immediate rebuild until OnTimer runs; updateRequested records that another
        /// trigger came during that window.
        /// </summary>
        private bool timerInProgress = false;
        private bool updateRequested = false;

        /// <summary>
        /// Builds the mode table first, because GenerateElements iterates it; a cached instance
        /// skips building elements here and gets them on the first update after it is shown.
        /// </summary>
        public CompSettingAutoMotion(Component parent, string instanceId) :
            base(parent, CLASS_ID, instanceId)
        {
            InitializeAutoMotionUiData();
            if(!useCache)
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
                FSLogger.ErrorC("Can't create timer ?1", e.Message);
            }
            // A cached instance registers its handlers later, in UpdateByOnShow.
            if (!useCache)
            {
                RegisterUpdateHandler();
            }
        }

        private void InitializeAutoMotionUiData()
        {
            autoMotionUiTypeData.Add(AutoMotionMode.Off, ResourceAutoMotion.UIType.Off);
            autoMotionUiTypeData.Add(AutoMotionMode.Auto, ResourceAutoMotion.UIType.Auto);
            autoMotionUiTypeData.Add(AutoMotionMode.Custom, ResourceAutoMotion.UIType.Custom);
        }

        /// <summary>
        /// If the mode is unknown, the throw is caught here, so CurrentElement keeps its old value
        /// while currentIndex is left at -1; the next toggle then computes (-1+1)%3 = 0, which is
        /// Off.
        /// </summary>
        private void SetCurrentElement()
        {
            try
            {
                currentIndex = GetCurrentAutoMotionIndex();
                FSLogger.DebugC("currentIndex: ?1, Elements.Length: ?2", currentIndex, Elements.Length);

                if (currentIndex == INVALID_INDEX)
                {
                    throw new Exception("currentIndex is invalid");
                }
                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>The mode the picture library holds now (read back from AvocGetAutoMotionPlus).</summary>
        private AutoMotionMode CurrentAutoMotion()
        {
            // No range check is done here; GetCurrentAutoMotionIndex handles values that map to
            // nothing.
            Avocd.AvocGetAutoMotionPlus(out int mode);
            return (AutoMotionMode)mode;
        }

        private int GetCurrentAutoMotionIndex()
        {
            AutoMotionMode currentAutoMotionMode = CurrentAutoMotion();
            // FirstOrDefault yields a default pair with key 0 when nothing matches, which looks
            // like a real index, hence the ContainsValue check below.
            var findModePair = autoMotionData.Where((p) => (p.Value == currentAutoMotionMode)).FirstOrDefault();

            if (!autoMotionData.ContainsValue(currentAutoMotionMode))
            {
                FSLogger.DebugC("Fail to find");
                return INVALID_INDEX;
            }

            FSLogger.DebugC("index: ?1", findModePair.Key);
            return findModePair.Key;
        }

        /// <summary>
        /// A cached instance registers now without forcing UpdateEnable, since UpdateCurrentElement
        /// calls it. Clearing useCache makes OnSelected and OnExit treat the instance as live from
        /// here on.
        /// </summary>
        public override void UpdateByOnShow()
        {
            FSLogger.DebugC("UpdateByOnShow");
            if(useCache)
            {
                RegisterUpdateHandler(false);
            }
            UpdateCurrentElement();

            useCache = false;
            base.UpdateByOnShow();
        }

        /// <summary>
        /// Numbers the table entries 0..n-1, for example Off to 0, Auto to 1 and Custom to 2. It
        /// resets currentIndex and builds fresh elements that take settingEnable as their initial
        /// enable state.
        /// </summary>
        private void GenerateElements()
        {
            currentIndex = 0;
            autoMotionData.Clear();
            int index = 0;
            foreach (var pair in autoMotionUiTypeData)
            {
                autoMotionData.Add(index++, pair.Key);
            }

            Elements = new Element[autoMotionData.Count];
            for (int i = 0; i < autoMotionData.Count; i++)
            {
                FSLogger.DebugC("Index: ?1, Mode: ?2, UIType: ?3",
                    i, FSLogger.GetEnumName(autoMotionData[i]), FSLogger.GetEnumName(autoMotionUiTypeData[autoMotionData[i]]));
                Elements[i] = new AutoMotionElement(this, autoMotionUiTypeData[autoMotionData[i]], settingEnable);
            }
        }

        ~CompSettingAutoMotion()
        {
        }

        /// <summary>
        /// Unregisters only when the handlers were registered, that is when the instance is no
        /// longer cached.
        /// </summary>
        public override void OnExit()
        {
            FSLogger.DebugC("CompSettingAutoMotion OnExit");
            base.OnExit();
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingAutoMotion(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_AUTO_MOTION_PLUS_KR_17";
        }

        /// <summary>
        /// Stops early when the disabled notice is shown or the instance is still cached. After the
        /// toggle the mode is read back, so if the set fails the element shown still matches the
        /// library; for example Auto at index 1 moves to Custom at index 2.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            if (AutoMotionCommon.ShowDisableInfomation()) return;
            if (useCache) return;

            ToggleAutoMotionMode();
            SetCurrentElement();

            UpdateItem();
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// A known mode gives for example "AM_Auto"; an unmatched raw value prints as its number,
        /// for example "AM_3".
        /// </summary>
        public override string AcceleratorInfo()
        {
            return "AM_" + CurrentAutoMotion().ToString();
        }

        /// <summary>
        /// When force is false the enable state is not refreshed here.
        /// </summary>
        private void RegisterUpdateHandler(bool force = true)
        {
            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.PSMD_MODEL_CHANGED, this);
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.VCONFKEY_CISSTV_TVMANAGER_VGA_POSITION_STATE, this);
            CompSettingEnableChecker.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.AUTO_MOTION, this);
            // The cast selects the listener overload that delivers changes to OnChange(string,
            // int).
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(
                CompSettingCommon.VCONF_HOME_SETTING_CHANGED, (IAdditionalConfigIntListener)this);
            if (force)
            {
                UpdateEnable();
            }
        }

        private void UnregisterUpdateHandler()
        {
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.PSMD_MODEL_CHANGED, this);
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.VCONFKEY_CISSTV_TVMANAGER_VGA_POSITION_STATE, this);
            CompSettingEnableChecker.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.AUTO_MOTION, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(
                CompSettingCommon.VCONF_HOME_SETTING_CHANGED, (IAdditionalConfigIntListener)this);
        }

        /// <summary>
        /// Called when the VGA position state changes; it rebuilds through the throttled path.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.DebugC("OnCommonConfigChanged key : ?1 /changedValue: ?2", FSLogger.GetEnumName(key), changedValue);
            UpdateCurrentElement();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.DebugC("OnAvocPictureModeChanged changedValue: ?1", e?.Option ?? -1);
            UpdateCurrentElement();
        }

        public void OnTvsSignalReceived(SignalType signal)
        {
            FSLogger.DebugC("OnTvsSignalReceived signal: ?1", FSLogger.GetEnumName(signal));
            if (signal != SignalType.PSMD_MODEL_CHANGED) return;
            UpdateCurrentElement();
        }

        /// <summary>
        /// Does nothing unless quick settings are shown. For example, a trigger at 0 ms rebuilds at
        /// once and starts the timer; a trigger at 300 ms only sets updateRequested and restarts
        /// the timer, so OnTimer does one more rebuild after the burst.
        /// </summary>
        private void UpdateCurrentElement()
        {
            if (CompSettingCommon.QuickSettingShowState() == false) return;
            FSLogger.DebugC("timerInProgress:?1", timerInProgress ? "T" : "F");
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

        /// <summary>
        /// The elements must exist before SetCurrentElement indexes into them, and UpdateEnable
        /// comes last so that the new elements get the dim state.
        /// </summary>
        private void UpdateAsync()
        {
            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        private void ToggleAutoMotionMode()
        {
            FSLogger.DebugC("Previous Index: ?1, autoMotionData.Count(): ?2", currentIndex, autoMotionData.Count());
            // The modulo wraps the last mode back to the first, for example Custom at index 2 goes
            // to (2+1)%3 = 0, which is Off.
            currentIndex = (currentIndex + 1) % autoMotionData.Count();
            FSLogger.DebugC("Set Index: ?1, Set Mode: ?2", currentIndex, FSLogger.GetEnumName(autoMotionData[currentIndex]));

            // The library write is wrapped in the deadlock check; a failed or throwing call is
            // only logged, and currentIndex keeps its new value until SetCurrentElement reads it
            // back.
            using (new CheckDeadlock("ToggleAutoMotionMode AvocSetAutoMotionPlus"))
            {
                try
                {
                    if (Avocd.AvocSetAutoMotionPlus(autoMotionData[currentIndex], LibavocEnum.AvocSaveTypee.FOREGROUND)
                        != LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        FSLogger.ErrorC("AvocSetAutoMotionPlus is failed");
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Refreshes the checker's cache first, then reads it. The menu is disabled when the VGA
        /// position state is 1 or the cached flag is false.
        /// </summary>
        public override void UpdateEnable()
        {
            CompSettingEnableChecker.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.AUTO_MOTION);
            CompSettingEnableChecker.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.AUTO_MOTION, out bool bMenuVgaEnable);

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VCONFKEY_CISSTV_TVMANAGER_VGA_POSITION_STATE, out int state);
            if (state == 1 || bMenuVgaEnable == false)
            {
                SetEnableStatus(false);
            }
            else
            {
                SetEnableStatus(true);
            }
        }

        /// <summary>
        /// Uses the pushed enable value directly instead of the checker cache, but still applies
        /// the same VGA position rule.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC("key: ?1, changedValue: ?2", key, changedValue ? "T" : "F");

            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.VCONFKEY_CISSTV_TVMANAGER_VGA_POSITION_STATE, out int state);
            if (state == 1 || changedValue == false)
            {
                SetEnableStatus(false);
            }
            else
            {
                SetEnableStatus(true);
            }
        }

        /// <summary>
        /// Home setting changes only refresh the enable state and do not rebuild the elements.
        /// </summary>
        public void OnChange(string key, int changedValue)
        {
            FSLogger.DebugC("key: ?1 /changedValue: ?2", key, changedValue);

            UpdateEnable();
        }

        /// <summary>
        /// Rebuilds under autoLock only if a trigger arrived while the timer ran. Clearing
        /// timerInProgress lets the next trigger rebuild at once again.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.DebugC("OnTimer");
            if (updateRequested)
            {
                lock (autoLock)
                {
                    UpdateAsync();
                }
                updateRequested = false;
            }
            timerInProgress = false;
            return false;
        }
    }

    /// <summary>
    /// One element per mode; flagDim is the inverse of the enable state and is used to render
    /// UIJson.
    /// </summary>
    internal sealed class AutoMotionElement : SettingAcceleratorElementBase
    {
        private ResourceAutoMotion.UIType uiType;
        private bool flagDim;

        public AutoMotionElement(Component parent, ResourceAutoMotion.UIType type, bool enable) : base(parent)
        {
            flagDim = false;
            FSLogger.DebugC("UIType: ?1, enable: ?2", FSLogger.GetEnumName(type), enable ? "T" : "F");
            Menu = new List<MenuItem> { new AutoMotionMenuItem(this, enable) };
            this.uiType = type;

            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceAutoMotion.Data(uiType, flagDim);
            FSLogger.DebugC("UIJson: ?1", UIJson);
            base.Update();
        }

        /// <summary>
        /// The new dim state is stored for the next Update, which rebuilds UIJson.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            UpdateMenu(enable);
            flagDim = !enable;
        }
    }

    /// <summary>
    /// The single menu item of each auto motion element; its ID and loading time are fixed here.
    /// </summary>
    public sealed class AutoMotionMenuItem : CompSettingMenuBase
    {
        private Element parent;

        public AutoMotionMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "AutoMotionSetting";
            Enable = enable;
            SelectLoadingTime = 20;
        }

        public override void Update()
        {
            Title = ResourceAutoMotion.Text(ResourceAutoMotion.TextType.AutoMotionSetting);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_PICTURE_PICTURE_CLARITY_SETTINGS";
        }

        /// <summary>
        /// The KPI is sent on every selection; only an enabled item opens the picture clarity
        /// settings, and otherwise the disabled notice is shown.
        /// </summary>
        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            if (Enable)
            {
                CompSettingCommon.LaunchSettingApp("picture-clarity-mode",
                CompSettingCommon.RelocateType.None, false, false);
            }
            else
            {
                AutoMotionCommon.ShowDisableInfomation();
            }
        }
    }
}
