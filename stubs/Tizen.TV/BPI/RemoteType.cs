// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): the remote control last used.
namespace Tizen.TV.Service.CoBA.BPI
{
    public enum RemoteType
    {
        NONE,
        Main,
        Normal,
        Smart,
        Touch,
        Pointer,
        ENTER,
        ArbitraryRemote,
        IR,
        IrNative,
        IrHaier,
        BT,
        MBR,
        RcuNormal,
        RcuMotion,
        SmartConnectMotion,
    }
}
