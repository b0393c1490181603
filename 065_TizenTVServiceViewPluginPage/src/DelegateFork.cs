namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// A view plug-in page's allocator, registered by class id: makes a page with its instance id.
    /// </summary>
    public delegate ViewPluginPageBase DelegateFork(string instanceId);
}
