// Stand-in for the app store's common service client (Tizen.TV.DownloadableApplications.ComSS.ComSSAPI): no target
// group is known here, so a service's tag lookup fails with -4, the code its caller treats as "no tag".
namespace Tizen.TV.DownloadableApplications.ComSS
{
    public class ComSSAPI
    {
        public void GetTargetGroupTagbyService(string service, out string tag)
        {
            tag = "";
            throw new ComSSAPIException(-4, "No target group tag for " + service);
        }
    }
}
