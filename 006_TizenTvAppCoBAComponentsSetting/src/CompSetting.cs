/*
 * Settings launcher component. Run calls SetEventHandlers, which subscribes the component to GUI
 * events, the settings-service readiness signal, the quick-setting config, a force-update vconf
 * key and two Vdb keys; OnExit removes these subscriptions. When the setting layer is shown, the
 * component writes a Vdb key and starts voice registration. A true value of that key arriving in
 * OnChangeValue restarts a 500 ms timer. When that timer fires, OnTimer queues the accelerator
 * children in updateByShowList and starts an UpdateByShowTimer. Every 100 ms that timer calls
 * UpdateByTimer, which updates one accelerator per tick until the queue is empty. Boolean flags
 * keep voice registration and unregistration from being applied twice.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public partial class CompSetting : Component, ITimer, OnBPIListener, IUpdateByTimer, IConfigStrListener, IChangeValue
    {
#pragma warning disable CA1122
        /// <summary>
        /// Matched with Contains, so any ID containing "s/setting" counts as a setting entity.
        /// "s/hotel.setting" does not contain it, which is why the next constant is checked
        /// separately.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting";
        public static readonly string COMP_SETTING_HOTEL_CLASS_ID = "s/hotel.setting";
        /// <summary>
        /// Delay in milliseconds for updateTimer, the wait between a show and the start of the
        /// update pass.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500;

        /// <summary>
        /// Set to 1 on GUI show and to 0 on GUI hide.
        /// </summary>
        private static readonly string MultiRoomOnDemand = "memory/acm/is_acmneeded"; 
        /// <summary>
        /// A write of 1 starts an update pass in the settings process. UpdateByTimer sets the key
        /// back to 0 once the queue drains.
        /// </summary>
        private static readonly string QuickSettingForceUpdateRequest = "memory/quicksetting/forceupdate";
        /// <summary>
        /// Vdb custom key that OnChildEvent sets to true or false as the setting layer is shown or
        /// hidden.
        /// </summary>
        private static readonly string VDB_CompSettingOnShow = "CompSettingOnShow";

        /// <summary>
        /// True while the focus commands from SetCompVoiceCommand and SetToastVoiceCommand are
        /// registered, so each direction runs only on a change of state.
        /// </summary>
        private bool flagFocusVocieCommandRegister = false;
        /// <summary>
        /// Registration state of the hold-press command that VoiceShowCommand manages.
        /// </summary>
        private bool flagShowVocieCommandRegister = false;
        /// <summary>
        /// Created lazily by RestartUpdateTimer; its handler is this component, so it fires
        /// OnTimer.
        /// </summary>
        private CSTimer updateTimer = null;
        private string maintenanceModeVconf = "db/menu/maintenance_mode";
        /// <summary>
        /// Non-null while an update pass is running. OnForceUpdateVconfCallback checks this field
        /// so it does not start a second pass.
        /// </summary>
        private UpdateByShowTimer updateByShowTimer = null;
        /// <summary>
        /// Queue of accelerators still to update. UpdateByTimer removes items from the front, one
        /// per tick.
        /// </summary>
        private List<CompSettingAcceleratorBase> updateByShowList = new List<CompSettingAcceleratorBase>();
        /// <summary>
        /// Maps a voice id to the flag that SetToastVoiceCommand forwards to VoiceManager.
        /// </summary>
        protected Dictionary<string, bool> voiceCommandList = new Dictionary<string, bool>();

        public CompSetting(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The component has a single element, which is also its current element.
            Elements = new Element[1] { new SettingLauncherElement(this) };
            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CompSettingList(instanceId));

            // This callback is removed only in the finalizer, not in OnExit.
            Vconf.NotifyKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback, IntPtr.Zero);
        }

#pragma warning restore CA1122

        ~CompSetting()
        {
            Vconf.IgnoreKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
        }

        /// <summary>
        /// Whatever value the key now has, the children are reloaded; the node is decoded only for
        /// logging.
        /// </summary>
        private void MaintenanceModeChangedCallback(IntPtr node, IntPtr userData)
        {
            var keynode = global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var key = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(keynode.keyname);
            var value = keynode.intValue;
            FSLogger.InfoC("MaintenanceModeVconf Changed :: Key: %s1, Value: %d1", value, key);

            ReloadChild();
        }


        /// <summary>
        /// Reverses the subscriptions made in SetEventHandlers. The maintenance-mode callback is
        /// not among them.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            BPIFactory.GetInstance().UnregisterEvent(this);
            Singleton<CompSettingEnableChecker>.GetInstance().SettingsServiceReadyDoneEvent -= OnSettingsServiceReadyDoneEvent;

            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CONFIG_STR_QS_MENU, this);
            Vconf.IgnoreKeyChanged(QuickSettingForceUpdateRequest, OnForceUpdateVconfCallback);

            Singleton<Vdb>.GetInstance().UnregisterListener(CompSettingMobileManager.VDB_MOBILEONSELECTED, this);
            Singleton<Vdb>.GetInstance().UnregisterListener(VDB_CompSettingOnShow, this);
            Singleton<CompSettingContextAwareManager>.GetInstance().FinalizeService();

            CompSettingCommon.Dispose();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSetting(parent, instanceId);
        }

        /// <summary>
        /// Inside the settings process the caller's syncCount is used; in any other package 2 is
        /// forced. SetEventHandlers runs after every call.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            if (DB.PACKAGE_NAME == CompSettingCommon.PROCESS_NAME)
            {
                base.Run(syncCount);
            }
            else
            {
                base.Run(2);
            }

            SetEventHandlers();
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
        }

        public override string ContentInfo()
        {
            return "org.tizen.menu";
        }

        public override string ContentType()
        {
            return "settings";
        }

        public override string VoiceName()
        {
            return ResourceSettingLauncher.VoiceName();
        }

        /// <summary>
        /// The hold-press command follows GUI visibility in every process. Outside the settings
        /// process, this event also drives ShowState and the focus commands, which otherwise follow
        /// only OnChildEvent.
        /// </summary>
        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.InfoC("[Event Received] %s1", FSLogger.GetEnumName(e));

            switch (e)
            {
                case BPIEvent.EVENT_GUI_SHOW:
                    VoiceShowCommand(true);

                    if (DB.PACKAGE_NAME != CompSettingCommon.PROCESS_NAME)
                    {
                        CompSettingCommon.ShowState = true;
                        RegisterFocusVoiceCommand();
                    }

                    Vconf.SetInt(MultiRoomOnDemand, 1);
                    break;
                case BPIEvent.EVENT_GUI_HIDE:
                    FSLogger.DebugC("GUI Hide");

                    VoiceShowCommand(false);

                    if (DB.PACKAGE_NAME != CompSettingCommon.PROCESS_NAME)
                    {
                        CompSettingCommon.ShowState = false;
                        UnregisterFocusVoiceCommand();
                    }

                    Vconf.SetInt(MultiRoomOnDemand, 0);
                    break;
            }
        }

        /// <summary>
        /// The voice list must be filled before RegisterFocusVoiceCommand runs, because
        /// SetToastVoiceCommand iterates it. A second call throws inside InitializeVoiceCommand.
        /// </summary>
        private void SetEventHandlers()
        {
            InitializeVoiceCommand();

            // If focus is already on a setting entity, the commands are registered now instead of
            // waiting for a show event.
            Component focusedCompSetting = BPIFactory.GetInstance().FocusedEntity() as Component;
            if (focusedCompSetting != null && focusedCompSetting.ID.Contains(CLASS_ID))
            {
                FSLogger.DebugC("Current focused compent is setting register voice command: %s1", focusedCompSetting.ID);
                RegisterFocusVoiceCommand();
            }

            BPIFactory.GetInstance().RegisterEvent(this);

            // The handler is attached only while the service is not yet ready. If it is already
            // ready, UpdateEnableStatus is not triggered from here.
            if (!Singleton<CompSettingEnableChecker>.GetInstance().IsReady())
            {
                Singleton<CompSettingEnableChecker>.GetInstance().WaitSettingServiceReady();
                Singleton<CompSettingEnableChecker>.GetInstance().SettingsServiceReadyDoneEvent += OnSettingsServiceReadyDoneEvent;
            }

            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.CONFIG_STR_QS_MENU, this);
            Vconf.NotifyKeyChanged(QuickSettingForceUpdateRequest, OnForceUpdateVconfCallback);
            Singleton<Vdb>.GetInstance().RegisterListener(CompSettingMobileManager.VDB_MOBILEONSELECTED, this);
            Singleton<Vdb>.GetInstance().RegisterListener(VDB_CompSettingOnShow, this);

            Singleton<CompSettingContextAwareManager>.GetInstance().Init();
        }

        public void OnChangeValue(Vdb.StringKey key, string value)
        {
        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        /// <summary>
        /// Only the mobile-selected key and the show key are acted on; any other key is ignored.
        /// </summary>
        public void OnChangeValue(string key, object value)
        {
            if (key == CompSettingMobileManager.VDB_MOBILEONSELECTED)
            {
                string data = value as string;
                if (data != null && string.Equals(data, "true"))
                {
                    // The key is reset to "false" before acting, so each "true" write is handled
                    // once.
                    Singleton<Vdb>.GetInstance().SetCustomKey(CompSettingMobileManager.VDB_MOBILEONSELECTED, "false");

                    CompSettingMobileManager.GetInstance().RestartMobileSelectTimer();
                }
            }
            else if (key == VDB_CompSettingOnShow)
            {
                // A false value does nothing here. Cancelling happens in
                // UnregisterFocusVoiceCommand.
                if (value is bool && (bool)value == true)
                {
                    RestartUpdateTimer();
                }
            }
        }

        // called after minimum duration of Setting_Show
        public bool OnTimer()
        {
            FSLogger.DebugC("OnTimer");

            // Builds the update queue from the setting layer's children and starts a fresh
            // UpdateByShowTimer. Every path, including an exception, returns false.
            try
            {
                var settingLayer = Child(CompSettingLayer.CLASS_ID);
                if (settingLayer == null)
                {
                    FSLogger.ErrorC("settingLayer is null");
                    return false;
                }

                if (settingLayer.ChildAll() == null)
                {
                    FSLogger.ErrorC("settingLayer child is null");
                    return false;
                }

                // The children are copied so the loop iterates a snapshot of the list.
                List<Component> containerList = new List<Component>(settingLayer.ChildAll());
                foreach (var child in containerList)
                {
                    FSLogger.DebugC("ID: %s1", child.ID);

                    // A child that is not an accelerator is shown at once instead of being queued.
                    var settingAccelerator = child as CompSettingAcceleratorBase;
                    if (settingAccelerator == null)
                    {
                        FSLogger.ErrorC("settingAccelerator is null");
                        child?.OnShow();
                        continue;
                    }

                    FSLogger.DebugC("Setting Accelerator ID: %s1", settingAccelerator.ID);
                    // Entries are appended to whatever is already queued. RestartUpdateTimer
                    // clears the queue before its timer starts.
                    updateByShowList.Add(settingAccelerator);
                }

                // An existing pass is destroyed first, so only one UpdateByShowTimer runs at a
                // time.
                if (updateByShowTimer != null)
                {
                    updateByShowTimer.Destroy();
                    updateByShowTimer = null;
                }

                updateByShowTimer = new UpdateByShowTimer(this);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Returns true after updating one queued accelerator, and false once the queue is empty.
        /// </summary>
        public bool UpdateByTimer()
        {
            string currentFocusedID = FocusedEntity()?.ID;
            FSLogger.DebugC("UpdateByTimer focused ID: %s1", currentFocusedID);

            // When the focused ID is null, both comparisons are null == false, which is false, so
            // the queue is kept. For example, focus on "s/hotel.setting/a" fails the first
            // Contains but passes the second, so the queue is not cleared.
            if (currentFocusedID?.Contains(CompSetting.CLASS_ID) == false
             && currentFocusedID?.Contains(CompSetting.COMP_SETTING_HOTEL_CLASS_ID) == false)
            {
                FSLogger.ErrorC("Current Focused Entity is not setting related entity stop update");
                updateByShowList?.Clear();
            }

            // Once the queue is empty, a forced pass is ended by clearing ForceEnableUpdate and
            // resetting the vconf key to 0, and the timer is destroyed.
            if (updateByShowList == null || updateByShowList.Count < 1)
            {
                if (updateByShowTimer != null)
                {
                    Vconf.GetInt(QuickSettingForceUpdateRequest, out int data);
                    if (data == 1)
                    {
                        FSLogger.DebugC("All update finished. Set vconf to 0");
                        CompSettingCommon.ForceEnableUpdate = false;
                        Vconf.SetInt(QuickSettingForceUpdateRequest, 0);
                    }
                    updateByShowTimer.Destroy();
                    updateByShowTimer = null;
                }

                return false;
            }

            FSLogger.DebugC("updateByShowList[0].ID = %s1", updateByShowList[0].ID);

            // The front item is updated and then removed, so each accelerator is updated once per
            // pass.
            updateByShowList[0].UpdateByOnShow();
            updateByShowList.RemoveAt(0);

            return true;
        }

        /// <summary>
        /// Starts its 100 ms timer as soon as it is constructed and hands every tick to
        /// UpdateByTimer.
        /// </summary>
        private class UpdateByShowTimer : ITimer
        {
            public const int UPDATE_INTERVAL = 100;

            private IUpdateByTimer updateByTimer = null;
            private CSTimer timer = null;

            public UpdateByShowTimer(IUpdateByTimer updateByTimer)
            {
                this.updateByTimer = updateByTimer;
                FSLogger.InfoC("Starting channel update timer Inverval: %d1", UPDATE_INTERVAL);

                this.timer = BPIFactory.GetInstance().GetLibrary().GetTimer(UPDATE_INTERVAL);
                this.timer.SetHandler(this);
                this.timer.Start();
            }

            ~UpdateByShowTimer()
            {
                FSLogger.InfoC("Stop channel update timer");
            }

            /// <summary>
            /// Stops the underlying timer and drops the reference, so later calls do nothing.
            /// </summary>
            public void Destroy()
            {
                FSLogger.DebugC("");
                timer?.Stop(true);
                timer = null;
            }

            public bool OnTimer()
            {
                return this.updateByTimer.UpdateByTimer();
            }
        }

        /// <summary>
        /// Registers or unregisters the hold-press command on the first visible direct child only;
        /// the break ends the loop. The flag changes only when a visible child exists, so a call
        /// that finds none is retried on the next call.
        /// </summary>
        private void VoiceShowCommand(bool register)
        {
            FSLogger.DebugC("%s1, flagShowVocieCommandRegister: %s2", register ? "T" : "F", flagShowVocieCommandRegister ? "T" : "F");

            if (register == flagShowVocieCommandRegister)
            {
                return;
            }

            List<Component> componentList = ChildAll();

            if (componentList == null || componentList.Count == 0)
            {
                FSLogger.InfoC("Child does not exist");
                return;
            }

            foreach (Component comp in componentList)
            {
                if (comp.Visible == false)
                {
                    continue;
                }
                FSLogger.DebugC("comp ID: %s1", comp.ID);
                flagShowVocieCommandRegister = register;

                string voiceId = ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingHoldPress);

                if (register)
                {
                    Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(voiceId, VCAction.ScreenRegionControl, comp, true);
                }
                else
                {
                    Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(voiceId, VCAction.ScreenRegionControl, comp, true);
                }
                break;
            }
        }

        /// <summary>
        /// Registration happens only on a change of state, with component commands first and toast
        /// commands second.
        /// </summary>
        private void RegisterFocusVoiceCommand()
        {
            if (flagFocusVocieCommandRegister)
            {
                return;
            }

            FSLogger.DebugC("RegisterFocusVoiceCommand");
            flagFocusVocieCommandRegister = true;

            SetCompVoiceCommand(true);
            SetToastVoiceCommand(true);
        }

        /// <summary>
        /// Also stops the pending delay timer and empties the queue. A running UpdateByShowTimer
        /// then finds an empty list on its next tick and destroys itself.
        /// </summary>
        private void UnregisterFocusVoiceCommand()
        {
            if (!flagFocusVocieCommandRegister)
            {
                return;
            }

            FSLogger.DebugC("UnregisterFocusVoiceCommand");

            updateTimer?.Stop(true);
            updateByShowList.Clear();

            flagFocusVocieCommandRegister = false;

            SetCompVoiceCommand(false);
            SetToastVoiceCommand(false);
        }

        /// <summary>
        /// Posts UpdateEnableStatus with false as its userdata at high priority.
        /// </summary>
        private void OnSettingsServiceReadyDoneEvent()
        {
            FSEventManager.Send(UpdateEnableStatus, new FSEventManager.Object(false), priority: FSEventManager.Priority.High);
        }

        private void UpdateEnableStatus(FSEventManager.Object obj)
        {
            Component settingLayer = Child(CompSettingLayer.CLASS_ID);
            if (settingLayer == null)
            {
                FSLogger.ErrorC("settingLayer is null");
                return;
            }
            List<Component> containerList = settingLayer.ChildAll();
            if (containerList == null)
            {
                FSLogger.ErrorC("settingLayer child is null");
                return;
            }

            bool force = (bool)obj.userdata;

            // Each accelerator's UpdateEnable is posted as its own high-priority event. For a
            // non-accelerator child the posted action does nothing.
            foreach (Component child in containerList)
            {
                CompSettingAcceleratorBase settingAcceleratorBase = child as CompSettingAcceleratorBase;
                FSEventManager.Send(
                    (FSEventManager.Object o) => {
                        FSLogger.DebugC("  --> %s1", settingAcceleratorBase?.ID);
                        settingAcceleratorBase?.UpdateEnable();
                    },
                    priority: FSEventManager.Priority.High
                );
            }
        }

        /// <summary>
        /// Only show and hide of the setting layer are handled; events from other children are just
        /// logged.
        /// </summary>
        public override void OnChildEvent(ChildEvent type, Component comp)
        {
            FSLogger.ErrorC("%s1, %s2", FSLogger.GetEnumName(type), comp.ID);
            if (comp.ID.Equals(CompSettingLayer.CLASS_ID))
            {
                if (type == ChildEvent.Show)
                {
                    Singleton<Vdb>.GetInstance().SetCustomKey(VDB_CompSettingOnShow, true);
                    CompSettingCommon.ShowState = true;
                    RegisterFocusVoiceCommand();
                }
                else if (type == ChildEvent.Hide)
                {
                    Singleton<Vdb>.GetInstance().SetCustomKey(VDB_CompSettingOnShow, false);
                    CompSettingCommon.ShowState = false;
                    UnregisterFocusVoiceCommand();
                }
            }
        }

        /// <summary>
        /// A change to the quick-setting menu config clears the cached UI JSON.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            switch (key)
            {
                case FSConfigAdapter.StrKey.CONFIG_STR_QS_MENU:
                    CompSettingCommon.ClearUIJsonCache();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A write of 1 starts a forced pass, but only in the settings process and only when no
        /// pass is already running.
        /// </summary>
        private void OnForceUpdateVconfCallback(IntPtr node, IntPtr userData)
        {
            FSLogger.DebugC("OnForceUpdateVconfCallback");
            var keynode = global::System.Runtime.InteropServices.Marshal.PtrToStructure<VconfKeyNode>(node);
            var key = global::System.Runtime.InteropServices.Marshal.PtrToStringAnsi(keynode.keyname);
            var value = keynode.intValue;
            FSLogger.InfoC("ForceUpdateVconf Changed, Key: %s1, Value: %d1, timerInProgress: %s2", value, key, updateByShowTimer != null ? "T" : "F");

            if (value == 1 && DB.PACKAGE_NAME == CompSettingCommon.PROCESS_NAME && updateByShowTimer == null)
            {
                CompSettingCommon.ForceEnableUpdate = true;

                OnTimer();
            }
        }

        /// <summary>
        /// Each call cancels the pending delay and the queue, then starts the 500 ms wait again, so
        /// repeated shows restart the wait instead of stacking passes.
        /// </summary>
        private void RestartUpdateTimer()
        {
            FSLogger.DebugC("RestartUpdateTimer");

            if (updateTimer == null)
            {
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
                updateTimer.SetHandler(this);
            }

            updateTimer.Stop(true);
            updateByShowList.Clear();
            updateTimer.Start("RestartUpdateTimer");
        }

    }
}
