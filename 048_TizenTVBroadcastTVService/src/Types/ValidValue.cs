namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>The answer of a service query whose result is valid (1; 0 is invalid, -1 a failed call).</summary>
    public enum ValidValue
    {
        OK = 1,
    }
}
