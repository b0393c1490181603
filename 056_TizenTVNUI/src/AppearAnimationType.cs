/*
 * Three appear animation kinds; Basic is the default value.
 */
namespace Tizen.TV.NUI
{
    public enum AppearAnimationType
    {
        Basic,
        Ambient,
        Parallax,
    }
}
