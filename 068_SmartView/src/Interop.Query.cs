internal static partial class Interop
{
    /// <summary>
    /// The mDNS query layer that <see cref="SmartView.MDNSSearchProvider"/> hears from. No file names its native
    /// functions.
    /// </summary>
    internal static class Query
    {
        /// <summary>
        /// Called with each service URI that mDNS discovers.
        /// </summary>
        internal delegate void CallbackDiscoveryValues(string discoveryValues);
    }
}
