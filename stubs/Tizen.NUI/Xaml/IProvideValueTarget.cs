// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): the object and property a markup extension gives its value to.
namespace Tizen.NUI.Xaml
{
    public interface IProvideValueTarget
    {
        object TargetObject { get; }
        object TargetProperty { get; }
    }
}
