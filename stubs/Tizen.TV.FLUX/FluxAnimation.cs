// Stand-in for the TV's UI framework (FLUX): an animation whose steps are given as a delay and a duration.
using Tizen.NUI;

namespace Tizen.TV.FLUX
{
    /// <summary>
    /// An <see cref="Animation"/> (it runs on the main loop; a property reaches its value at the end of its step).
    /// AnimateTo takes the delay and the duration of a step in milliseconds, the whole animation's when left out;
    /// a step without an alpha function uses <see cref="DefaultAlphaFunction"/>.
    /// </summary>
    public class FluxAnimation : Animation
    {
        public FluxAnimation()
        {
        }

        public FluxAnimation(int durationMilliSeconds) : base(durationMilliSeconds)
        {
        }

        public AlphaFunction DefaultAlphaFunction { get; set; }

        public new void AnimateTo(Animatable target, string property, object destinationValue, int delay = 0, int duration = -1, AlphaFunction alphaFunction = null)
        {
            int length = duration < 0 ? Duration - delay : duration;
            base.AnimateTo(target, property, destinationValue, delay, delay + length, alphaFunction ?? DefaultAlphaFunction);
        }

        public new void AnimateTo(Animatable target, string property, object destinationValue, AlphaFunction alphaFunction)
            => AnimateTo(target, property, destinationValue, 0, -1, alphaFunction);
    }
}
