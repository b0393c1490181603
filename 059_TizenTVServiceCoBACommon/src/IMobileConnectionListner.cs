namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>Told of a message a mobile sent on a channel.</summary>
    public interface IMobileConnectionListner
    {
        void OnMobileConnectionEvent(MobileConnectionType connectionType, string channelName, string data);
    }
}
