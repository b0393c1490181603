// Stand-in for the OS package installation modes (Tizen.Applications.InstallationMode).
namespace Tizen.Applications
{
    public enum InstallationMode
    {
        Normal,
    }
}
