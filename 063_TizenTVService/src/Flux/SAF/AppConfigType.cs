namespace Tizen.TV.Service.Flux.SAF
{
    /// <summary>
    /// What SAFUIApplication.SetConfig sets: the menu items to disable (string[]) or whether the
    /// window focus events are handled (bool).
    /// </summary>
    public enum AppConfigType
    {
        DISABLE_MENU,
        WINDOW_EVT,
    }
}
