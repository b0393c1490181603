using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A scroll bar: its thumb shows and moves the visible part of a content. The thumb, <see cref="ScrollSize"/>
    /// long, sits along the bar where <see cref="CurrentValue"/> is between <see cref="MinValue"/> and
    /// <see cref="MaxValue"/>; dragging it changes the value and raises <see cref="PanGestureEvent"/>.</summary>
    public class ScrollBar : Component
    {
        public enum DirectionType
        {
            Horizontal,
            Vertical
        }

        public class PanGestureArgs : EventArgs
        {
            /// <summary>Where the drag is.</summary>
            public PanGestureState.DragAndDropMode DragAndDropMode { get; set; }

            /// <summary>The value the drag gives.</summary>
            public uint? CurrentValue { get; set; }
        }

        private readonly Component thumb = new Component();
        private readonly PanGestureDetector panGestureDetector = new PanGestureDetector();
        private FluxAnimationPlayer appearAnimation;
        private uint minValue;
        private uint maxValue;
        private uint currentValue;
        private float dragStartValue;

        public ScrollBar() : this(DirectionType.Horizontal)
        {
        }

        public ScrollBar(DirectionType direction)
        {
            Direction = direction;
            Initialize();
        }

        /// <summary>A scroll bar made from the preset registered under a key (the preset gives its direction).</summary>
        public ScrollBar(string preset) : base(preset)
        {
            Initialize();
        }

        private void Initialize()
        {
            Focusable = false;
            thumb.Focusable = false;
            Add(thumb);
            panGestureDetector.Attach(thumb);
            panGestureDetector.Detected += OnPanGestureDetected;
        }

        /// <summary>Raised while the thumb is dragged.</summary>
        public event EventHandler<PanGestureArgs> PanGestureEvent;

        /// <summary>Along which side the bar runs.</summary>
        public DirectionType Direction { get; set; }

        public uint MinValue
        {
            get => minValue;
            set
            {
                minValue = value;
                UpdateLayout();
            }
        }

        public uint MaxValue
        {
            get => maxValue;
            set
            {
                maxValue = value;
                UpdateLayout();
            }
        }

        /// <summary>The scrolled amount, kept between the minimum and the maximum.</summary>
        public uint CurrentValue
        {
            get => currentValue;
            set
            {
                currentValue = Math.Max(minValue, Math.Min(maxValue, value));
                UpdateLayout();
            }
        }

        /// <summary>The size of the thumb, in units.</summary>
        public UnitSize ScrollSize
        {
            get => thumb.UnitSize;
            set
            {
                thumb.UnitSize = value;
                UpdateLayout();
            }
        }

        /// <summary>Shows the bar fading in.</summary>
        public void ShowWithAppearAnimation()
        {
            Show();
            PlayOpacityMotion(MotionTypes.FadeIn_01);
        }

        /// <summary>Fades the bar out.</summary>
        public void HideWithDisappearAnimation()
        {
            PlayOpacityMotion(MotionTypes.FadeOut_01);
        }

        /// <summary>Moves the thumb to the current value.</summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            float free = Direction == DirectionType.Vertical ? SizeHeight - thumb.SizeHeight : SizeWidth - thumb.SizeWidth;
            float position = Math.Max(0, free) * Fraction(currentValue);
            if (Direction == DirectionType.Vertical)
            {
                thumb.PositionX = 0;
                thumb.PositionY = position;
            }
            else
            {
                thumb.PositionX = UIDirection == UIDirection.RTL ? Math.Max(0, free) - position : position;
                thumb.PositionY = 0;
            }
        }

        private float Fraction(uint value)
        {
            return maxValue > minValue ? (float)(value - minValue) / (maxValue - minValue) : 0;
        }

        private void PlayOpacityMotion(MotionTypes motionType)
        {
            if (appearAnimation == null)
            {
                appearAnimation = new FluxAnimationPlayer(motionType);
            }
            appearAnimation.Reset(FluxAnimationPlayer.EndActions.StopFinal);
            appearAnimation.AnimateTo(this, motionType);
            appearAnimation.Play();
        }

        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            PanGestureState.DragAndDropMode mode;
            switch (e.PanGesture.State)
            {
                case Gesture.StateType.Started:
                    dragStartValue = currentValue;
                    mode = PanGestureState.DragAndDropMode.Started;
                    break;
                case Gesture.StateType.Continuing:
                    mode = PanGestureState.DragAndDropMode.Dragging;
                    break;
                case Gesture.StateType.Finished:
                    mode = PanGestureState.DragAndDropMode.Dropped;
                    break;
                default:
                    return;
            }
            if (mode != PanGestureState.DragAndDropMode.Started)
            {
                // The thumb's travel along the bar stands for the whole range of values.
                float free = Direction == DirectionType.Vertical ? SizeHeight - thumb.SizeHeight : SizeWidth - thumb.SizeWidth;
                float moved = Direction == DirectionType.Vertical ? e.PanGesture.ScreenDisplacement.Y : e.PanGesture.ScreenDisplacement.X;
                if (Direction == DirectionType.Horizontal && UIDirection == UIDirection.RTL)
                {
                    moved = -moved;
                }
                if (free > 0)
                {
                    dragStartValue += moved * (maxValue - minValue) / free;
                }
                CurrentValue = (uint)Math.Max(minValue, Math.Min(maxValue, dragStartValue));
            }
            PanGestureEvent?.Invoke(this, new PanGestureArgs { DragAndDropMode = mode, CurrentValue = currentValue });
        }
    }
}
