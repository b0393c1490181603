namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The broadcast service's result of a call: 0 is success (the bridges answer 0, and -1 for a call they fail).
    /// </summary>
    public enum Tv_Result
    {
        TV_SUCCESS = 0,
    }
}
