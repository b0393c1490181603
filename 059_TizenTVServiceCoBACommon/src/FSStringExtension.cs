namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// "text {0}".Translate(values): the text with its places filled in (string.Format).
    /// </summary>
    public static class FSStringExtension
    {
        public static string Translate(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
