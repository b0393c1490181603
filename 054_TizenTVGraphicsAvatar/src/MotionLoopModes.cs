/*
 * The two ways an avatar motion runs: a single time or looping.
 */
namespace Tizen.TV.Graphics.Avatar
{
    public enum MotionLoopModes
    {
        Once,
        Loop,
    }
}
