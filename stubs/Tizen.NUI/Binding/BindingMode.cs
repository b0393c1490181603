// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): which way a binding carries values.
namespace Tizen.NUI.Binding
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime,
    }
}
