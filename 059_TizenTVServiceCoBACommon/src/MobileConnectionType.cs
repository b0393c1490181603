namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>The ways a mobile reaches the TV: OCF, or the MSF channel of the TV's SmartView service.</summary>
    public enum MobileConnectionType
    {
        OCF,
        MSF
    }
}
