namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The names of the component presets the page makes (its name is the preset key).
    /// </summary>
    internal enum UiConstName
    {
        C_ButtonBasicIcon_01,
    }
}
