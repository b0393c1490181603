// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): what every binding has, its mode.
namespace Tizen.NUI.Binding
{
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; } = BindingMode.Default;
    }
}
