// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): finds an object of the markup tree by its x:Name.
namespace Tizen.NUI.Xaml
{
    public interface IReferenceProvider
    {
        object FindByName(string name);
    }
}
