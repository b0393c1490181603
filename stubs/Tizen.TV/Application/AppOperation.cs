// Stand-in for the TV platform's app control operations (Tizen.TV.Application.AppOperation): an operation is an app control operation URI.
namespace Tizen.TV.Application
{
    public static class AppOperation
    {
        private const string OperationPrefix = "http://tizen.org/appcontrol/operation/";

        public static bool IsValidOperation(string name)
        {
            return name != null && name.StartsWith(OperationPrefix, global::System.StringComparison.Ordinal) && name.Length > OperationPrefix.Length;
        }
    }
}
