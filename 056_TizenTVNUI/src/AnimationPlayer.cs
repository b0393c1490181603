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

        /// <summary>
        /// The step of the player's motion on its (first) view over the player's duration, on the motion's curve:
        /// a Show brings the opacity to 1, a Hide to 0; other motions have no default step (no property).
        /// </summary>
        public AnimationParameter DefaultParam
        {
            get
            {
                AnimationParameter param = new AnimationParameter()
                {
                    Target = views.Count > 0 ? views[0] : null,
                    StartTime = 0,
                    EndTime = Duration,
                };
                AnimationCurve curve;
                if (AnimationStyle.TVMotionCuveTable.TryGetValue(MotionType, out curve))
                {
                    param.Curve = curve;
                }
                if (MotionType == TVMotionType.Show || MotionType == TVMotionType.Hide)
                {
                    param.Property = "Opacity";
                    param.DestinationValue = MotionType == TVMotionType.Show ? 1.0f : 0.0f;
                }
                return param;
            }
        }

        /// <summary>Adds a step; one without a view or property adds nothing.</summary>
        public void AnimateTo(AnimationParameter param)
        {
            if (param?.Target == null || param.Property == null)
            {
                return;
            }
            AnimateTo(param.Target, param.Property, param.DestinationValue, param.StartTime, param.EndTime, param.Curve);
        }

        private AlphaFunction AlphaOf(AnimationCurve curve)
        {
            AlphaFunction alpha;
            return AnimationStyle.NUIAlphaFunction.TryGetValue(curve, out alpha) ? alpha : DefaultAlphaFunction;
        }
    }
}
