/*
 * Lists the two kinds of parallax motion: appearing and disappearing.
 */
namespace Tizen.TV.NUI
{
    public enum ParallaxMotionType
    {
        Appear,
        Disappear,
    }
}
