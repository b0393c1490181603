namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>Makes a view plug-in of one class for a parent and an instance id.</summary>
    public delegate ViewPluginBase DelegateFork(ViewPluginBase parent, string instanceId);
}
