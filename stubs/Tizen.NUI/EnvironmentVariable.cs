// Stand-in for the OS UI toolkit (Tizen.NUI): the toolkit's environment variables (the process's own).
namespace Tizen.NUI
{
    public static class EnvironmentVariable
    {
        public static string GetEnvironmentVariable(string variable) => global::System.Environment.GetEnvironmentVariable(variable);

        public static void SetEnvironmentVariable(string variable, string value) => global::System.Environment.SetEnvironmentVariable(variable, value);
    }
}
