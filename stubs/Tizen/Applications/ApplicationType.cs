// Stand-in for the OS application component types (Tizen.Applications.ApplicationType).
namespace Tizen.Applications
{
    public enum ApplicationType
    {
        All,
        Ui,
        Service,
    }
}
