namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// The factory of a view plug-in library (its Tizen.TV.Service.ViewPlugin.Factory): adds the library's plug-ins to
    /// the version manager the loader hands it.
    /// </summary>
    public interface IViewPluginFactory
    {
        bool GetViewPlugin(ref ViewPluginVersionManager vvm);
    }
}
