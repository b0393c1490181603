// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): whether a type's markup was compiled into code or is read when it loads.
namespace Tizen.NUI.Xaml
{
    public enum XamlCompilationOptions
    {
        Skip = 1,
        Compile = 2,
    }
}
