namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Attributes a formatted (*C) log call passes in its number slots; LOG_ATTR_TODO is the empty slot, which
    /// prints nothing.
    /// </summary>
    public static class FSLogAttr
    {
        public const long LOG_ATTR_TODO = 9999999;
    }
}
