using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>A scroll bar a list shows its position on.</summary>
    public class ScrollBar : View
    {
    }
}
