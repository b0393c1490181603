namespace VirtualRemoteControl.Core.Shared
{
    /// <summary>
    /// IR is the first value and so the default.
    /// </summary>
    public enum RemoteControlType
    {
        IR,
        Bluetooth
    };
}
