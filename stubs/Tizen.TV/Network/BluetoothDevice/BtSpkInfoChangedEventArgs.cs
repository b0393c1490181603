// Stand-in for the TV's Bluetooth audio client (Tizen.TV.Network.BluetoothDevice.BtSpkInfoChangedEventArgs): a speaker's information changed (no member read).
namespace Tizen.TV.Network.BluetoothDevice
{
    public class BtSpkInfoChangedEventArgs : global::System.EventArgs
    {
    }
}
