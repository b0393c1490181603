// Stand-in for the OS recent-app information (Tizen.Applications.RecentApplicationInfo): an app launched from here.
namespace Tizen.Applications
{
    public class RecentApplicationInfo : ApplicationInfo
    {
        internal RecentApplicationInfo(string applicationId) : base(applicationId)
        {
        }
    }
}
