// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): a binding of a property to a path in the binding context.
namespace Tizen.NUI.Binding
{
    public sealed class Binding : BindingBase
    {
        public Binding() { }

        public Binding(string path, BindingMode mode = BindingMode.Default)
        {
            Path = path;
            Mode = mode;
        }

        /// <summary>A property name, or names joined by dots, read from the binding context; "." or empty is the context itself.</summary>
        public string Path { get; set; }
    }
}
