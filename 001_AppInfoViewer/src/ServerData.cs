/*
 * Plain data records: ServerData holds one built-in app entry copied from the server list, and
 * BIUInstallStatus holds the fields taken from a parsed install status.
 */
namespace AppInfoViewer
{
    internal class ServerData
    {
        public string Id { get; set; }
        public string PackageId { get; set; }
        public string Version { get; set; }
        public string TargetGroupTag { get; set; }
        public string BgUpdateMode { get; set; }
    }

    internal class BIUInstallStatus
    {
        public string PackageName { get; set; }
        public string Status { get; set; }
        public string Progress { get; set; }
        public string ErrorCode { get; set; }
    }
}
