// Stand-in for the OS UI toolkit (Tizen.NUI): how a view blends with what lies below it (named in a using alias only; no value taken).
namespace Tizen.NUI
{
    public enum BlendModeType
    {
    }
}
