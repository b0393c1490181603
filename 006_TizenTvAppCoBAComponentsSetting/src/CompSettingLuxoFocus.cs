/*
 * Defines a projector focus accelerator tile that opens the projector setting app at its focus
 * page and is disabled while the vconf touch-interactive key reads 1. The component owns one
 * LuxoFocusElement, built in the constructor or, when useCache is set, on the first
 * UpdateByOnShow, which then clears useCache. The vconf listener follows the same split: Run
 * registers it and OnExit removes it for uncached instances, while cached instances register it in
 * UpdateByOnShow. Each change notification reruns UpdateEnable, which rereads the key and
 * refreshes the item.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingLuxoFocus : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.luxo_focus";

        public CompSettingLuxoFocus(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompSettingLuxoFocus");
            // A cached instance leaves Elements unset here and builds them in UpdateByOnShow.
            if (!useCache)
            {
                Elements = new Element[1] { new LuxoFocusElement(this) };
                CurrentElement = Elements[0];
            }
            UpdateEnable();
        }
        ~CompSettingLuxoFocus()
        {
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            if (!useCache)
            {
                RegisterUpdateHandler();
            }
        }
        public override void OnExit()
        {
            base.OnExit();

            if (!useCache)
            {
                UnregisterUpdateHandler();
            }
        }

        /// <summary>Create UI Component instance factory method</summary>
        /// <param parent="parent">Parent component</param>
        /// <param instanceId="domId">DOM ID</param>
        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.DebugC("CompSettingLuxoFocus Alloc");
            return new CompSettingLuxoFocus(parent, instanceId);
        }
        public override string VoiceSelectCommandSid()
        {
            return "PJT_SID_CAMAR_FOCUS";
        }
        public override void OnSelected(Element element)
        {
            FSLogger.DebugC("CompSettingLuxoFocus OnSelected");
            base.OnSelected(element);
            // A true result from ShowDisableInfomation for the current settingEnable ends the
            // selection before the KPI report and launch.
            if (ProjectorCommon.ShowDisableInfomation(settingEnable))
            {
                return;
            }
            // The lock serializes the report and launch per instance; exceptions are logged and
            // not rethrown.
            lock (this)
            {
                try
                {
                    KPIManager.SendSelect(this);
                    ProjectorCommon.LaunchProjectorSetting("focus");
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
        public override string AcceleratorInfo()
        {
            return "LX_FO";
        }

        public override bool WantToMaintainLastFocus()
        {
            return ProjectorCommon.IsReturnFromProjectorSetting();
        }

        void RegisterUpdateHandler()
        {
            Vconf.NotifyKeyChanged("memory/touch_interactive/touch_interactive_running", OnTouchInteractiveChanged, IntPtr.Zero);
        }
        void UnregisterUpdateHandler()
        {
            Vconf.IgnoreKeyChanged("memory/touch_interactive/touch_interactive_running", OnTouchInteractiveChanged);
        }
        void OnTouchInteractiveChanged(IntPtr node, IntPtr userData)
        {
            FSLogger.DebugC("OnTouchInteractiveChanged");
            UpdateEnable();
        }
        public override void UpdateEnable()
        {
            // For example, 1 gives SetEnableStatus(false) and 0 gives SetEnableStatus(true); any
            // value other than 1 enables the tile.
            Vconf.GetInt("memory/touch_interactive/touch_interactive_running", out int value);
            FSLogger.DebugC("Touch interactive running: " + (value == 1 ? "T" : "F"));
            SetEnableStatus(value != 1);
            UpdateItem();
        }
        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                RegisterUpdateHandler();
                Elements = new Element[1] { new LuxoFocusElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();

                UpdateItem();
            }

            // Cleared after the first show, so later shows skip the rebuild and OnExit then
            // unregisters the listener.
            useCache = false;
            base.UpdateByOnShow();
        }
    }

    sealed class LuxoFocusElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Inverse of the last value passed to UpdateEnable(bool); it only reaches UIJson through
        /// ResourceLuxoFocus.Data on the next Update.
        /// </summary>
        bool flagDim;

        public LuxoFocusElement(Entity parent) : base(parent)
        {
            flagDim = false;
            Menu = new List<MenuItem>() { new ProjectorSettingsMenuItem(this, true) };
        }

        public override void Update()
        {
            UIJson = ResourceLuxoFocus.Data(flagDim);
            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            flagDim = !enable;
        }
    }
}
