// Stand-in for the TV's Bluetooth audio client (Tizen.TV.Network.BluetoothDevice.BluetoothAudio): no Bluetooth speaker was ever connected here, so the last-connected list is empty, connecting and disconnecting find nothing and no change is raised.
using global::System.Collections.Generic;

namespace Tizen.TV.Network.BluetoothDevice
{
    public class BluetoothAudio
    {
        public event global::System.EventHandler<LastBtSpkConnectingStatusChangedEventArgs> LastBluetoothSpeakerConnectingStatusChangedEventHandler;
        public event global::System.EventHandler<LastBtSpkInfoChangedEventArgs> LastBluetoothSpeakerInfoChangedEventHandler;
        public event global::System.EventHandler<BtSpkInfoChangedEventArgs> BluetoothSpeakerInfoChangedEventHandler;

        public List<LastBluetoothSpeaker> GetLastConnectedSpeakerInfo()
        {
            return new List<LastBluetoothSpeaker>();
        }

        public void ConnectLastBluetoothSpeakers(bool showPopup)
        {
            Tizen.Log.Info("BluetoothAudio", "ConnectLastBluetoothSpeakers: no last-connected speaker");
        }

        public void DisconnectLastBluetoothSpeakers()
        {
            Tizen.Log.Info("BluetoothAudio", "DisconnectLastBluetoothSpeakers: no speaker connected");
        }
    }
}
