namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// A registered view plug-in page: its allocator, its version and the package it was loaded from.
    /// </summary>
    public class ViewPluginAgent
    {
        public string packageId;

        public ViewPluginAgent(DelegateFork function, int version)
        {
            Function = function;
            Version = version;
        }

        public DelegateFork Function { get; }

        public int Version { get; }
    }
}
