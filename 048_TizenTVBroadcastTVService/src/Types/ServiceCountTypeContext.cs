namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The kinds of service count a CriteriaHelper fetches (033 combines them as a bit mask). No file gives their
    /// numbers: declared in the order the callers name them.
    /// </summary>
    public enum ServiceCountTypeContext
    {
        SERVICE_COUNT_TYPE_SCAN,
        SERVICE_COUNT_TYPE_INITIAL,
    }
}
