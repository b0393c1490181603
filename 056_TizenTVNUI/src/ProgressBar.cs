/*
 * Draws a full-size track view with a progress view on top. The progress width is the bar's width
 * times the clamped fraction of CurrentValue between MinValue and MaxValue. The three value
 * setters and every relayout of the bar call UpdateProgress, so the fill follows both value and
 * size changes. OnUpdate applies the track and progress colors from ProgressBar attributes.
 */
namespace Tizen.TV.NUI
{
    /// <summary>A progress bar.</summary>
    public class ProgressBar : Control
    {
        private readonly Tizen.NUI.BaseComponents.View track = new Tizen.NUI.BaseComponents.View() { WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent, HeightResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent };
        private readonly Tizen.NUI.BaseComponents.View progress = new Tizen.NUI.BaseComponents.View() { HeightResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent };
        private uint minValue;
        /// <summary>
        /// The defaults give a 0..100 range that starts empty.
        /// </summary>
        private uint maxValue = 100;
        private uint currentValue;

        public ProgressBar() : base()
        {
            Add(track);
            // Added after the track so the progress draws over it.
            Add(progress);
            // Recomputes the fill whenever the bar itself is laid out, since the fill width is
            // derived from SizeWidth.
            Relayout += (s, e) => UpdateProgress();
        }

        public uint MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
                UpdateProgress();
            }
        }

        public uint MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
                UpdateProgress();
            }
        }

        /// <summary>The value shown: the progress fills the bar's width in proportion within MinValue..MaxValue.</summary>
        public uint CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
                UpdateProgress();
            }
        }

        /// <summary>The width the progress fills.</summary>
        public float ProgressWidth => progress.SizeWidth;

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes barAttrs = attrs as Attributes;
            // Null attributes, or attributes of another type, are ignored and the previous ones
            // stay in force.
            if (barAttrs == null)
            {
                return;
            }
            this.attrs = barAttrs;
            // A null color leaves that view's current color unchanged.
            if (barAttrs.TrackColor != null)
            {
                track.BackgroundColor = barAttrs.TrackColor;
            }
            if (barAttrs.ProgressColor != null)
            {
                progress.BackgroundColor = barAttrs.ProgressColor;
            }
        }

        private void UpdateProgress()
        {
            // Subtracts in double because a uint currentValue - minValue would wrap below the
            // minimum; the uint divisor is only evaluated when max > min. For example, range
            // 20..120 with value 70 gives 50/100 = 0.5, and an empty or inverted range gives 0.
            float ratio = maxValue > minValue ? (float)((double)currentValue - minValue) / (maxValue - minValue) : 0;
            // Clamps to 0..1: value 10 in 20..120 gives -0.1 and is drawn as 0, while value 150
            // gives 1.3 and is drawn full.
            ratio = ratio < 0 ? 0 : (ratio > 1 ? 1 : ratio);
            progress.SizeWidth = SizeWidth * ratio;
        }

        public enum DirectionType
        {
            Horizontal,
        }

        public enum Style
        {
            White,
            WhiteBuffering,
            WhiteRecording,
            WhiteTimeShift,
            Black,
            BlackBuffering,
            BlackRecording,
            BlackTimeShift,
        }

        public class AnimationAttributes
        {
            public float OffsetX;
            public float OpacityMax;
            public float OpacityMin;
            public int Part1Duration;
            public int Part2Duration;
        }

        public new class Attributes : Control.Attributes
        {
            public DirectionType Direction;
            public Style style;
            public AnimationAttributes AnimationAttrs;
            public Tizen.NUI.Color ProgressColor;
            public Tizen.NUI.Color BufferColor;
            public Tizen.NUI.Color TrackColor;
            public string LoadingImageURL;
            public float? DisabledOpacity;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                // Reads attrs with no null check, so the source must not be null; every field is
                // assigned as it is.
                Direction = attrs.Direction;
                style = attrs.style;
                AnimationAttrs = attrs.AnimationAttrs;
                ProgressColor = attrs.ProgressColor;
                BufferColor = attrs.BufferColor;
                TrackColor = attrs.TrackColor;
                LoadingImageURL = attrs.LoadingImageURL;
                DisabledOpacity = attrs.DisabledOpacity;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
