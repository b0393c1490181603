// Stand-in for the OS UI toolkit (Tizen.NUI.Text): the unit a text size is given in (only the one callers name).
namespace Tizen.NUI.Text
{
    public enum FontSizeType
    {
        PointSize,
    }
}
