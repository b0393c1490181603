namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// The ATSC 3.0 flag of a service's data (<c>ServiceDataTag.FLAG_ATSC3</c>). No file gives the TV service's numbers
    /// for it; a flag here is 0 (off) or 1 (on).
    /// </summary>
    internal enum FlagATSC3_0
    {
        FALSE = 0,
        TRUE = 1,
    }
}
