/*
 * Implements the caption on/off quick-setting accelerator. Two elements, indexed by the
 * CaptionOnOff value (0 Off, 1 On), hold the off and on UI, and CurrentElement is chosen by
 * reading the Caption integer config. Selecting the component toggles that config and swaps the
 * element, unless the caption menu is disabled. Config changes, panel-state signals and
 * enable-checker events refresh the element and its enable state. A BPI GUI-show event recomputes
 * visibility once per standby cycle.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingCaption :
        CompSettingAcceleratorBase,
        IConfigIntListener,
        OnBPIListener,
        IEnableListener,
        ITvsSignalListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.caption";

        /// <summary>
        /// Set once UpdateVisbie has run and cleared on standby off, so visibility is recomputed
        /// only on the first GUI show or focus after leaving standby.
        /// </summary>
        private bool updateVisibleByShowDone;

        public CompSettingCaption(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            if (!useCache)
            {
                // Element order must match CaptionOnOff so that Convert.ToInt32 of the status is a
                // valid index: 0 picks the OFF element and 1 the ON element.
                Elements = new Element[2] { new CaptionElement(this, ResourceCaption.UIType.OFF, settingEnable), new CaptionElement(this, ResourceCaption.UIType.ON, settingEnable) };

                CaptionOnOff captionOnOff = CurrentCaptionStatus();
                CurrentElement = Elements[Convert.ToInt32(captionOnOff)];
            }
        }

        ~CompSettingCaption()
        {
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // BPI events are registered on every run, even with the cache. Config and signal
            // handlers are registered here only without the cache; otherwise UpdateByOnShow
            // registers them without the forced enable update.
            BPIFactory.GetInstance().RegisterEvent(this);
            if (!useCache)
            {
                RegisterUpdateHandler(true);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            BPIFactory.GetInstance().UnregisterEvent(this);
            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.DebugC("CompSettingCaption Event: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(e));
            // Leaving standby resets the once-only flag, so the next GUI show checks visibility
            // again.
            if (e == BPIEvent.BPI_EVENT_STANDBY_OFF)
            {
                updateVisibleByShowDone = false;
            }
            else if (e == BPIEvent.EVENT_GUI_SHOW)
            {
                UpdateVisbie();
            }
        }

        private void UpdateVisbie()
        {
            FSLogger.DebugC("CompSettingCaption updateVisibleByShowDone: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, updateVisibleByShowDone ? "T" : "F");
            if (updateVisibleByShowDone)
            {
                return;
            }

            updateVisibleByShowDone = true;
            // The old value is kept so that a change from visible to hidden still refreshes the
            // item. A visible component instead reselects its element from the config, and one
            // that stays hidden does nothing more.
            bool previousVisible = Visible;
            SetVisible();
            FSLogger.DebugC("CompSettingCaption previousVisible: %s1, Visible: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, previousVisible ? "T" : "F", Visible ? "T" : "F");
            if (Visible)
            {
                UpdateCurrentElement();
            }
            else if (previousVisible != Visible)
            {
                UpdateItem();
            }
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            // The Caption config listener is removed while focused and added back in OnUnfocused,
            // so Caption changes reach OnChange only while unfocused. The
            // INT_KEY_EXT_SETTING_CAPTION listener is left untouched.
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.Caption, this);
            UpdateVisbie();
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.Caption, this);
        }

        public override bool WantToMaintainLastFocus()
        {
            // Uses the accessibility-shortcuts key, the same page that CaptionMenuItem launches.
            return CheckMenuReturnType("accessibility-shortcuts");
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // A disabled caption menu only shows the message and stops here, before any toggle or
            // KPI report.
            if (CaptionCommon.ShowDisableInfomation())
            {
                return;
            }

            if (useCache)
            {
                return;
            }
            // Example: a config of 0 gives Off, the toggle writes 1 and returns On, so
            // Elements[1], the ON element, becomes current.
            CaptionOnOff currentUIType = ToggleCaptionOnOff();
            CurrentElement = Elements[Convert.ToInt32(currentUIType)];
            UpdateItem();
            KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            return "CC_" + CurrentCaptionStatus().ToString();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingCaption(parent, instanceId);
        }

        public override bool DefaultVisible()
        {
            SetVisible();
            return Visible;
        }

        public override void SetVisible()
        {
            // Outside quick setting the caption entry is always hidden, without asking the
            // visibility checker.
            if (!CompSettingCommon.IsQuickSetting())
            {
                Visible = false;
                FSLogger.DebugC("Caption Visible false because of IsQuickSetting is false");
                return;
            }

            CompSettingVisibleChecker.SubtitleCaption visibility = CompSettingVisibleChecker.GetInstance().VisibilitySubtitleCaption();
            FSLogger.DebugC("ESubtitleCaption: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(visibility));
            // Only the Caption and All visibility results show the entry; any other result hides
            // it.
            if (visibility == CompSettingVisibleChecker.SubtitleCaption.Caption || visibility == CompSettingVisibleChecker.SubtitleCaption.All)
            {
                Visible = true;
            }
            else
            {
                Visible = false;
            }
        }

        private void RegisterUpdateHandler(bool force)
        {
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.INT_KEY_EXT_SETTING_CAPTION, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.SIGNAL_PANEL_STATE_CHANGE, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.CAPTION_MENU_ID, this);

            // Run passes true. The cached path in UpdateByOnShow passes false and leaves the
            // enable update to UpdateCurrentElement, which skips it in standby or when quick
            // setting is not shown.
            if (force)
            {
                UpdateEnable();
            }
        }

        private void UnregisterUpdateHandler()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.INT_KEY_EXT_SETTING_CAPTION, this);
            Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.SIGNAL_PANEL_STATE_CHANGE, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.CAPTION_MENU_ID, this);
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            // Serves both the Caption and INT_KEY_EXT_SETTING_CAPTION keys. The key is only logged
            // and the value ignored, because the status is read back from the Caption config.
            FSLogger.DebugC("OnCommonConfigChanged key : %s1 /changedValue: %d1", changedValue, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(key));
            UpdateCurrentElement();
        }

        public void OnTvsSignalReceived(SignalType signal)
        {
            FSLogger.DebugC("OnTvsSignalReceived signal: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(signal));

            if (signal != SignalType.SIGNAL_PANEL_STATE_CHANGE)
            {
                return;
            }
            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            // Standby and a hidden quick setting both skip the refresh, leaving CurrentElement and
            // the enable state unchanged.
            if (IsStandByMode())
            {
                FSLogger.DebugC("Skip update stand by powerstate");
                return;
            }
            if (!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            CaptionOnOff captionOnOff = CurrentCaptionStatus();
            CurrentElement = Elements[Convert.ToInt32(captionOnOff)];
            UpdateEnable();
        }

        private CaptionOnOff CurrentCaptionStatus()
        {
            int captionOnOff;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.Caption, out captionOnOff);
            FSLogger.DebugC("captionOnOff: %d1", captionOnOff);
            // Any nonzero value, such as 2, maps to On, so the result is always a valid element
            // index.
            if (captionOnOff == 0)
            {
                return CaptionOnOff.Off;
            }
            else
            {
                return CaptionOnOff.On;
            }
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_CAPTION";
        }

        private CaptionOnOff ToggleCaptionOnOff()
        {
            CaptionOnOff captionOnOff = CurrentCaptionStatus();
            if (captionOnOff == CaptionOnOff.Off)
            {
                captionOnOff = CaptionOnOff.On;
            }
            else
            {
                captionOnOff = CaptionOnOff.Off;
            }
            FSLogger.DebugC("Set captionOnOff: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(captionOnOff));
            // Writes 0 or 1 back to the Caption config, the same key that CurrentCaptionStatus
            // reads.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.Caption, Convert.ToInt32(captionOnOff));
            return captionOnOff;
        }

        public override void UpdateEnable()
        {
            // Refreshes the checker's cached state first, so the cached read below sees the
            // current value.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.CAPTION_MENU_ID);

            bool captionEnable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.CAPTION_MENU_ID, out captionEnable);
            SetEnableStatus(captionEnable);
        }

        public void OnChange(string key, bool changedValue)
        {
            FSLogger.DebugC("key: %s1, changedValue: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, key, changedValue ? "T" : "F");
            // Enable-checker callback for the caption menu id; the pushed value is applied
            // directly without asking the checker again.
            SetEnableStatus(changedValue);
        }

        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                // On the first show with the cache, new elements take the current settingEnable
                // and the handlers are registered. CurrentElement is set only if
                // UpdateCurrentElement does not skip.
                Elements = new Element[2] { new CaptionElement(this, ResourceCaption.UIType.OFF, settingEnable), new CaptionElement(this, ResourceCaption.UIType.ON, settingEnable) };
                RegisterUpdateHandler(false);
            }
            UpdateCurrentElement();
            useCache = false;
            base.UpdateByOnShow();
        }

        /// <summary>
        /// The values must stay Off = 0 and On = 1, because they index Elements and are written to
        /// the Caption config.
        /// </summary>
        enum CaptionOnOff
        {
            Off,
            On,
        }
    }

    sealed class CaptionElement : SettingAcceleratorElementBase
    {
        private ResourceCaption.UIType uiType;
        /// <summary>
        /// True when the element should be drawn dimmed, the inverse of the enable value; it is
        /// passed to the resource UI data on each Update.
        /// </summary>
        private bool flagDim = false;

        public CaptionElement(Component parent, ResourceCaption.UIType type, bool enable) : base(parent)
        {
            Menu = new List<MenuItem>();
            Menu.Add(new CaptionMenuItem(this, enable));
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceCaption.Data(uiType, flagDim);
            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            FSLogger.DebugC("enable: %s1, flagDim: %s2", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, enable ? "T" : "F", flagDim ? "T" : "F");
            // Only stores the flag; the new dim state appears once Update rebuilds UIJson.
            flagDim = !enable;
        }
    }

    public sealed class CaptionMenuItem : CompSettingMenuBase
    {
        private Element parent;
        public CaptionMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "CaptionSetting";
            Enable = true;
            SelectLoadingTime = 20;
        }

        public override void Update()
        {
            Title = ResourceCaption.Text(ResourceCaption.TextType.CaptionOption);
        }

        public override string VoiceMenuCommandSid()
        {
            return "UID_ACCESSIBILITY_SHORTCUTS";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            // After a menu KPI is sent with the owning element, the settings app opens on the
            // accessibility-shortcuts page, placed below.
            CompSettingCommon.LaunchSettingApp("accessibility-shortcuts", CompSettingCommon.RelocateType.Below);
        }
    }
}
