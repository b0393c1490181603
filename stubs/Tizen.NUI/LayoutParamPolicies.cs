// Stand-in for the OS UI toolkit (Tizen.NUI): the special sizes of a view's width/height specification (numbers of this
// stand-in's own; nothing lays views out here).
namespace Tizen.NUI
{
    public static class LayoutParamPolicies
    {
        public const int MatchParent = -1;
        public const int WrapContent = -2;
    }
}
