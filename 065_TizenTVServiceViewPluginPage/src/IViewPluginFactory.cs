namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The factory of a `ViewPluginPage*.dll` (class `Tizen.TV.Service.ViewPlugin.Page.Factory`): adds its pages to the
    /// version manager that <see cref="ViewPluginPageManager"/> hands it.
    /// </summary>
    public interface IViewPluginFactory
    {
        bool GetViewPlugin(ref ViewPluginPageVersionManager vvm);
    }
}
