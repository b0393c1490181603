/*
 * Sound-mode entry in the settings menu, created by SoundModeElement. UpdateEnable recomputes
 * Enable in two steps: first an enable-checker entry chosen by whether the route is in sound-bar
 * mode, then, outside sound-bar mode, the AVOC sound mode, which can only turn it off. The method
 * reports whether Enable changed. OnSelected first lets SoundModeCommon.ShowDisableInfomation show
 * a message for a disabled item. Otherwise it launches either a separate app with a boost
 * parameter when in sound-bar mode, or the settings app's equalizer page.
 */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    using global::System.Collections.Generic;
    using Tizen.TV.Multimedia;
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;
    using Tizen.TV.Service.CoBA.Core.Util;

    /// <summary>
    /// The Sound Mode menu item.
    /// </summary>
    public sealed class SoundModeMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// AI Sound ON flag.
        /// </summary>
        private bool aiStatus;

        /// <summary>
        /// Parent element.
        /// </summary>
        private Element parent;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoundModeMenuItem" /> class.
        /// </summary>
        /// <param name="parent">Parent element.</param>
        /// <param name="aiStatus">AI Sound ON flag.</param>
        public SoundModeMenuItem(Element parent, bool aiStatus)
        {
            FSLogger.DebugC($"aiStatus: %s1", aiStatus ? "T" : "F");
            this.ID = "SoundModeSetting";
            this.parent = parent;
            this.aiStatus = aiStatus;
            this.Enable = true;
            this.SelectLoadingTime = 20;
        }

        /// <summary>
        /// Update enable.(Video event notifytion receive is required.)
        /// </summary>
        /// <returns>flag updateDetailView. If true is returned, MenuItemListView.UpdateDetailList() is called.</returns>
        public bool UpdateEnable()
        {
            // Enable is saved before any change so the result can report whether it flipped.
            bool currentEnable = this.Enable;

            SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.BroadcastSpeaker;
            // The route starts as BroadcastSpeaker, so a query that leaves it unchanged is treated
            // as a non-sound-bar route.
            Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            if (SoundModeCommon.FlagSoundBarMode(speakerSelection))
            {
                // If FlagMenuEnable returns false, the lookup failed and Enable keeps its previous
                // value instead of being overwritten.
                if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(
                    CompSettingEnableChecker.EXTENAL_EQUALIZER, out bool tvEqulizerEnable))
                {
                    this.Enable = tvEqulizerEnable;
                }
            }
            else
            {
                // Outside sound-bar mode, the TV equalizer checker entry decides the base enable
                // state.
                if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(
                CompSettingEnableChecker.TV_EQUALIZER, out bool soundbarEqulizerEnable))
                {
                    this.Enable = soundbarEqulizerEnable;
                }
            }

            // This step must run after the checker result is applied: it only runs on an enabled
            // item and can only clear Enable, never set it.
            this.UpdateEnableBySoundMode(speakerSelection);
            
            FSLogger.DebugC($"previousEnable: %s1, currentEnable: %s2", currentEnable ? "T" : "F", this.Enable ? "T" : "F");

            // Returns true only on a change, for example when Enable goes from true to false
            // because the sound mode left Amp; true tells the caller to refresh the detail list.
            if (this.Enable == currentEnable)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update Enable with SountMode
        /// </summary>
        /// <param name="speakerSelection">Speaker selection</param>
        private void UpdateEnableBySoundMode(SoundTvOutputRoute speakerSelection)
        {
            // A disabled item is already disabled, so the native sound-mode query is skipped.
            if (this.Enable == false)
            {
                return;
            }

            // In sound-bar mode the TV's own sound mode does not affect the item, so the check
            // applies only to non-sound-bar routes.
            if (!SoundModeCommon.FlagSoundBarMode(speakerSelection))
            {
                using (var deadlockChecker = new CheckDeadlock(nameof(global::Tizen.TV.System.Avoc.Avocd.AvocGetSoundMode)))
                {
                    var ret = global::Tizen.TV.System.Avoc.Avocd.AvocGetSoundMode(out var soundMode);
                    if (ret == global::Tizen.TV.System.Avoc.LibavocEnum.AvocError.AVOC_ERROR_NONE)
                    {
                        // As in ShowDisableInfomation, only Amp keeps the item enabled, and a
                        // failed query leaves Enable unchanged.
                        if (soundMode != global::Tizen.TV.System.Avoc.LibavocEnum.AvocAudioSoundModee.AvocAudioSoundModeAmp)
                        {
                            this.Enable = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update menu title, value, accelerator text, visibility.
        /// </summary>
        public override void Update()
        {
            this.Title = ResourceSoundMode.Text(ResourceSoundMode.TextType.SetupSoundMode);

            return;
        }

        /// <summary>
        /// Get voice menu command SID
        /// </summary>
        /// <returns> command SID as string</returns>
        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_EQUALIZER_SETUP";
        }

        /// <summary>
        /// Launch equalizer UI.
        /// </summary>
        public override void OnSelected()
        {
            // The selection is reported to KPI before the enable check, so it is logged even for a
            // disabled item.
            base.OnSelected();
            KPIManager.SendMenuSelect(this, this.parent);

            // With the game flag left at false, this returns false only when Enable is true, which
            // allows the launch to continue.
            if (SoundModeCommon.ShowDisableInfomation(this.Enable))
            {
                return;
            }

            SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.BroadcastSpeaker;
            Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            // The route is read again here rather than reused from UpdateEnable, so the launch
            // target follows the route at selection time.
            if (SoundModeCommon.FlagSoundBarMode(speakerSelection))
            {
                Dictionary<string, string> param = new Dictionary<string, string>
                {
                    { "__K_EX_FORCE_BOOST", "enable" }
                };
                // The shared return parameters are added to the same dictionary by reference
                // before the launch.
                CompSettingCommon.AddLaunchReturnParam(ref param);
                AppLauncher.LaunchApp("org.tizen.ug-load", param, false);
            }
            else
            {
                CompSettingCommon.LaunchSettingApp("equalizer", CompSettingCommon.RelocateType.Below, false);
            }
        }
    }
}
