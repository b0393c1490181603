using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The widgets' animation: a toolkit animation whose steps take a named curve (AnimationStyle's tables), and
    /// which can be made for a motion of views (the motion's curve from AnimationStyle.TVMotionCuveTable).
    /// Both animator types run on the toolkit's animation.
    /// </summary>
    internal class AnimationPlayer : Tizen.NUI.Animation
    {
        private readonly AnimatorType animatorType;
        private readonly List<View> views = new List<View>();
        private AnimationCurve defaultAnimationCurve = AnimationCurve.Linear;
        private bool isEnlarged;

        public AnimationPlayer() : this(AnimatorType.NUIAnimator)
        {
        }

        public AnimationPlayer(AnimatorType type)
        {
            animatorType = type;
        }

        public AnimationPlayer(int durationMilliSeconds, AnimatorType type) : base(durationMilliSeconds)
        {
            animatorType = type;
        }

        public AnimationPlayer(View view, TVMotionType type, AnimatorType animator = AnimatorType.NUIAnimator) : this(animator)
        {
            MotionType = type;
            views.Add(view);
        }

        public AnimationPlayer(List<View> viewList, TVMotionType type, AnimatorType animator = AnimatorType.NUIAnimator) : this(animator)
        {
            MotionType = type;
            views.AddRange(viewList);
        }

        /// <summary>The motion the player was made for (UserDefine when made without one).</summary>
        public TVMotionType MotionType { get; set; } = TVMotionType.UserDefine;

        /// <summary>The named curve of steps added without one.</summary>
        public AnimationCurve DefaultAnimationCurve
        {
            get
            {
                return defaultAnimationCurve;
            }
            set
            {
                defaultAnimationCurve = value;
                DefaultAlphaFunction = AlphaOf(value);
            }
        }

        /// <summary>Whether the motion is played for enlarged views; kept (no file shows what it changes).</summary>
        public void EnlargeUpdate(bool enlarge)
        {
            isEnlarged = enlarge;
        }

        public void AnimateTo(View target, string property, object destinationValue, AnimationCurve curve)
        {
            AnimateTo(target, property, destinationValue, AlphaOf(curve));
        }

        public void AnimateTo(View target, string property, object destinationValue, int startTime, int endTime, AnimationCurve curve)
        {
            AnimateTo(target, property, destinationValue, startTime, endTime, AlphaOf(curve));
        }

        private AlphaFunction AlphaOf(AnimationCurve curve)
        {
            AlphaFunction alpha;
            return AnimationStyle.NUIAlphaFunction.TryGetValue(curve, out alpha) ? alpha : DefaultAlphaFunction;
        }
    }
}
