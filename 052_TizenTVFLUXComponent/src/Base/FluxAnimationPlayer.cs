using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Plays a component's motions (a motion type's duration and curve) and stops them with an end action.</summary>
    public partial class FluxAnimationPlayer : IDisposable
    {
        public enum EndActions
        {
            Cancel,
            Stop,
            StopFinal
        }

        public enum States
        {
            Stopped,
            Playing,
            Paused
        }

        private FluxAnimation animation = new FluxAnimation();
        private int duration;

        public FluxAnimationPlayer() : this(MotionTypes.Undefined)
        {
        }

        /// <summary>A player whose steps given without times take the times of a motion type.</summary>
        public FluxAnimationPlayer(MotionTypes motionType)
        {
            MotionType = motionType;
            animation.Finished += (sender, e) => Finished?.Invoke(this, e);
        }

        /// <summary>Raised when all the steps played.</summary>
        public event EventHandler Finished;

        /// <summary>The motion type whose times and curve the steps take.</summary>
        public MotionTypes MotionType { get; }

        public States State
        {
            get
            {
                switch (animation?.State)
                {
                    case Animation.States.Playing:
                        return States.Playing;
                    case Animation.States.Paused:
                        return States.Paused;
                    default:
                        return States.Stopped;
                }
            }
        }

        /// <summary>Moves the target by a motion type: its property to its value, at its times (later by a delay).</summary>
        public void AnimateTo(View target, MotionTypes motionType, int delay = 0)
        {
            if (target == null || !MotionSpec.specTable.TryGetValue(motionType, out MotionSpec spec) || spec.Property == null)
            {
                return;
            }
            AnimateTo(target, spec.Property, spec.To, spec.StartTime + delay, spec.EndTime + delay, spec.Curve);
        }

        /// <summary>Moves a property of the target to a value at the times of the player's motion type.</summary>
        public void AnimateTo(Animatable target, string property, object destinationValue)
        {
            if (MotionSpec.specTable.TryGetValue(MotionType, out MotionSpec spec))
            {
                AnimateTo(target, property, destinationValue, spec.StartTime, spec.EndTime, spec.Curve);
            }
            else
            {
                AnimateTo(target, property, destinationValue, 0, DefaultDuration);
            }
        }

        /// <summary>Moves a property of the target to a value between two times, in milliseconds.</summary>
        public void AnimateTo(Animatable target, string property, object destinationValue, int startTime, int endTime, AlphaFunction curve = null)
        {
            if (target == null)
            {
                return;
            }
            if (curve == null && MotionSpec.specTable.TryGetValue(MotionType, out MotionSpec spec))
            {
                curve = spec.Curve;
            }
            if (destinationValue is float scale && string.Equals(property, "Scale", StringComparison.OrdinalIgnoreCase))
            {
                // A single scale value scales the view evenly.
                destinationValue = new Vector3(scale, scale, 1.0f);
            }
            duration = Math.Max(duration, endTime);
            animation.Duration = duration;
            animation.AnimateTo(target, property, destinationValue, startTime, endTime - startTime, curve);
        }

        public void Play()
        {
            animation.Play();
        }

        /// <summary>Plays the player's motion type on a target.</summary>
        public void Play(View target)
        {
            AnimateTo(target, MotionType);
            Play();
        }

        public void Stop(EndActions endAction = EndActions.Cancel)
        {
            animation.Stop(endAction == EndActions.StopFinal ? Animation.EndActions.StopFinal : Animation.EndActions.Cancel);
        }

        /// <summary>Stops with an end action and drops the steps.</summary>
        public void Reset(EndActions endAction)
        {
            Stop(endAction);
            Clear();
        }

        /// <summary>Drops the steps.</summary>
        public void Clear()
        {
            animation.Clear();
            duration = 0;
        }

        public void Dispose()
        {
            animation?.Clear();
            animation?.Dispose();
            animation = null;
        }

        private const int DefaultDuration = 300;
    }
}
