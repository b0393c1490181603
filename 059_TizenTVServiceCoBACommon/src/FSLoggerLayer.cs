namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The layers a formatted (*C) log call names in its number slots. No file gives them a printed form: each
    /// is the empty slot, which prints nothing.
    /// </summary>
    public static class FSLoggerLayer
    {
        public const long Controller = FSLogAttr.LOG_ATTR_TODO;
        public const long Manager = FSLogAttr.LOG_ATTR_TODO;
        public const long Model = FSLogAttr.LOG_ATTR_TODO;
        public const long View = FSLogAttr.LOG_ATTR_TODO;
        public const long Device = FSLogAttr.LOG_ATTR_TODO;
    }
}
