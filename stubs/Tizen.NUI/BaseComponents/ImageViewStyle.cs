// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): an image view's style (a plain one here).
namespace Tizen.NUI.BaseComponents
{
    public class ImageViewStyle : ViewStyle
    {
    }
}
