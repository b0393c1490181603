// Stand-in for the OS UI toolkit (Tizen.NUI): a view that aligns its children (named in a using alias only; nothing taken from it).
namespace Tizen.NUI
{
    public class Alignment : BaseComponents.View
    {
    }
}
