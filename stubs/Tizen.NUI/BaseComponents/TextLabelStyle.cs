// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a text label's style (a plain one here).
namespace Tizen.NUI.BaseComponents
{
    public class TextLabelStyle : ViewStyle
    {
    }
}
