/*
 * A settings menu entry for disconnecting a Bluetooth sound device. Selecting it reports the
 * selection to KPIManager and opens a confirmation box. Choosing the disconnect button calls
 * BluetoothAudio.DisconnectLastBluetoothSpeakers, and the true/false outcome is posted through
 * FSEventManager to ShowResultMessageBox. That method shows a box with a single OK button and a
 * success or failure text. The device name given at construction is formatted into the
 * confirmation and success texts.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Network.BluetoothDevice;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using BPI = Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class DisconnectMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// Passed to string.Format with the confirmation and success resource texts, so it fills
        /// any format item those texts contain.
        /// </summary>
        private string deviceName;
        /// <summary>
        /// Sent to KPIManager.SendMenuSelect together with this item each time the entry is
        /// selected.
        /// </summary>
        private Element parent;

        public DisconnectMenuItem(Element parent, string deviceName) : base()
        {
            this.parent = parent;

            ID = "Disconnect";
            this.deviceName = deviceName;
        }

        public override void Update()
        {
            Title = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_Disconnect);
        }

        public override string VoiceMenuCommandSid()
        {
            return "COM_TV_SID_DISCONNECT";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            KPIManager.SendMenuSelect(this, parent);

            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            string buttonLabelDisConnect = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_Disconnect);
            string buttonLabelCancel = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_Cancel);

            // Only the disconnect button carries a callback; the cancel button's handler is null,
            // so this class runs no code when cancel is chosen.
            List<BPI.MessageBox.Button> buttons = new List<BPI.MessageBox.Button>() {
                    new BPI.MessageBox.Button(buttonLabelDisConnect, OnDisConnectButtonSelected),
                    new BPI.MessageBox.Button(buttonLabelCancel, null)
            };

            string content = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_DisconnectContents);

            // A missing or empty resource text is replaced by a fixed fallback and is not
            // formatted, so string.Format is not called with a null format string.
            if (string.IsNullOrEmpty(content))
            {
                FSLogger.Error("DisconnectContents does not exist");
                content = "DisconnectContents Does Not Exist";
            }
            else
            {
                content = string.Format(content, deviceName);
            }

            BPI.MessageBox messageBox = new BPI.MessageBox(null, content, buttons, 1, DimType.NO_DIMTYPE_WINDOW);
            messageBox.Show();
        }

        private void OnDisConnectButtonSelected()
        {
            bool result = DisconnectDevice();
            FSLogger.Debug("OnDisConnectButtonSelected result: " + (result ? "T" : "F"));
            // The result is boxed as element 0 of an object array, and ShowResultMessageBox reads
            // it back from that position, so the two must keep this layout in step.
            FSEventManager.Send(ShowResultMessageBox, new FSEventManager.Object(this, new object[] { result }));
        }

        private bool DisconnectDevice()
        {
            FSLogger.Debug("DisconnectDevice");
            // Stays false unless the disconnect call returns without throwing; exceptions are
            // logged and swallowed, so the user sees the failure message instead of a crash.
            bool result = false;

            try
            {
                BluetoothAudio bluetoothSpeaker = new BluetoothAudio();
                bluetoothSpeaker.DisconnectLastBluetoothSpeakers();
                result = true;
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }

            return result;
        }

        private void ShowResultMessageBox(FSEventManager.Object obj)
        {
            // Assumes param is an object[] whose first element is a bool, as built in
            // OnDisConnectButtonSelected; any other shape makes this cast throw.
            bool result = (bool)(((object[])obj.param)[0]);
            FSLogger.Debug("Result: " + (result ? "T" : "F"));

            string buttonLabelOk = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_Ok);
            List<BPI.MessageBox.Button> buttons = new List<BPI.MessageBox.Button>() {
                new BPI.MessageBox.Button(buttonLabelOk, null),
            };

            BPI.MessageBox messageBox = new BPI.MessageBox(null, ContentsText(result), buttons, 0, DimType.NO_DIMTYPE_WINDOW);
            messageBox.Show();
        }

        /// <summary>
        /// On success the text is formatted with deviceName; on failure it is returned as read,
        /// with no formatting.
        /// </summary>
        private string ContentsText(bool result)
        {
            string text = "";

            if (result)
            {
                text = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_DisconnectSuccessMsg);
                return string.Format(text, deviceName);
            }
            else
            {
                text = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.QS_SoundOutput_DisconnectFailMsg);
                return text;
            }
        }
    }
}
