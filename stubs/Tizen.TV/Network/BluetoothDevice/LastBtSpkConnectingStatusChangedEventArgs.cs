// Stand-in for the TV's Bluetooth audio client (Tizen.TV.Network.BluetoothDevice.LastBtSpkConnectingStatusChangedEventArgs): the last speaker's new connection state.
namespace Tizen.TV.Network.BluetoothDevice
{
    public class LastBtSpkConnectingStatusChangedEventArgs : global::System.EventArgs
    {
        public ConnectingStatus Status { get; set; }
    }
}
