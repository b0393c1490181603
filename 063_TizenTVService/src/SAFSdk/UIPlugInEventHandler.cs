namespace Tizen.TV.Service.SAFSdk
{
    /// <summary>
    /// The caller's callback a UI plug-in is given at Init (no file shows what it passes back; here a
    /// data object).
    /// </summary>
    public delegate void UIPlugInEventHandler(object data);
}
