namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// An enum value as the log shows it (FSLogger.GetEnumName).
    /// </summary>
    public static class FSEnumExtension
    {
        public static string ToDebugString(this global::System.Enum value)
        {
            return FSLogger.GetEnumName(value);
        }
    }
}
