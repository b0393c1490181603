/*
 * Lists the title animation kinds: none, or an opacity animation.
 */
namespace Tizen.TV.NUI
{
    public enum TitleAnimationType
    {
        None,
        Opacity,
    }
}
