namespace Tizen.TV.Service.SAFSdk
{
    /// <summary>
    /// What UtilityPlugInFactory makes: a utility plug-in whose methods are called by name.
    /// </summary>
    public interface IUtilityPlugInBase
    {
        void Init();

        object CallAPI(string APIName, object[] param);
    }
}
