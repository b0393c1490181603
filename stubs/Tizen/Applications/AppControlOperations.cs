// Stand-in for the OS app-control operation names (Tizen.Applications.AppControlOperations).
namespace Tizen.Applications
{
    public static class AppControlOperations
    {
        public const string Default = "http://tizen.org/appcontrol/operation/default";
    }
}
