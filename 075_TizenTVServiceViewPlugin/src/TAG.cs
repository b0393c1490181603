namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>The log tags of the home's tiles.</summary>
    internal static class TAG
    {
        public const string VIEW_BASE = "VIEW_BASE";
    }
}
