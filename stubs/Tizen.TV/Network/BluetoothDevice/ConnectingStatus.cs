// Stand-in for the TV's Bluetooth audio client (Tizen.TV.Network.BluetoothDevice.ConnectingStatus): a speaker's connection state; no file gives the numbers: declared order.
namespace Tizen.TV.Network.BluetoothDevice
{
    public enum ConnectingStatus
    {
        NotConnected,
    }
}
