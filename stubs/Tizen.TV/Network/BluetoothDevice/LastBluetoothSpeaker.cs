// Stand-in for the TV's Bluetooth audio client (Tizen.TV.Network.BluetoothDevice.LastBluetoothSpeaker): a last-connected speaker.
namespace Tizen.TV.Network.BluetoothDevice
{
    public class LastBluetoothSpeaker
    {
        public SpeakerInfo Info { get; set; }
    }
}
