namespace Tizen.TV.Service.SAFSdk
{
    /// <summary>
    /// What UIPlugInFactory makes: a UI plug-in (UIPlugIn).
    /// </summary>
    public interface IUIPlugInBase
    {
    }
}
