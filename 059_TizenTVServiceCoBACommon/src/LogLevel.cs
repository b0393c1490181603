namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The levels of FSLogger's events: debug, info, warning, error, a time check and an exception dump.
    /// </summary>
    public enum LogLevel
    {
        DBG,
        INF,
        WRN,
        ERR,
        CKT,
        EXCEPTION
    }
}
