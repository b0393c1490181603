// Stand-in for the TV's Bluetooth audio client (Tizen.TV.Network.BluetoothDevice.SpeakerInfo): a speaker's name and icon type.
namespace Tizen.TV.Network.BluetoothDevice
{
    public class SpeakerInfo
    {
        public string Name { get; set; }
        public string IconType { get; set; }
    }
}
