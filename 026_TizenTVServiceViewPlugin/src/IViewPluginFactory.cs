namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// What a view-plug-in library's Factory does: adds its plug-ins to the version manager it is given.
    /// </summary>
    public interface IViewPluginFactory
    {
        bool GetViewPlugin(ref ViewPluginVersionManager vvm);
    }
}
