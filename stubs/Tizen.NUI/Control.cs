// Stand-in for the OS UI toolkit (Tizen.NUI): a control view (named in a using alias only; nothing taken from it).
namespace Tizen.NUI
{
    public class Control : BaseComponents.View
    {
    }
}
