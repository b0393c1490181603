/*
 * An accelerator element that builds both its menu and its UI JSON from the SoundOutputElementData
 * given at construction. Each Update rebuilds the menu according to the sound output type. It then
 * passes the generated UI type, subtitle, loading flag and dim state to ResourceSoundOutput.Data
 * and stores the result in UIJson. The parameterless Update also calls base.Update, while
 * Update(bool) only refreshes the menu and JSON. UpdateEnable just records the dim state, which is
 * applied on the next Update.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using MessageBox = Tizen.TV.Service.CoBA.BPI.MessageBox;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class SoundOutputElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// The CCFlags config value that makes a multiroom link entry show as loading.
        /// </summary>
        private static readonly int MULTI_ROOM_SPEAKER_LOADING = 2;
        private SoundOutputElementCommon.SoundOutputElementData soundOutputElementData;
        /// <summary>
        /// Starts false, so the element is not dimmed; UpdateEnable sets it to the inverse of its
        /// argument.
        /// </summary>
        private bool flagDim = false;

        public SoundOutputElement(Component parent, SoundOutputElementCommon.SoundOutputElementData data) : base(parent)
        {
            soundOutputElementData = data;
        }

        public override void Update()
        {
            // The menu is rebuilt before the JSON, so both reflect the same data when base.Update
            // runs.
            GenerateMenu();
            UIJson = UIData(soundOutputElementData, flagDim);
            base.Update();
        }

        /// <summary>
        /// Unlike the override, this takes the loading flag from the caller and does not call
        /// base.Update.
        /// </summary>
        public void Update(bool flagLoading)
        {
            GenerateMenu();
            UIJson = UIData(soundOutputElementData, flagDim, flagLoading);
        }

        public override void UpdateEnable(bool enable)
        {
            // Only stores the state; the UI JSON keeps its old dim value until Update is called
            // again.
            flagDim = !enable;
        }

        private string UIData(SoundOutputElementCommon.SoundOutputElementData soundOutputElementData, bool dim, bool flagLoading = false)
        {
            FSLogger.Debug("soundOutputType: " + FSLogger.GetEnumName(soundOutputElementData.soundOutputType));
            FSLogger.Debug("deviceName: " + soundOutputElementData.deviceName);
            FSLogger.Debug("modelName: " + soundOutputElementData.modelName);

            ResourceSoundOutput.InputData inputData = new ResourceSoundOutput.InputData();
            inputData.uiType = SoundOutputElementCommon.GenerateUiType(soundOutputElementData);
            inputData.subtitle = SoundOutputElementCommon.GenerateSubtile(soundOutputElementData);
            inputData.flagLoading = flagLoading;

            // For MultiroomLink the caller's loading flag is overridden by config: CCFlags 2 gives
            // true and any other value gives false, even after Update(true).
            if (soundOutputElementData.soundOutputType == SoundOutputElementCommon.SoundOutput.MultiroomLink)
            {
                int flagMultiRoom;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CCFlags, out flagMultiRoom);
                inputData.flagLoading = flagMultiRoom == MULTI_ROOM_SPEAKER_LOADING;
            }

            FSLogger.Debug("uiType: " + FSLogger.GetEnumName(inputData.uiType));
            FSLogger.Debug("subtitle: " + inputData.subtitle);
            FSLogger.Debug("flagLoading: " + (inputData.flagLoading ? "T" : "F"));

            return ResourceSoundOutput.Data(inputData, dim);
        }

        private void GenerateMenu()
        {
            // A new list on each call, so items from an earlier output type do not carry over.
            Menu = new List<MenuItem>();

            switch (soundOutputElementData.soundOutputType)
            {
                case SoundOutputElementCommon.SoundOutput.BluetoothHeadSet:
                    {
                        // A Bluetooth headset gets only a disconnect item that is bound to the
                        // current device name.
                        Menu.Add(new DisconnectMenuItem(this, soundOutputElementData.deviceName));
                        break;
                    }
                case SoundOutputElementCommon.SoundOutput.TvSpeaker:
                case SoundOutputElementCommon.SoundOutput.ExternalSpeaker:
                case SoundOutputElementCommon.SoundOutput.TvDualExternal:
                case SoundOutputElementCommon.SoundOutput.TVDualSoundFrame:
                    {
                        // Each of these four types gets a single Q-Symphony setup item.
                        Menu.Add(new SetupQSymphonyMenuItem(this));
                        break;
                    }
                default:
                    {
                        // Every other type leaves Menu null rather than an empty list.
                        Menu = null;
                        break;
                    }
            }
        }
    }
}
