namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// A view plug-in's allocator, registered by class id: makes a plug-in under its parent with its instance id.
    /// </summary>
    public delegate ViewPluginBase DelegateFork(ViewPluginBase parent, string instanceId);
}
