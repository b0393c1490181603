// Stand-in for the TV's Bluetooth audio client (Tizen.TV.Network.BluetoothDevice.LastBtSpkInfoChangedEventArgs): a speaker's information changed (no member read).
namespace Tizen.TV.Network.BluetoothDevice
{
    public class LastBtSpkInfoChangedEventArgs : global::System.EventArgs
    {
    }
}
