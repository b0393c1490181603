// Stand-in for the TV platform's app context (Tizen.TV.Application.UIType): the kinds of UI an app shows; no file gives their numbers: declared order.
namespace Tizen.TV.Application
{
    public enum UIType
    {
        TvBase,
        Tv_Universal,
        Full,
        Partial,
    }
}
