// Stand-in for the OS UI toolkit (Tizen.NUI.Binding.Internals): the names (x:Name) given to the objects of one markup tree.
namespace Tizen.NUI.Binding.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }
}
