namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>A registered plug-in class: its factory delegate, its version and the package it came from.</summary>
    public class ViewPluginAgent
    {
        public ViewPluginAgent(DelegateFork function, int version)
        {
            this.function = function;
            this.version = version;
        }

        public DelegateFork function;

        public int version;

        public string packageId;
    }
}
