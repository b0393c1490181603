/*
 * Registers and unregisters the voice commands of the setting component. InitializeVoiceCommand
 * fills voiceCommandList with voice ids, each paired with a flag. SetToastVoiceCommand turns every
 * entry of that list into a ToastException action that carries the toast-message id.
 * SetCompVoiceCommand walks the visible children of the setting-layer child and attaches each
 * accelerator's select command and menu commands to it. Both Set methods take one bool that
 * chooses between registering and unregistering, so a single pass with false mirrors the pass made
 * with true.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public partial class CompSetting
    {
        /// <summary>
        /// Must run only once per instance, because Dictionary.Add throws on a key that is already
        /// present; for the same reason, every GetVoiceId result below must be distinct.
        /// </summary>
        private void InitializeVoiceCommand()
        {
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingCommand), false); // setting command
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingMobileCommand), false); // mobile setting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingLanguageCommand), false); // multilingual setting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingTimeCommand), false); // set time
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingIrCommand), false); // ir code setting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingGameCommand), false); // game setting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingUpdateCommand), false); // update setting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingAccessibilityCommand), false); // accessibility setting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingHotelCommand), false); // hotel settting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingOneConnectLiteCommand), false); // oneconnect setting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingDemoCommand), false); // demo setting
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.SettingGeneralCommnad), false); // instant command
            // This is the only entry whose flag is true; SetToastVoiceCommand passes the flag
            // unchanged as the last argument to VoiceManager.
            voiceCommandList.Add(ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.QuickSetting), true); // show for voice command
        }

        /// <summary>
        /// The setting layer must already be a child, or nothing is registered. Each visible
        /// accelerator gets one CompSelect command, plus one FocusedCompSelectMenu command for each
        /// string in its menu list.
        /// </summary>
        private void SetCompVoiceCommand(bool flagRegister)
        {
            Component settingLayer = Child(CompSettingLayer.CLASS_ID);
            if (settingLayer == null)
            {
                FSLogger.ErrorC("settingLayer is null");
                return;
            }

            else if (settingLayer.ChildAll() == null)
            {
                FSLogger.ErrorC("settingLayer child is null");
                return;
            }

            foreach (Component comp in settingLayer.ChildAll())
            {
                // Hidden children are skipped in both directions, so the result depends on
                // visibility at the moment of each call.
                if (comp.Visible == false)
                {
                    continue;
                }
                // For a child that is not a CompSettingAcceleratorBase, both values are null. The
                // menu loop is then skipped, but the select call is still made with a null
                // command.
                string voiceSelectCmd = (comp as CompSettingAcceleratorBase)?.VoiceSelectCommandSid();
                // The flag is passed to the accelerator, so the list it returns for unregistering
                // may differ from the one it returned for registering.
                List<string> menuVoiceCommands = (comp as CompSettingAcceleratorBase)?.VoiceMenuCommandSid(flagRegister);

                if (flagRegister)
                {
                    Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(voiceSelectCmd, VCAction.CompSelect, comp);
                    if (menuVoiceCommands != null)
                    {
                        foreach (string command in menuVoiceCommands)
                        {
                            Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(command, VCAction.FocusedCompSelectMenu, comp);
                        }
                    }
                }
                else
                {
                    Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(voiceSelectCmd, VCAction.CompSelect, comp);
                    if (menuVoiceCommands != null)
                    {
                        foreach (string command in menuVoiceCommands)
                        {
                            Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(command, VCAction.FocusedCompSelectMenu, comp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The toast-message id is fetched once and shared by every entry.
        /// </summary>
        private void SetToastVoiceCommand(bool flagRegister)
        {
            string data = ResourceSettingLayer.GetVoiceId(ResourceSettingLayer.VoiceId.ToastMessage);
            foreach (var voice in voiceCommandList)
            {
                if (flagRegister)
                {
                    Singleton<VoiceManager>.GetInstance().RegisterVoiceCommand(voice.Key, VCAction.ToastException, data, voice.Value);
                }
                else
                {
                    Singleton<VoiceManager>.GetInstance().UnregisterVoiceCommand(voice.Key, VCAction.ToastException, data, voice.Value);
                }
            }
        }
    }
}
