// Stand-in for the TV platform's app control operations (Tizen.TV.Application.AppOperation): an operation is an app control operation URI; no other app holds one here.
namespace Tizen.TV.Application
{
    public static class AppOperation
    {
        private const string OperationPrefix = "http://tizen.org/appcontrol/operation/";

        public static bool IsValidOperation(string name)
        {
            return name != null && name.StartsWith(OperationPrefix, global::System.StringComparison.Ordinal) && name.Length > OperationPrefix.Length;
        }

        /// <summary>The app that holds the operation now: none here (""), since no other app runs.</summary>
        public static string GetCurrentApp(string operation)
        {
            return "";
        }
    }
}
