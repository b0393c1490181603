namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The memory warning levels the CoBA memory level setting (FSConfigAdapter.IntKey._COBA_MEM_LEVEL) takes. No file
    /// gives their numbers: 0 is left for the normal level, which no caller names.
    /// </summary>
    public static class CPSStatus
    {
        public enum GCConfiguration
        {
            CPS_MEMORY_WARNING_LEVEL_LOW = 1,
            CPS_MEMORY_WARNING_LEVEL_CRITICAL = 2,
        }
    }
}
