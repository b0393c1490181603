/*
 * Implements the Auracast quick-setting accelerator as a two-element component whose current
 * element mirrors the broadcast status key. Selecting it toggles that key, and change callbacks on
 * the broadcast status and denied keys refresh the shown element and its dim state. Setup depends
 * on the base useCache flag. When it is set, the constructor skips building elements and handlers,
 * and UpdateByOnShow builds them and registers the handlers before clearing the flag. Visibility
 * follows a custom LE audio feature setting.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Element = Tizen.TV.Service.CoBA.BPI.Element;

using Tizen.TV.Connectivity.Datamgr;

using Tizen.TV.System;

using config = Tizen.TV.System.Config.system_info;

using SC = Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingAuraCast : CompSettingAcceleratorBase
    {
        /// <summary>
        /// The values double as indexes into Elements: Off is 0 and On is 1.
        /// </summary>
        private enum AuraCastMode
        {
            Off = 0,
            On
        }
        public static readonly string CLASS_ID = "s/setting.layer.auracast";

        /// <summary>
        /// Index into Elements of the element shown as current.
        /// </summary>
        private int currentIndex = 0;

        public CompSettingAuraCast(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            if(!this.useCache)
            {
                this.GenerateElements();

                SetCurrentElement();
            }
            // only display on LE audio ready TV
            this.Visible = config.GetCustomBoolean("com.quavilor/featureconf/bluetooth.le_audio_support");
        }
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            if(!this.useCache)
            {
                // register update handler on first time onrun
                this.RegisterUpdateHandler(true);
            }
        }

        /// <summary>
        /// With the default -1 the index comes from the live broadcast status; otherwise the given
        /// index is used. Example: broadcasting true gives On, Convert.ToInt32 turns it into 1, and
        /// the Enable element at Elements[1] becomes current. Elements must already be built.
        /// </summary>
        private void SetCurrentElement(int index = -1)
        {
            if (index == -1)
            {
                var currentMode = CurrentAuraCastMode();
                currentIndex = Convert.ToInt32(currentMode);
            }
            else
            {
                currentIndex = index;
            }

            FSLogger.DebugC("Index: %d1", (long)currentIndex);
            this.CurrentElement = Elements[currentIndex];
        }

        public override void UpdateByOnShow()
        {
            if(this.useCache)
            {
                this.GenerateElements();
                // Handlers are registered without forcing UpdateEnable, because
                // UpdateCurrentElement on the next line calls it unless standby or a hidden quick
                // setting stops it.
                this.RegisterUpdateHandler(false);
            }
            this.UpdateCurrentElement();
            this.useCache = false; //clear cache flag
            base.UpdateByOnShow();
        }

        private void GenerateElements()
        {
            // Order matters: index 0 is the Disable element and index 1 the Enable element,
            // matching the AuraCastMode values.
            this.Elements = new Element[] {
                new AuraCastElement(this, ResourceAuraCast.UIType.Disable, settingEnable),
                new AuraCastElement(this, ResourceAuraCast.UIType.Enable, settingEnable)
            };
        }

        ~CompSettingAuraCast(){}

        public override void OnExit()
        {
            base.OnExit();
            if(!this.useCache)
            {
                // Handlers are only registered on paths that leave useCache false, so the same
                // check guards the unregister.
                this.UnregisterUpdateHandler();
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingAuraCast(parent, instanceId);
        }

        public override bool WantToMaintainLastFocus()
        {
            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_AURACAST_CDMAR_FORMAT_NAME";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When Auracast is denied, a toast has been shown and the broadcast status is left
            // unchanged.
            if (AuraCastCommon.ShowDisableInformation())
            {
                return;
            }

            // While useCache is set the elements are not built, so SetCurrentElement would have
            // nothing to index.
            if (this.useCache)
            {
                return;
            }

            // change broadcasting state
            var currentMode = ToggleAuraCastMode();

            // Update current chosen element
            SetCurrentElement(Convert.ToInt32(currentMode));
            UpdateItem();

            KPIManager.SendSelect(this);

        }

        public override string AcceleratorInfo()
        {
            // Example: while broadcasting this returns "AC_On", otherwise "AC_Off".
            return "AC_" + CurrentAuraCastMode().ToString();
        }

        /// <summary>
        /// force is true on the first Run, which applies the denied state at once; UpdateByOnShow
        /// passes false.
        /// </summary>
        private void RegisterUpdateHandler(bool force)
        {
            Vconf.NotifyKeyChanged(AuraCastCommon.AURACAST_DENIED, OnAuraCastDeniedChanged, IntPtr.Zero);

            AuraCastCommon.RegisterBoolDataChangedNofication(AuraCastCommon.BROADCAST_STATUS, this.OnBroadcastStatusChanged);

            if (force)
            {
                this.UpdateEnable();
            }
        }

        private void UnregisterUpdateHandler()
        {
            Vconf.IgnoreKeyChanged(AuraCastCommon.AURACAST_DENIED, OnAuraCastDeniedChanged);

            AuraCastCommon.DeregisterBoolDataChangedNofication(AuraCastCommon.BROADCAST_STATUS, this.OnBroadcastStatusChanged);
        }


        private void OnAuraCastDeniedChanged(IntPtr node, IntPtr userData)
        {
            FSLogger.InfoC("OnAuraCastDeniedChanged");
            this.UpdateEnable();
        }

        private void OnBroadcastStatusChanged(bool value)
        {
            FSLogger.InfoC("OnBroadcastStatusChanged");
            this.UpdateCurrentElement();
        }

        public void UpdateCurrentElement()
        {
            // While either check fails, neither the current element nor the dim state changes.
            if(this.IsStandByMode())
            {
                FSLogger.Debug("CompAuraCast Skip update stand by powerstate");
                return;
            }
            if(!CompSettingCommon.QuickSettingShowState())
            {
                return;
            }

            this.SetCurrentElement();
            this.UpdateEnable();
        }

        private AuraCastMode CurrentAuraCastMode()
        {
            return IsBroadcasting() ? AuraCastMode.On : AuraCastMode.Off;
        }

        /// <summary>
        /// Returns the mode written to the broadcast status key. From Off, the settings app is
        /// launched first when the first-enable key is false, and On is written either way; from
        /// On, Off is written.
        /// </summary>
        private AuraCastMode ToggleAuraCastMode()
        {
            var toggledMode = CurrentAuraCastMode();

            if (toggledMode == AuraCastMode.Off)
            {
                if (!AuraCastCommon.GetDataBool(AuraCastCommon.AURACAST_FIRSTENABLE))
                {
                    CompSettingCommon.LaunchSettingApp("auracast", CompSettingCommon.RelocateType.None, false, true);
                }
                // let settingApp decide
                toggledMode = AuraCastMode.On;
            }
            else
            {
                toggledMode = AuraCastMode.Off;
            }

            FSLogger.DebugC("Set AuraCast Broadcasting status: %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(toggledMode));

            SetBroadcastingStatus(toggledMode == AuraCastMode.On);

            return toggledMode;
        }

        public override void UpdateEnable()
        {
            FSLogger.DebugC("UpdateEnable");

            // Reads the same denied key that ShowDisableInformation reads through Vconf, but
            // through the data manager; any nonzero value dims the component.
            var flagDim = AuraCastCommon.GetDataInt(AuraCastCommon.AURACAST_DENIED) != 0;

            SetEnableStatus(!flagDim);
        }

        internal static bool IsBroadcasting()
        {
            return AuraCastCommon.GetDataBool(AuraCastCommon.BROADCAST_STATUS);
        }
        internal static void SetBroadcastingStatus(bool on)
        {
            AuraCastCommon.SetData(AuraCastCommon.BROADCAST_STATUS, on);
        }
    }

    /// <summary>
    /// One of the two Auracast states, holding its UI type and dim flag and rendering JSON from
    /// them on Update.
    /// </summary>
    internal sealed class AuraCastElement : SettingAcceleratorElementBase
    {
        private ResourceAuraCast.UIType uiType;
        private bool flagDim = false;

        public AuraCastElement(Component parent, ResourceAuraCast.UIType type, bool enable) : base(parent)
        {
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            // only display on LE audio ready TV
            Parent.Visible = config.GetCustomBoolean("com.quavilor/featureconf/bluetooth.le_audio_support");

            UIJson = ResourceAuraCast.Data(uiType, flagDim);
            base.Update();
        }

        public override void UpdateEnable(bool enable)
        {
            // Only the flag changes here; the new dim state reaches the UI on the next Update.
            flagDim = !enable;
        }
    }

}
